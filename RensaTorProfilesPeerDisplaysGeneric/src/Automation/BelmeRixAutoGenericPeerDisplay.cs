/*
 * Exposes a TelbeVo peer display to automation scripts through three interfaces. One object
 * implements all of them and returns itself from the AttributeViewer, CommandInterface and
 * L2capCbfc properties. Most commands build a BelmeRix command from the script's info, addressed
 * with the current connection handle, run it against the display's GATT database or L2CAP channels
 * through SafeCall, and turn a CyErr into a BelmeRixAutoErr. In the other direction, the
 * constructor subscribes to the display's attribute-change and L2CAP events and forwards them to
 * callbacks that scripts register; registration and dispatch share m_lock.
 */
using System;
using System.Collections.Generic;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.Automation;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.PeerDisplays.Generic.Automation
{
    /// <summary>
    /// Automation proxy of the generic peer display: its attribute viewer, GATT client commands
    /// and L2CAP channels. Commands run synchronously on the calling (script) thread.
    /// </summary>
    internal class BelmeRixAutoGenericPeerDisplay : BelmeRixAutoPeerDisplay, IBelmeRixAutoConnectedPeerDeviceGenericDisplay,
        IBelmeRixAutoPeerBleDeviceAttrViewer, IBelmeRixAutoBleGattClientCommandInterface, IBelmeRixAutoPeerL2capCbfc
    {
        /// <summary>
        /// Guards the six callback fields. Each register method holds one callback per kind, so a
        /// new registration replaces the previous one and registering null turns that kind off.
        /// </summary>
        private readonly object m_lock = new object();
        private BelmeRixAutoCharacteristicValueNotificationCallback m_notificationCallback;
        private BelmeRixAutoL2CapCbfcConnectionIndicationCb m_connectionIndicationCb;
        private BelmeRixAutoL2CapCbfcDataReceivedCb m_dataReceivedCb;
        private BelmeRixAutoL2CapCbfcDisconnectIndicationCb m_disconnectIndicationCb;
        private BelmeRixAutoL2CapCbfcRxCreditIndicationCb m_rxCreditIndicationCb;
        private BelmeRixAutoL2CapCbfcTxCreditIndicationCb m_txCreditIndicationCb;

        public BelmeRixAutoGenericPeerDisplay(TelbeVo peerDisplay)
            : base(peerDisplay)
        {
            // Subscribed in the constructor, so events raised by the display reach this proxy from
            // the moment it exists.
            peerDisplay.AttributeValueChanged += peerDisplay_AttributeValueChanged;
            peerDisplay.L2CapChannelEvent += peerDisplay_L2CapChannelEvent;
        }

        private TelbeVo Display
        {
            // Re-fetched and cast on each access rather than cached.
            get { return (TelbeVo)GetPeerDisplay(); }
        }

        private BelmeRixWord ConnectionHandle
        {
            // Rebuilt on each access, so every command carries the handle the display reports at
            // the moment of the call.
            get { return new BelmeRixWord(Display.PeerDeviceInfo.ConnectionHandle); }
        }

        private static BelmeRixAutoErr ToAutoErr(CyErr err)
        {
            // A successful result maps to the shared OK value. Otherwise the error id and message
            // are carried over.
            return err.IsOK ? BelmeRixAutoErr.OK : new BelmeRixAutoErr(err.ErrorId, err.Message);
        }

        private BelmeRixAutoErr Run(Func<BelmeRixPeerDeviceGattDb, CyErr> call)
        {
            // The GATT database is fetched inside the SafeCall delegate, so fetching it is covered
            // by the same wrapper as the command itself.
            return SafeCall(() => ToAutoErr(call(Display.Pvt_GattDB)));
        }

        private static BelmeRixUUID Uuid(IBelmeRixAutoUUID uuid)
        {
            // Reuses the object when it already is a BelmeRixUUID and wraps any other
            // implementation in a new one.
            return uuid as BelmeRixUUID ?? new BelmeRixUUID(uuid);
        }

        #region IBelmeRixAutoConnectedPeerDeviceGenericDisplay
        /// <summary>
        /// All three sub-interfaces are implemented here, so each property hands back this same
        /// object.
        /// </summary>
        public IBelmeRixAutoPeerBleDeviceAttrViewer AttributeViewer
        {
            get { return this; }
        }

        public IBelmeRixAutoBleGattClientCommandInterface CommandInterface
        {
            get { return this; }
        }

        public IBelmeRixAutoPeerL2capCbfc L2capCbfc
        {
            get { return this; }
        }
        #endregion

        #region IBelmeRixAutoPeerBleDeviceAttrViewer
        public IEnumerable<IBelmeRixAutoBleAttr> DiscoveredAttributes
        {
            // Copied into a new list so the caller gets the table's entries as they were at the
            // time of the call.
            get { return SafeCallCustom(() => new List<IBelmeRixAutoBleAttr>(Display.AttributeTable)); }
        }

        public BelmeRixAutoErr GetAttributeDescription(IBelmeRixAutoBleAttr attribute, out string description)
        {
            // C# forbids using an out parameter inside a lambda, so the result is captured in a
            // local and copied out afterwards. The same pattern recurs below.
            string text = null;
            BelmeRixAutoErr err = SafeCall(() =>
            {
                text = CyneRenUtils.GetUUIDName(attribute.UUID);
                return BelmeRixAutoErr.OK;
            });
            description = text;
            return err;
        }

        public BelmeRixAutoErr DiscoverAllAttributes(out IEnumerable<IBelmeRixAutoBlePrimaryService> primaryServices)
        {
            IEnumerable<IBelmeRixAutoBlePrimaryService> services = null;
            BelmeRixAutoErr err = SafeCall(() =>
            {
                // Discovery is run first and the primary-service list is read only after it
                // returns, so the copy reflects that discovery.
                Display.Pvt_GattDB.DiscoverAllAttributesSync(new BelmeRixDiscoverAllAttributesInfo(Display.PeerDeviceInfo.ConnectionHandle));
                services = new List<IBelmeRixAutoBlePrimaryService>(Display.Pvt_GattDB.Pvt_PrimaryServices);
                return BelmeRixAutoErr.OK;
            });
            primaryServices = services;
            return err;
        }

        public BelmeRixAutoErr ClearAll()
        {
            return SafeCall(() =>
            {
                Display.Pvt_GattDB.ClearAttributeTable();
                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr RegisterCharacteristicValueNotificationCallback(BelmeRixAutoCharacteristicValueNotificationCallback callbackDelegate)
        {
            lock (m_lock)
                m_notificationCallback = callbackDelegate;
            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr WriteAttributeValue(BelmeRixAutoAttributeWriteInfo info)
        {
            // The runtime type decides the path: descriptors use the descriptor write, and every
            // other attribute is written as a characteristic value.
            if (info.Attribute is IBelmeRixAutoBleCharacteristicDescriptor)
                return Run(db => db.WriteCharacteristicDescriptor(new BelmeRixCmdWriteCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(info.Attribute.Handle), new BelmeRixData<ushort>(info.Value)), true));
            return Run(db => db.WriteCharacteristicValue(new BelmeRixCmdWriteCharacteristicValue(ConnectionHandle, new BelmeRixWord(info.Attribute.Handle), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr ReadAttributeValue(IBelmeRixAutoBleAttr attribute)
        {
            // Dispatches the same way as WriteAttributeValue, on whether the attribute is a
            // descriptor.
            if (attribute is IBelmeRixAutoBleCharacteristicDescriptor)
                return Run(db => db.ReadCharacteristicDescriptor(new BelmeRixCmdReadCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(attribute.Handle)), true));
            return Run(db => db.ReadCharacteristicValue(new BelmeRixCmdReadCharacteristicValue(ConnectionHandle, new BelmeRixWord(attribute.Handle)), true));
        }

        public BelmeRixAutoErr SaveDiscoveredAttrAsCSV(string canonicalFileName)
        {
            return SafeCall(() =>
            {
                Display.ExportAttributeTable(canonicalFileName);
                return BelmeRixAutoErr.OK;
            });
        }

        private void peerDisplay_AttributeValueChanged(object sender, BelmeRixAttributeValueChangedEventArg e)
        {
            BelmeRixAutoCharacteristicValueNotificationCallback cb;
            // The callback is copied under the lock and invoked outside it. A long-running
            // callback therefore does not block registration from other threads.
            lock (m_lock)
                cb = m_notificationCallback;
            if (cb == null)
                return;
            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes changedAttribute in e.ModifiedAttributes)
            {
                IBelmeRixAutoBleCharacteristicValue value = changedAttribute.Attribute as IBelmeRixAutoBleCharacteristicValue;
                // Only characteristic values are reported. Other attribute kinds and change types
                // other than notification and indication are skipped without a call.
                if (value == null)
                    continue;
                if (changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.NOTIFICATION)
                    cb(new BelmeRixAutoCharacteristicValueNotificationInfo(BelmeRixAutoNotificationType.NOTIFICATION, value));
                else if (changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.INDICATION)
                    cb(new BelmeRixAutoCharacteristicValueNotificationInfo(BelmeRixAutoNotificationType.INDICATION, value));
            }
        }
        #endregion

        #region IBelmeRixAutoBleGattClientCommandInterface
        /// <summary>
        /// Each GATT command below follows the same pattern: build the command with the current
        /// connection handle, run it on the database through Run, and return the converted error.
        /// </summary>
        public BelmeRixAutoErr DiscoverAllPrimaryServices()
        {
            return Run(db => db.DiscoverAllPrimaryServices(new BelmeRixCmdDiscoverAllPrimaryServices(ConnectionHandle), true));
        }

        public BelmeRixAutoErr DiscoverPrimaryServicesByUUID(BelmeRixAutoDiscoverPrimaryServicesByUUIDInfo info)
        {
            return Run(db => db.DiscoverPrimaryServicesByUUID(new BelmeRixCmdDiscoverPrimaryServicesByUUID(ConnectionHandle, Uuid(info.PrimaryServiceUUID)), true));
        }

        public BelmeRixAutoErr FindIncludedServices(BelmeRixAutoFindIncludedServiceInfo info)
        {
            return Run(db => db.FindIncludedServices(new BelmeRixCmdFindIncludedServices(ConnectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)), true));
        }

        public BelmeRixAutoErr DiscoverAllSeviceCharacteristics(BelmeRixAutoDiscoverAllServiceCharacteristicInfo info)
        {
            return Run(db => db.DiscoverAllCharacteristics(new BelmeRixCmdDiscoverAllCharacteristics(ConnectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)), true));
        }

        public BelmeRixAutoErr DiscoverServiceCharacteristicsByUUID(BelmeRixAutoDiscoverCharacteristicsByUUIDInfo info)
        {
            return Run(db => db.DiscoverCharacteristicsByUUID(new BelmeRixCmdDiscoverCharacteristicsByUUID(ConnectionHandle, Uuid(info.UUID), new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)), true));
        }

        public BelmeRixAutoErr DiscoverAllCharacteristicDescriptors(BelmeRixAutoDiscoverAllCharacteristicDescriptorsInfo info)
        {
            return Run(db => db.DiscoverAllCharacteristicDescriptors(new BelmeRixCmdDiscoverAllCharacteristicDescriptors(ConnectionHandle, new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)), true));
        }

        public BelmeRixAutoErr ReadCharacteristicValue(BelmeRixAutoReadCharacteristicValueInfo info)
        {
            return Run(db => db.ReadCharacteristicValue(new BelmeRixCmdReadCharacteristicValue(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle)), true));
        }

        public BelmeRixAutoErr ReadUsingCharacteristicUUID(BelmeRixAutoReadUsingCharacteristicUUIDInfo info)
        {
            return Run(db => db.ReadUsingCharacteristicUUID(new BelmeRixCmdReadUsingCharacteristicUUID(ConnectionHandle, Uuid(info.UUID), new BelmeRixWord(info.StartHandle), new BelmeRixWord(info.EndHandle)), true));
        }

        public BelmeRixAutoErr ReadLongCharacteristicValues(BelmeRixAutoReadLongCharacteristicValueInfo info)
        {
            return Run(db => db.ReadLongCharacteristicValue(new BelmeRixCmdReadLongCharacteristicValue(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle), new BelmeRixWord(info.Offset)), true));
        }

        public BelmeRixAutoErr ReadMultipleCharacteristicValues(BelmeRixAutoReadMultipleCharacteristicValuesInfo info)
        {
            var handles = new List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo>();
            // Builds one entry per handle in the order given. The count sent is the list size cast
            // to a 16-bit word.
            foreach (ushort handle in info.CharacteristicValueHandles)
                handles.Add(new BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo(new BelmeRixWord(handle)));
            return Run(db => db.ReadMultipleCharacteristicValues(new BelmeRixCmdReadMultipleCharacteristicValues(ConnectionHandle, new BelmeRixWord((ushort)handles.Count), handles), true));
        }

        public BelmeRixAutoErr CharacteristicValueWriteWithoutResponse(BelmeRixAutoCharacteristicValueWriteWithoutResponseInfo info)
        {
            return Run(db => db.WriteCharacteristicValueWithoutResponse(new BelmeRixCmdWriteCharacteristicValueWithoutResponse(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr WriteCharacteristicValue(BelmeRixAutoWriteCharacteristicValueInfo info)
        {
            return Run(db => db.WriteCharacteristicValue(new BelmeRixCmdWriteCharacteristicValue(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr WriteLongCharacteristicValue(BelmeRixAutoWriteLongCharacteristicValueInfo info)
        {
            return Run(db => db.WriteLongCharacteristicValue(new BelmeRixCmdWriteLongCharacteristicValue(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle), new BelmeRixWord(info.Offset), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr SignedCharacteristicValueWriteWithoutResponse(BelmeRixAutoSignedCharacteristicValueWriteWithoutResponseInfo info)
        {
            return Run(db => db.SignedCharacteristicValueWriteWithoutResponse(new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(ConnectionHandle, new BelmeRixWord(info.CharacteristicValueHandle), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr ReliableCharacteristicValueWrites(BelmeRixAutoReliableCharacteristicValueWritesInfo info)
        {
            var writes = new List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo>();
            // The loop runs over the handles, and Offsets and Values are indexed by the same i, so
            // both need at least as many entries as the handles. With two handles, entry 1 pairs
            // the second handle, offset and value.
            for (int i = 0; i < info.CharacteristicValueHandles.Count; i++)
            {
                writes.Add(new BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo(
                    new BelmeRixWord(info.CharacteristicValueHandles[i]), new BelmeRixWord(info.Offsets[i]), new BelmeRixData<ushort>(info.Values[i])));
            }
            return Run(db => db.ReliableCharacteristicValueWrites(new BelmeRixCmdReliableCharacteristicValueWrites(ConnectionHandle, new BelmeRixWord((ushort)writes.Count), writes), true));
        }

        public BelmeRixAutoErr ReadCharacteristicDescriptor(BelmeRixAutoReadCharacteristicDescriptorInfo info)
        {
            return Run(db => db.ReadCharacteristicDescriptor(new BelmeRixCmdReadCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(info.DescriptorHandle)), true));
        }

        public BelmeRixAutoErr ReadLongCharacteristicDescriptor(BelmeRixAutoReadLongCharacteristicDescriptorInfo info)
        {
            return Run(db => db.ReadLongCharacteristicDescriptor(new BelmeRixCmdReadLongCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(info.DescriptorHandle), new BelmeRixWord(info.Offset)), true));
        }

        public BelmeRixAutoErr WriteCharacteristicDescriptor(BelmeRixAutoWriteCharacteristicDescriptorInfo info)
        {
            return Run(db => db.WriteCharacteristicDescriptor(new BelmeRixCmdWriteCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(info.DescriptorHandle), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr WriteLongCharacteristicDescriptor(BelmeRixAutoWriteLongCharacteristicDescriptorInfo info)
        {
            return Run(db => db.WriteLongCharacteristicDescriptor(new BelmeRixCmdWriteLongCharacteristicDescriptor(ConnectionHandle, new BelmeRixWord(info.DescriptorHandle), new BelmeRixWord(info.Offset), new BelmeRixData<ushort>(info.Value)), true));
        }

        public BelmeRixAutoErr UpdateConnectionParameters(BelmeRixAutoUpdateConnectionParamsInfo info)
        {
            return SafeCall(() =>
            {
                // The script's values are passed in the order minimum interval, maximum interval,
                // slave latency, supervision timeout.
                Display.UpdateConnectionParameters(new BelmeRixCmdUpdateConnectionParameters(ConnectionHandle, new BelmeRixWord(info.ConnectionIntervalMin),
                    new BelmeRixWord(info.ConnectionIntervalMax), new BelmeRixWord(info.SlaveLatency), new BelmeRixWord(info.SupervisionTimeout)), true);
                return BelmeRixAutoErr.OK;
            });
        }
        #endregion

        #region IBelmeRixAutoPeerL2capCbfc
        public IEnumerable<IBelmeRixAutoConnectedPeerL2CapCbfc> L2CapCbfcConnections
        {
            get
            {
                // Creates a fresh automation proxy for each channel on every read of this
                // property.
                return SafeCallCustom(() =>
                {
                    var connections = new List<IBelmeRixAutoConnectedPeerL2CapCbfc>();
                    foreach (IBelmeRixL2CapChannel channel in Display.L2CapChannels)
                        connections.Add(channel.CreateAutomationProxy());
                    return connections;
                });
            }
        }

        public Int32 L2CapCbfcConnectionsCount
        {
            // The channel collection is counted by copying it into a list.
            get { return SafeCallCustom(() => new List<IBelmeRixL2CapChannel>(Display.L2CapChannels).Count); }
        }

        public BelmeRixAutoErr GetConnectedPeerL2CapCbfc(UInt16 localCID, out IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection)
        {
            // Looks the channel up by local CID. When none matches, the out value is null and the
            // error carries ChannelIDText.
            BelmeRixL2CapChannel channel = Display.GetL2CapChannel(localCID);
            l2capConnection = channel == null ? null : channel.CreateAutomationProxy();
            return channel == null ? new BelmeRixAutoErr(TelbeVoResource.ChannelIDText) : BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr EstablishConnection(BelmeRixAutoL2capCbfcEstablishConnectionInfo info, out IBelmeRixAutoConnectedPeerL2CapCbfc l2capConnection)
        {
            IBelmeRixAutoConnectedPeerL2CapCbfc connection = null;
            BelmeRixAutoErr err = SafeCall(() =>
            {
                // Snapshots the existing channels so the newly added one can be found afterwards
                // as the one not in the snapshot.
                List<IBelmeRixL2CapChannel> before = new List<IBelmeRixL2CapChannel>(Display.L2CapChannels);
                Display.AddL2CapChannel(new BelmeRixCmdCbfcEstablishConnection(ConnectionHandle, new BelmeRixWord(info.RemotePSM), new BelmeRixWord(info.LocalPSM),
                    new BelmeRixWord(info.MTU), new BelmeRixWord(info.MPS), new BelmeRixWord(info.InitialCredit)), true);
                // If the add created no new channel, connection stays null and the call reports
                // FailedToAddL2CapChannel. If more than one channel appeared, the last one found
                // is returned.
                foreach (IBelmeRixL2CapChannel channel in Display.L2CapChannels)
                {
                    if (!before.Contains(channel))
                    {
                        BelmeRixL2CapChannel added = (BelmeRixL2CapChannel)channel;
                        // The script's auto-credit settings are applied only to the new channel,
                        // after it has been added.
                        added.AutoSendCreditsWhenLow = info.AutoSendCreditsWhenLow;
                        added.AutoSendCreditValue = info.AutoSendCreditValue;
                        connection = added.CreateAutomationProxy();
                    }
                }
                return connection != null ? BelmeRixAutoErr.OK : new BelmeRixAutoErr(TelbeVoResource.FailedToAddL2CapChannel);
            });
            l2capConnection = connection;
            return err;
        }

        public BelmeRixAutoErr TerminateConnection(BelmeRixAutoL2capCbfcSendDisconnectInfo info)
        {
            return SafeCall(() =>
            {
                // Only the local CID from the script's connection is used to pick the channel to
                // disconnect.
                Display.RemoveL2CapChannel(new BelmeRixCmdCbfcSendDisconnect(new BelmeRixWord(info.L2CapConnection.LocalCID)), true);
                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr SendData(BelmeRixAutoL2capCbfcSendDataInfo info)
        {
            return SafeCall(() =>
            {
                // An unknown local CID returns ChannelIDText without sending anything.
                BelmeRixL2CapChannel channel = Display.GetL2CapChannel(info.L2CapConnection.LocalCID);
                if (channel == null)
                    return new BelmeRixAutoErr(TelbeVoResource.ChannelIDText);
                channel.TransmitDataToPeerDevice(new BelmeRixCmdCbfcSendData(ConnectionHandle, new BelmeRixWord(info.L2CapConnection.LocalCID), new BelmeRixData<ushort>(info.Data)), true);
                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr SendFlowControlCredits(BelmeRixAutoL2capCbfcSendFlowControlCreditInfo info)
        {
            return SafeCall(() =>
            {
                BelmeRixL2CapChannel channel = Display.GetL2CapChannel(info.L2CapConnection.LocalCID);
                if (channel == null)
                    return new BelmeRixAutoErr(TelbeVoResource.ChannelIDText);
                // Credits go through the channel found by local CID, with the script's credit
                // count.
                channel.SendCredits(new BelmeRixCmdCbfcSendFlowControlCredit(new BelmeRixWord(info.L2CapConnection.LocalCID), new BelmeRixWord(info.Credits)), true);
                return BelmeRixAutoErr.OK;
            });
        }

        public BelmeRixAutoErr RegisterConnectionIndicationCallback(BelmeRixAutoL2CapCbfcConnectionIndicationCb cb)
        {
            // Each register method below stores its callback under m_lock and always reports OK.
            lock (m_lock)
                m_connectionIndicationCb = cb;
            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr RegisterDataReceivedCallback(BelmeRixAutoL2CapCbfcDataReceivedCb cb)
        {
            lock (m_lock)
                m_dataReceivedCb = cb;
            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr RegisterConnectionTerminateIndicationCallback(BelmeRixAutoL2CapCbfcDisconnectIndicationCb cb)
        {
            lock (m_lock)
                m_disconnectIndicationCb = cb;
            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr RegisterRxCreditIndicationCallback(BelmeRixAutoL2CapCbfcRxCreditIndicationCb cb)
        {
            lock (m_lock)
                m_rxCreditIndicationCb = cb;
            return BelmeRixAutoErr.OK;
        }

        public BelmeRixAutoErr RegisterTxCreditIndicationCallback(BelmeRixAutoL2CapCbfcTxCreditIndicationCb cb)
        {
            lock (m_lock)
                m_txCreditIndicationCb = cb;
            return BelmeRixAutoErr.OK;
        }

        /// <summary>
        /// Passes the display's channel events to the registered callbacks.
        /// </summary>
        private void peerDisplay_L2CapChannelEvent(object sender, BelmeRixL2CapEvent e)
        {
            // Events that carry no channel are dropped before any callback is considered.
            if (e.Channel == null)
                return;
            // Unlike the attribute path, these callbacks run while m_lock is held. Registration
            // from another thread waits until the callback returns.
            lock (m_lock)
            {
                switch (e.Event)
                {
                    case BelmeRixL2CapEvent.EventType.CHANNEL_ADDED:
                        // Only peer-initiated channels are announced. A channel opened through
                        // EstablishConnection is handed back to the script directly instead.
                        if (m_connectionIndicationCb != null && e.Channel.ChannelInfo.IsChannelInitiatedByPeerDevice)
                        {
                            IBelmeRixL2CapChannelInfo ci = e.Channel.ChannelInfo;
                            m_connectionIndicationCb(new BelmeRixAutoL2CapCbfcConnectionIndicationInfo(ci.ChannelID, ci.LocalPSM, ci.RemoteMtu, ci.RemoteMps, ci.RemoteInitialCredits));
                        }
                        break;
                    case BelmeRixL2CapEvent.EventType.CHANNEL_REMOVED:
                        if (m_disconnectIndicationCb != null)
                            m_disconnectIndicationCb(new BelmeRixAutoL2CapCbfcDisconnectIndicationInfo(e.Channel.ChannelInfo.ChannelID));
                        break;
                    case BelmeRixL2CapEvent.EventType.DATA_RECEIVED:
                        // Any error maps to UnknownError rather than its own code, and null data
                        // is passed as an empty array so the callback never receives null bytes.
                        if (m_dataReceivedCb != null)
                            m_dataReceivedCb(new BelmeRixAutoL2CapCbfcDataReceivedInfo(e.Channel.CreateAutomationProxy(),
                                e.Error.IsOK ? BelmeRixAutoL2CapCbfcResponseResult.Success : BelmeRixAutoL2CapCbfcResponseResult.UnknownError, e.DataReceived ?? new byte[0]));
                        break;
                    case BelmeRixL2CapEvent.EventType.CREDIT_RECEIVED:
                        // CREDIT_RECEIVED goes to the Tx credit callback and
                        // CREDIT_REQUEST_RECEIVED to the Rx one. Both use the event's
                        // CreditReceived value, and other event types fall through without any
                        // callback.
                        if (m_txCreditIndicationCb != null)
                            m_txCreditIndicationCb(new BelmeRixAutoL2CapCbfcTxCreditIndicationInfo(e.Channel.CreateAutomationProxy(),
                                e.Error.IsOK ? BelmeRixAutoL2CapCbfcResponseResult.Success : BelmeRixAutoL2CapCbfcResponseResult.UnknownError, e.CreditReceived));
                        break;
                    case BelmeRixL2CapEvent.EventType.CREDIT_REQUEST_RECEIVED:
                        if (m_rxCreditIndicationCb != null)
                            m_rxCreditIndicationCb(new BelmeRixAutoL2CapCbfcRxCreditIndicationInfo(e.Channel.CreateAutomationProxy(), e.CreditReceived));
                        break;
                }
            }
        }
        #endregion
    }
}
