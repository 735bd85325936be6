/*
 * Builds and raises GATT and GAP commands from send-command pages. The constructor registers, for
 * each page name, a builder that reads the page's parameter values and creates the matching
 * command object on the peer's current connection. Execute finds the builder by the page's
 * insensitive name, checks the page's properties, runs the builder and raises the command ID with
 * the built object through the display framework. Any failure along this path comes back as a
 * CyErr, and in that case nothing is raised.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Runs the send-command pages of a peer display: builds the command of a page from its
    /// parameter values and raises it, so the display's command handlers carry it out. Pages are
    /// found by their insensitive names.
    /// </summary>
    internal class BelmeRixCommandExecutorProvider : BelmeRixCommandExecutorProviderBase
    {
        /// <summary>
        /// This supplies both the connection handle used in every command and the framework that
        /// raises the commands.
        /// </summary>
        private readonly TelbeVo m_peerDisplay;
        /// <summary>
        /// The key is the page's insensitive name. The default comparer is case-sensitive, so a key
        /// must match the page's InsensitiveName exactly.
        /// </summary>
        private readonly Dictionary<string, Func<BelmeRixCommandPage, KeyValuePair<BelmeRixCommandID, object>>> m_executors;

        public BelmeRixCommandExecutorProvider(TelbeVo peerDisplay)
        {
            m_peerDisplay = peerDisplay;
            m_executors = new Dictionary<string, Func<BelmeRixCommandPage, KeyValuePair<BelmeRixCommandID, object>>>();

            // Each name here must equal the name a page passes to its base constructor, e.g.
            // "Discover All Primary Services". Builders run only inside Execute, so Connection
            // reads the handle at that moment.
            Add("Discover All Primary Services", BelmeRixGattCommands.DiscoverAllPrimaryServices,
                p => new BelmeRixCmdDiscoverAllPrimaryServices(Connection));
            Add("Discover Primary Services By UUID", BelmeRixGattCommands.DiscoverPrimaryServicesByUUID,
                p => new BelmeRixCmdDiscoverPrimaryServicesByUUID(Connection, Uuid(p)));
            Add("Find Included Services", BelmeRixGattCommands.FindIncludedServices,
                p => new BelmeRixCmdFindIncludedServices(Connection, Word(p, "Start Handle"), Word(p, "End Handle")));
            Add("Discover All Characteristics", BelmeRixGattCommands.DiscoverAllCharacteristics,
                p => new BelmeRixCmdDiscoverAllCharacteristics(Connection, Word(p, "Start Handle"), Word(p, "End Handle")));
            Add("Discover Characteristics by UUID", BelmeRixGattCommands.DiscoverCharacteristicsByUUID,
                p => new BelmeRixCmdDiscoverCharacteristicsByUUID(Connection, Uuid(p), Word(p, "Start Handle"), Word(p, "End Handle")));
            Add("Discover All Characteristic Descriptors", BelmeRixGattCommands.DiscoverAllCharacteristicDescriptors,
                p => new BelmeRixCmdDiscoverAllCharacteristicDescriptors(Connection, Word(p, "Start Handle"), Word(p, "End Handle")));
            Add("Read Characteristic Value", BelmeRixGattCommands.ReadCharacteristicValue,
                p => new BelmeRixCmdReadCharacteristicValue(Connection, Word(p, "Attribute Handle")));
            Add("Read Using Characteristic UUID", BelmeRixGattCommands.ReadUsingCharacteristicUUID,
                p => new BelmeRixCmdReadUsingCharacteristicUUID(Connection, Uuid(p), Word(p, "Start Handle"), Word(p, "End Handle")));
            Add("Read Long Characteristic Values", BelmeRixGattCommands.ReadLongCharacteristicValue,
                p => new BelmeRixCmdReadLongCharacteristicValue(Connection, Word(p, "Attribute Handle"), Word(p, "Offset")));
            // Read Multiple and Reliable Writes build variable-length lists, so they use the
            // methods below instead of lambdas.
            Add("Read Multiple Characteristic Values", BelmeRixGattCommands.ReadMultipleCharacteristicValues, ReadMultiple);
            Add("Write Characteristic Value Without Response", BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse,
                p => new BelmeRixCmdWriteCharacteristicValueWithoutResponse(Connection, Word(p, "Attribute Handle"), Data(p)));
            Add("Signed Write Characteristic Value Without Response", BelmeRixGattCommands.SignedCharacteristicValueWriteWithoutReponse,
                p => new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(Connection, Word(p, "Attribute Handle"), Data(p)));
            Add("Write Characteristic Value", BelmeRixGattCommands.WriteCharacteristicValue,
                p => new BelmeRixCmdWriteCharacteristicValue(Connection, Word(p, "Attribute Handle"), Data(p)));
            Add("Write Long Characteristic Value", BelmeRixGattCommands.WriteLongCharacteristicValue,
                p => new BelmeRixCmdWriteLongCharacteristicValue(Connection, Word(p, "Attribute Handle"), Word(p, "Offset"), Data(p)));
            Add("Reliable Characteristic Value Writes", BelmeRixGattCommands.ReliableCharacteristicValueWrites, ReliableWrites);
            Add("Read Characteristic Descriptor", BelmeRixGattCommands.ReadCharacteristicDescriptor,
                p => new BelmeRixCmdReadCharacteristicDescriptor(Connection, Word(p, "Attribute Handle")));
            Add("Read Long Characteristic Descriptor", BelmeRixGattCommands.ReadLongCharacteristicDescriptor,
                p => new BelmeRixCmdReadLongCharacteristicDescriptor(Connection, Word(p, "Attribute Handle"), Word(p, "Offset")));
            Add("Write Characteristic Descriptor", BelmeRixGattCommands.WriteCharacteristicDescriptor,
                p => new BelmeRixCmdWriteCharacteristicDescriptor(Connection, Word(p, "Attribute Handle"), Data(p)));
            Add("Write Long Characteristic Descriptor", BelmeRixGattCommands.WriteLongCharacteristicDescriptor,
                p => new BelmeRixCmdWriteLongCharacteristicDescriptor(Connection, Word(p, "Attribute Handle"), Word(p, "Offset"), Data(p)));
            Add("Exchange GATT MTU", CyneRenCommands.ExchangeGattMtu,
                p => new BelmeRixCmdExchangeGattMtuSize(Connection, Word(p, "GATT MTU Size")));
            Add("Update Connection Parameters", BelmeRixGapCommands.UpdateConnectionParameters,
                p => new BelmeRixCmdUpdateConnectionParameters(Connection, Word(p, "Connection Interval Minimum"), Word(p, "Connection Interval Maximum"),
                    Word(p, "Connection Latency"), Word(p, "Connection Supervision Timeout")));
        }

        /// <summary>
        /// The command ID is captured with the builder. Dictionary.Add throws on a repeated page
        /// name, so a duplicate registration makes the constructor fail.
        /// </summary>
        private void Add(string pageName, BelmeRixCommandID commandId, Func<BelmeRixCommandPage, object> build)
        {
            m_executors.Add(pageName, p => new KeyValuePair<BelmeRixCommandID, object>(commandId, build(p)));
        }

        /// <summary>
        /// Raises the command of the page; an invalid parameter or an unknown page gives an error
        /// and raises nothing.
        /// </summary>
        public override CyErr Execute(BelmeRixCommandPage page, object sender)
        {
            Func<BelmeRixCommandPage, KeyValuePair<BelmeRixCommandID, object>> executor;
            // A null page and an unknown name both give the page-not-found error. The name in the
            // message is empty for a null page.
            if (page == null || !m_executors.TryGetValue(page.InsensitiveName, out executor))
            {
                return new CyErr(TelbeVoResource.PageNotFoundErrorFormat, page == null ? string.Empty : page.InsensitiveName);
            }
            string msg;
            // Validation runs before the builder, so builders only read values the page has
            // accepted.
            if (!page.PropertiesValid(out msg))
            {
                return new CyErr(msg);
            }
            KeyValuePair<BelmeRixCommandID, object> command;
            try
            {
                // Builders cast the parameter values directly. A missing parameter makes
                // GetParameterValue return null, and unboxing that to ushort throws, which the
                // catch turns into an error result.
                command = executor(page);
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            // The same command ID is used both to route the command and inside the event args
            // handed to the handlers.
            m_peerDisplay.DisplayFramework.RaiseCommand(command.Key, sender, new BelmeRixCommandClickedEventArgs(command.Key, command.Value));
            return CyErr.OK;
        }

        #region Parameter values
        private BelmeRixWord Connection
        {
            // The handle is read again on each call, so a command always uses the peer's present
            // connection.
            get { return new BelmeRixWord(m_peerDisplay.PeerDeviceInfo.ConnectionHandle); }
        }

        private static BelmeRixWord Word(BelmeRixCommandPage page, string name)
        {
            // The value must be a boxed ushort. A boxed int or any other type throws
            // InvalidCastException when it is unboxed.
            return new BelmeRixWord((ushort)page.GetParameterValue(name));
        }

        private static BelmeRixUUID Uuid(BelmeRixCommandPage page)
        {
            return (BelmeRixUUID)page.GetParameterValue("UUID");
        }

        private static BelmeRixData<ushort> Data(BelmeRixCommandPage page)
        {
            // The page's "Value" parameter must be a List<byte>. Its bytes are copied into an
            // array for the command data.
            return new BelmeRixData<ushort>(((List<byte>)page.GetParameterValue("Value")).ToArray());
        }

        /// <summary>
        /// The count word is the number of handles read. For example, three handles in "Attribute
        /// Handles" give a count of 3 followed by three entries.
        /// </summary>
        private object ReadMultiple(BelmeRixCommandPage page)
        {
            var infoList = new List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo>();
            foreach (ushort attributeHandle in (IEnumerable<ushort>)page.GetParameterValue("Attribute Handles"))
            {
                infoList.Add(new BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo(new BelmeRixWord(attributeHandle)));
            }
            return new BelmeRixCmdReadMultipleCharacteristicValues(Connection, new BelmeRixWord((ushort)infoList.Count), infoList);
        }

        private object ReliableWrites(BelmeRixCommandPage page)
        {
            var writes = new List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo>();
            // Each grid item becomes one write entry made of its handle, offset and value bytes,
            // in list order. The count passed below equals the number of entries.
            foreach (BelmeRixReliableCharacteristicWriteInfoItem item in (IEnumerable<BelmeRixReliableCharacteristicWriteInfoItem>)page.GetParameterValue("Attribute Handle List"))
            {
                writes.Add(new BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo(
                    new BelmeRixWord(item.AttributeHandle), new BelmeRixWord(item.Offset), new BelmeRixData<ushort>(item.Value.ToArray())));
            }
            return new BelmeRixCmdReliableCharacteristicValueWrites(Connection, new BelmeRixWord((ushort)writes.Count), writes);
        }
        #endregion
    }
}
