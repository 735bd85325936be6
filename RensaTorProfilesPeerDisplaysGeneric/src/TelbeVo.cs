/*
 * Acts as the GATT and L2CAP client for one connected peer, on behalf of the displays built on
 * this base class. It owns a GATT database for the connection and re-raises the database's table,
 * value and operation events with the display as sender. A nested _CommandHandlers object
 * registers framework command IDs. For each clicked command it first checks that the sender
 * belongs to this display. It then hands the command data to the GATT database, the GAP update,
 * the CSV export or the L2CAP methods. L2CAP channels live in a list guarded by m_lock: they are
 * added when a connection is confirmed or accepted, and removed on disconnect, on a disconnect
 * indication, or when the display is disposed. A subclass's _Init does the set-up through
 * SetupCommandHandlers, RegisterForPeerDeviceSpecificEvents, CreateView and InitRequests, and
 * Dispose releases everything in reverse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.Model;
using RensaTor.Profiles.PeerDisplays.Generic.CommandProviders;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Generic peer display: the GATT client of one connected peer. It keeps the peer's attribute
    /// table, handles the peer commands the display raises and keeps the peer's L2CAP channels.
    /// </summary>
    internal abstract class TelbeVo : IBelmeRixPeerDisplay, IDisposable, BelmeRixL2CapChannel.ICommunicatorTransmitStatus
    {
        #region Commands
        /// <summary>
        /// Peer display commands (category "Peer Device").
        /// </summary>
        public static class Commands
        {
            /// <summary>
            /// Every peer display command below is obtained under this one category string, paired
            /// with its own name string.
            /// </summary>
            private const string PEER_DEVICE_CATEGORY_NAME = "Peer Device";
            /// <summary>
            /// These IDs are created once, when the type is first used. _CommandHandlers registers
            /// each of them, and the L2CAP connection indication callback raises
            /// L2CapChannelConnectionIndication with the same field.
            /// </summary>
            public static readonly BelmeRixCommandID ExportAttributeTable = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Export Attribute Table");
            public static readonly BelmeRixCommandID ReadAllCharacteristicValues = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Read All Characteristic Values");
            public static readonly BelmeRixCommandID ReadAllDescriptors = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Read All Descriptors");
            public static readonly BelmeRixCommandID UpdateServiceNotifications = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Update Service Notifications");
            public static readonly BelmeRixCommandID AddL2CapChannel = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Add L2CAP Channel");
            public static readonly BelmeRixCommandID RemoveL2CapChannel = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Remove L2CAP Channel");
            public static readonly BelmeRixCommandID SendL2CapCredits = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Send L2CAP Credits");
            public static readonly BelmeRixCommandID SendL2CapData = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Send L2CAP Data");
            public static readonly BelmeRixCommandID StopL2CapSendData = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Stop L2CAP Send Data");
            public static readonly BelmeRixCommandID L2CapChannelConnectionIndication = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "L2CAP Channel Connection Indication");
            public static readonly BelmeRixCommandID L2CapFileOperation = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "L2CAP File Operation");
            public static readonly BelmeRixCommandID L2CapClearReceivedDataBuffer = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "L2CAP Clear Received Data Buffer");
            public static readonly BelmeRixCommandID UpdateConnectionDleSettings = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Update Connection DLE Settings");
        }
        #endregion

        #region Command handlers
        /// <summary>
        /// Links the peer commands to this display. A command raised from a control of another
        /// peer's view is passed on to the next handler.
        /// </summary>
        protected class _CommandHandlers : IBelmeRixCommandTarget
        {
            /// <summary>
            /// The display whose GATT database, connection handle and L2CAP methods the handlers
            /// call, and whose IsOwnSender decides whether a command is handled at all.
            /// </summary>
            protected TelbeVo m_genericPeerDisplay;
            /// <summary>
            /// Stays null until RegisterCommandHandlers receives a non-null framework. While it is
            /// null, UnregisterCommandHandlers has nothing to unregister from.
            /// </summary>
            protected JalriDex m_framework;
            /// <summary>
            /// Every ID this object registered. IsValid answers from this list, and
            /// UnregisterCommandHandlers walks it.
            /// </summary>
            private readonly List<BelmeRixCommandID> m_commandIds = new List<BelmeRixCommandID>();

            /// <summary>
            /// Only stores the display; nothing is registered until RegisterCommandHandlers is
            /// called.
            /// </summary>
            public _CommandHandlers(TelbeVo peerDisplay)
            {
                m_genericPeerDisplay = peerDisplay;
            }

            /// <summary>
            /// A null framework returns before anything is registered, so IsValid then reports
            /// false for every ID. Being virtual lets a subclass register extra commands through
            /// RegisterCommandHandlerHelper after calling this one.
            /// </summary>
            public virtual void RegisterCommandHandlers(JalriDex framework)
            {
                if (null == framework)
                    return;
                m_framework = framework;
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverAllAttributes, DiscoverAllAttributesHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverAllPrimaryServices, DiscoverAllPrimaryServicesHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverPrimaryServicesByUUID, DiscoverPrimaryServicesByUUIDHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.FindIncludedServices, FindIncludedServicesHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverAllCharacteristics, DiscoverAllCharacteristicsHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverCharacteristicsByUUID, DiscoverCharacteristicsByUUIDHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.DiscoverAllCharacteristicDescriptors, DiscoverAllCharacteristicDescriptorsHandler);
                RegisterCommandHandlerHelper(Commands.UpdateServiceNotifications, UpdateServiceNotificationsHandler);
                RegisterCommandHandlerHelper(Commands.ReadAllCharacteristicValues, ReadAllCharacteristicValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadCharacteristicValue, ReadCharacteristicValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadUsingCharacteristicUUID, ReadUsingCharacteristicUUIDHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadLongCharacteristicValue, ReadLongCharacteristicValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadMultipleCharacteristicValues, ReadMultipleCharacteristicValuesHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse, WriteCharacteristicValueWithoutResponseHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.SignedCharacteristicValueWriteWithoutReponse, SignedCharacteristicValueWriteWithoutResponseHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.WriteCharacteristicValue, WriteCharacteristicValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.WriteLongCharacteristicValue, WriteLongCharacteristicValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReliableCharacteristicValueWrites, ReliableCharacteristicValueWritesHandler);
                RegisterCommandHandlerHelper(Commands.ReadAllDescriptors, ReadAllDescriptorValueHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadCharacteristicDescriptor, ReadCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ReadLongCharacteristicDescriptor, ReadLongCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.WriteCharacteristicDescriptor, WriteCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.WriteLongCharacteristicDescriptor, WriteLongCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.GattStop, GattStopHandler);
                RegisterCommandHandlerHelper(BelmeRixGapCommands.UpdateConnectionParameters, UpdateConnectionParametersHandler);
                RegisterCommandHandlerHelper(BelmeRixGattCommands.ClearAttributeTable, ClearAttributeTableHandler);
                RegisterCommandHandlerHelper(Commands.ExportAttributeTable, ExportAttributeTableHandler);
                RegisterCommandHandlerHelper(Commands.AddL2CapChannel, AddL2CapChannelHandler);
                RegisterCommandHandlerHelper(Commands.RemoveL2CapChannel, RemoveL2CapChannelHandler);
                RegisterCommandHandlerHelper(Commands.SendL2CapCredits, SendL2CapCreditsHandler);
                RegisterCommandHandlerHelper(Commands.SendL2CapData, SendL2CapDataHandler);
                RegisterCommandHandlerHelper(Commands.StopL2CapSendData, StopL2CapSendDataHandler);
                RegisterCommandHandlerHelper(Commands.L2CapChannelConnectionIndication, L2CapChannelConnectionIndicationHandler);
                RegisterCommandHandlerHelper(Commands.L2CapFileOperation, L2CapFileOperationHandler);
                RegisterCommandHandlerHelper(Commands.L2CapClearReceivedDataBuffer, L2CapClearReceivedDataBufferHandler);
            }

            /// <summary>
            /// Records the ID before registering it, so unregistering covers it. It dereferences
            /// m_framework, so it only works once RegisterCommandHandlers has stored a non-null
            /// framework.
            /// </summary>
            protected void RegisterCommandHandlerHelper(BelmeRixCommandID commandId, EventHandler<BelmeRixCommandClickedEventArgs> handler)
            {
                m_commandIds.Add(commandId);
                m_framework.RegisterCommandHandler(commandId, this, handler);
            }

            /// <summary>
            /// The ID list is cleared even when no framework was set, so a second call finds
            /// nothing and does nothing.
            /// </summary>
            internal void UnregisterCommandHandlers()
            {
                if (m_framework != null)
                {
                    foreach (BelmeRixCommandID commandId in m_commandIds)
                        m_framework.UnregisterCommandHandler(commandId, this);
                }
                m_commandIds.Clear();
            }

            #region IBelmeRixCommandTarget
            /// <summary>
            /// A command whose sender fails IsOwnSender is marked unhandled, and the handler is
            /// skipped. This way a click in another peer's view never acts on this connection.
            /// </summary>
            public void Execute(EventHandler<BelmeRixCommandClickedEventArgs> handler, object sender, BelmeRixCommandClickedEventArgs e)
            {
                if (!m_genericPeerDisplay.IsOwnSender(sender))
                {
                    e.Handled = false;
                    return;
                }
                handler(sender, e);
            }

            /// <summary>
            /// Only IDs that this object itself registered count as valid for it.
            /// </summary>
            public bool IsValid(BelmeRixCommandID commandId)
            {
                return m_commandIds.Contains(commandId);
            }
            #endregion

            protected TelbeVo Display { get { return m_genericPeerDisplay; } }
            /// <summary>
            /// Reads through the display's Pvt_GattDB, the one database the display created in its
            /// constructor.
            /// </summary>
            protected BelmeRixPeerDeviceGattDb GattDb { get { return m_genericPeerDisplay.Pvt_GattDB; } }
            /// <summary>
            /// Read fresh on every use through PeerDeviceInfo, which takes the display's lock.
            /// </summary>
            protected ushort ConnectionHandle { get { return m_genericPeerDisplay.PeerDeviceInfo.ConnectionHandle; } }

            #region GATT
            /// <summary>
            /// Ignores CommandData and builds the request from this connection's handle. Unlike the
            /// other GATT handlers, it calls the database's Sync variant.
            /// </summary>
            protected virtual void DiscoverAllAttributesHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                GattDb.DiscoverAllAttributesSync(new BelmeRixDiscoverAllAttributesInfo(ConnectionHandle));
            }

            protected virtual void DiscoverAllPrimaryServicesHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // As in every handler below that casts CommandData with 'as', missing data or data
                // of another type is silently ignored.
                BelmeRixCmdDiscoverAllPrimaryServices info = e.CommandData as BelmeRixCmdDiscoverAllPrimaryServices;
                if (info != null)
                    GattDb.DiscoverAllPrimaryServices(info, false);
            }

            protected virtual void DiscoverPrimaryServicesByUUIDHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdDiscoverPrimaryServicesByUUID info = e.CommandData as BelmeRixCmdDiscoverPrimaryServicesByUUID;
                if (info != null)
                    GattDb.DiscoverPrimaryServicesByUUID(info, false);
            }

            protected virtual void FindIncludedServicesHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdFindIncludedServices info = e.CommandData as BelmeRixCmdFindIncludedServices;
                if (info != null)
                    GattDb.FindIncludedServices(info, false);
            }

            protected virtual void DiscoverAllCharacteristicsHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdDiscoverAllCharacteristics info = e.CommandData as BelmeRixCmdDiscoverAllCharacteristics;
                if (info != null)
                    GattDb.DiscoverAllCharacteristics(info, false);
            }

            protected virtual void DiscoverCharacteristicsByUUIDHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdDiscoverCharacteristicsByUUID info = e.CommandData as BelmeRixCmdDiscoverCharacteristicsByUUID;
                if (info != null)
                    GattDb.DiscoverCharacteristicsByUUID(info, false);
            }

            protected virtual void DiscoverAllCharacteristicDescriptorsHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdDiscoverAllCharacteristicDescriptors info = e.CommandData as BelmeRixCmdDiscoverAllCharacteristicDescriptors;
                if (info != null)
                    GattDb.DiscoverAllCharacteristicDescriptors(info, false);
            }

            protected virtual void UpdateServiceNotificationsHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixUpdateServiceNotificationInfo info = e.CommandData as BelmeRixUpdateServiceNotificationInfo;
                if (info != null)
                    GattDb.UpdateServiceNotifications(info, false);
            }

            /// <summary>
            /// Needs no command data: the request is built from the connection handle wrapped in a
            /// BelmeRixWord.
            /// </summary>
            protected virtual void ReadAllCharacteristicValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                GattDb.ReadAllCharacteristicValues(new BelmeRixReadAllCharacteristicsInfo(new BelmeRixWord(ConnectionHandle)));
            }

            protected virtual void ReadCharacteristicValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadCharacteristicValue info = e.CommandData as BelmeRixCmdReadCharacteristicValue;
                if (info != null)
                    GattDb.ReadCharacteristicValue(info, false);
            }

            protected virtual void ReadUsingCharacteristicUUIDHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadUsingCharacteristicUUID info = e.CommandData as BelmeRixCmdReadUsingCharacteristicUUID;
                if (info != null)
                    GattDb.ReadUsingCharacteristicUUID(info, false);
            }

            protected virtual void ReadLongCharacteristicValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadLongCharacteristicValue info = e.CommandData as BelmeRixCmdReadLongCharacteristicValue;
                if (info != null)
                    GattDb.ReadLongCharacteristicValue(info, false);
            }

            protected virtual void ReadMultipleCharacteristicValuesHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadMultipleCharacteristicValues info = e.CommandData as BelmeRixCmdReadMultipleCharacteristicValues;
                if (info != null)
                    GattDb.ReadMultipleCharacteristicValues(info, false);
            }

            protected virtual void WriteCharacteristicValueWithoutResponseHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdWriteCharacteristicValueWithoutResponse info = e.CommandData as BelmeRixCmdWriteCharacteristicValueWithoutResponse;
                if (info != null)
                    GattDb.WriteCharacteristicValueWithoutResponse(info, false);
            }

            protected virtual void SignedCharacteristicValueWriteWithoutResponseHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info = e.CommandData as BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse;
                if (info != null)
                    GattDb.SignedCharacteristicValueWriteWithoutResponse(info, false);
            }

            protected virtual void WriteCharacteristicValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdWriteCharacteristicValue info = e.CommandData as BelmeRixCmdWriteCharacteristicValue;
                if (info != null)
                    GattDb.WriteCharacteristicValue(info, false);
            }

            protected virtual void WriteLongCharacteristicValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdWriteLongCharacteristicValue info = e.CommandData as BelmeRixCmdWriteLongCharacteristicValue;
                if (info != null)
                    GattDb.WriteLongCharacteristicValue(info, false);
            }

            protected virtual void ReliableCharacteristicValueWritesHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReliableCharacteristicValueWrites info = e.CommandData as BelmeRixCmdReliableCharacteristicValueWrites;
                if (info != null)
                    GattDb.ReliableCharacteristicValueWrites(info, false);
            }

            /// <summary>
            /// Like reading all characteristic values, this builds its own request from the
            /// connection handle and ignores CommandData.
            /// </summary>
            protected virtual void ReadAllDescriptorValueHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                GattDb.ReadAllDescriptor(new BelmeRixReadAllDescriptorsInfo(new BelmeRixWord(ConnectionHandle)));
            }

            protected virtual void ReadCharacteristicDescriptorHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadCharacteristicDescriptor info = e.CommandData as BelmeRixCmdReadCharacteristicDescriptor;
                if (info != null)
                    GattDb.ReadCharacteristicDescriptor(info, false);
            }

            protected virtual void ReadLongCharacteristicDescriptorHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdReadLongCharacteristicDescriptor info = e.CommandData as BelmeRixCmdReadLongCharacteristicDescriptor;
                if (info != null)
                    GattDb.ReadLongCharacteristicDescriptor(info, false);
            }

            protected virtual void WriteCharacteristicDescriptorHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdWriteCharacteristicDescriptor info = e.CommandData as BelmeRixCmdWriteCharacteristicDescriptor;
                if (info != null)
                    GattDb.WriteCharacteristicDescriptor(info, false);
            }

            protected virtual void WriteLongCharacteristicDescriptorHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdWriteLongCharacteristicDescriptor info = e.CommandData as BelmeRixCmdWriteLongCharacteristicDescriptor;
                if (info != null)
                    GattDb.WriteLongCharacteristicDescriptor(info, false);
            }

            protected virtual void GattStopHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGattStop info = e.CommandData as BelmeRixCmdGattStop;
                // Never skipped: without fitting data, it stops GATT for this display's own
                // connection.
                GattDb.GattStop(info ?? new BelmeRixCmdGattStop(new BelmeRixWord(ConnectionHandle)), false);
            }
            #endregion

            #region GAP
            protected virtual void UpdateConnectionParametersHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Unlike the GATT handlers, this goes through the display rather than the GATT
                // database.
                BelmeRixCmdUpdateConnectionParameters info = e.CommandData as BelmeRixCmdUpdateConnectionParameters;
                if (info != null)
                    Display.UpdateConnectionParameters(info, false);
            }
            #endregion

            #region Peer device
            protected virtual void ClearAttributeTableHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Takes no command data and clears the database's table outright.
                GattDb.ClearAttributeTable();
            }

            protected virtual void ExportAttributeTableHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // A string in CommandData is used directly as the target path, with no dialog.
                // Only a null or non-string value asks the user.
                string fileName = e.CommandData as string;
                if (fileName == null)
                {
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        dialog.Filter = "CSV (*.csv)|*.csv";
                        dialog.OverwritePrompt = true;
                        // Cancelling the dialog returns without writing any file. OverwritePrompt
                        // makes the dialog ask before an existing file is replaced.
                        if (dialog.ShowDialog() != DialogResult.OK)
                            return;
                        fileName = dialog.FileName;
                    }
                }
                Display.ExportAttributeTable(fileName);
            }
            #endregion

            #region L2CAP
            protected virtual void AddL2CapChannelHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Request data that comes with the command is used as is. Otherwise the user is
                // asked, and a cancel ends the command.
                BelmeRixCmdCbfcEstablishConnection info = e.CommandData as BelmeRixCmdCbfcEstablishConnection;
                // AskL2CapChannel returns true with a null request when no PSM is registered.
                // AddL2CapChannel then finds no matching PSM and reports the rejection.
                if (info == null && !Display.AskL2CapChannel(out info))
                    return;
                Display.AddL2CapChannel(info, false);
            }

            protected virtual void RemoveL2CapChannelHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdCbfcSendDisconnect info = e.CommandData as BelmeRixCmdCbfcSendDisconnect;
                if (info != null)
                    Display.RemoveL2CapChannel(info, false);
            }

            protected virtual void SendL2CapCreditsHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdCbfcSendFlowControlCredit info = e.CommandData as BelmeRixCmdCbfcSendFlowControlCredit;
                if (info != null)
                {
                    // The channel is looked up by the request's LocalCID; a CID not in this
                    // display's list is ignored.
                    BelmeRixL2CapChannel channel = Display.GetL2CapChannel(info.LocalCID.Value);
                    if (channel != null)
                        channel.SendCredits(info, false);
                }
            }

            protected virtual void SendL2CapDataHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdCbfcSendData info = e.CommandData as BelmeRixCmdCbfcSendData;
                if (info != null)
                {
                    BelmeRixL2CapChannel channel = Display.GetL2CapChannel(info.LocalCID.Value);
                    if (channel != null)
                        channel.TransmitDataToPeerDevice(info, false);
                }
            }

            protected virtual void StopL2CapSendDataHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The data here is the channel object itself, not an ID, so it is not looked up in
                // this display's channel list.
                BelmeRixL2CapChannel channel = e.CommandData as BelmeRixL2CapChannel;
                if (channel != null)
                    channel.CancelTxInProgress();
            }

            protected virtual void L2CapChannelConnectionIndicationHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The display raises this command itself, from the indication callback, with
                // itself as sender, so IsOwnSender passes it only to that display's handlers.
                BelmeRixEvtCbfcConnectionIndication info = e.CommandData as BelmeRixEvtCbfcConnectionIndication;
                if (info != null)
                    Display.AcceptL2CapChannel(info, false);
            }

            protected virtual void L2CapFileOperationHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixL2CapFileIoInfo info = e.CommandData as BelmeRixL2CapFileIoInfo;
                if (info != null)
                {
                    // The file operation names its channel by ChannelId; an unknown ID ends the
                    // command silently.
                    BelmeRixL2CapChannel channel = Display.GetL2CapChannel(info.ChannelId);
                    if (channel != null)
                        Display.PerformL2CapFileOperation(channel, info);
                }
            }

            protected virtual void L2CapClearReceivedDataBufferHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Only a boxed ushort passes this test. For example, the channel ID 64 boxed as an
                // int would fail it, and nothing would be cleared.
                if (e.CommandData is ushort)
                {
                    BelmeRixL2CapChannel channel = Display.GetL2CapChannel((ushort)e.CommandData);
                    if (channel != null)
                        channel.ClearReceivedData();
                }
            }
            #endregion
        }
        #endregion

        #region Fields
        /// <summary>
        /// Guards m_peerDeviceInfo reads and the L2CAP channel list. The list is changed from
        /// communicator callbacks and read by commands and by the L2CapChannels property.
        /// </summary>
        protected readonly object m_lock = new object();
        /// <summary>
        /// Read when command handlers are set up and by the L2CAP connection indication callback.
        /// While it is null, no commands are registered and indications are dropped.
        /// </summary>
        protected JalriDex m_framework;
        protected IBelmeRixPeerDisplayHost m_host;
        protected IBelmeRixConnectedPeerDeviceInfo m_peerDeviceInfo;
        /// <summary>
        /// Set by CreateView. While it is null, IsOwnSender accepts every Control sender, and
        /// Dispose skips disposing a view.
        /// </summary>
        protected IBelmeRixPeerDisplayView m_displayView;
        private readonly TelbeVoAbstractFactory m_factory;
        /// <summary>
        /// Created in the constructor and owned by this display; Dispose disposes it.
        /// </summary>
        private readonly BelmeRixPeerDeviceGattDb m_gattDb;
        /// <summary>
        /// Set by SetupCommandHandlers. Init treats a non-null value as "already initialized".
        /// </summary>
        private _CommandHandlers m_commandHandlers;
        /// <summary>
        /// Filled by RegisterCommandProviderGroups and AddCommandProviderGroup. It is exposed
        /// without a copy and without the lock.
        /// </summary>
        private readonly List<BelmeRixCommandProviderGroup> m_commandProviderGroups = new List<BelmeRixCommandProviderGroup>();
        private readonly List<BelmeRixL2CapChannel> m_l2capChannels = new List<BelmeRixL2CapChannel>();
        /// <summary>
        /// Set once, at the start of Dispose(bool). It makes later Dispose calls return and makes
        /// ReadyForTransmit false.
        /// </summary>
        private bool m_disposed;
        #endregion

        #region Events
        /// <summary>
        /// The first three events are the GATT database's own events re-raised with this display as
        /// sender. L2CapChannelEvent carries channel add, reject, remove and file events, plus
        /// events forwarded from each channel.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> AttributeTableChanged;
        public event EventHandler<BelmeRixAttributeValueChangedEventArg> AttributeValueChanged;
        public event EventHandler<BelmeRixGattOperationNotificationEventArg> GattOperationStatusChanged;
        public event EventHandler ControllerInitialized;
        public event EventHandler<BelmeRixL2CapEvent> L2CapChannelEvent;
        #endregion

        #region CTORS...
        /// <summary>
        /// The host must not be null, since its Communicator is read here. The subscriptions below
        /// are lambdas, so the value event reaches listeners only after ToViewChangeTypes has
        /// rewritten it.
        /// </summary>
        protected TelbeVo(TelbeVoAbstractFactory factory, IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplayHost host)
        {
            m_factory = factory;
            m_peerDeviceInfo = peerDeviceInfo;
            m_host = host;
            m_gattDb = new BelmeRixPeerDeviceGattDb(this, host.Communicator);
            m_gattDb.AttributeTableChanged += (s, e) => CyBasic.RaiseEvent(AttributeTableChanged, this, e);
            m_gattDb.AttributeValueChanged += (s, e) => CyBasic.RaiseEvent(AttributeValueChanged, this, ToViewChangeTypes(e));
            m_gattDb.GattOperationStatusChanged += (s, e) => CyBasic.RaiseEvent(GattOperationStatusChanged, this, e);
        }
        #endregion

        /// <summary>
        /// The views tell apart reads (read response), writes (client initiated) and CCCD
        /// changes; the model tells the kind of read, write and CCCD change apart as well.
        /// </summary>
        private static BelmeRixAttributeValueChangedEventArg ToViewChangeTypes(BelmeRixAttributeValueChangedEventArg e)
        {
            // Builds a new argument instead of changing e, so other subscribers of the database
            // still see the model's detailed types. For example, an attribute read by READ_ALL
            // reaches the views as a read response.
            List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes> changed = new List<BelmeRixAttributeValueChangedEventArg.ChangedAttributes>();
            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes changedAttribute in e.ModifiedAttributes)
            {
                BelmeRixAttributeValueChangeType type = changedAttribute.ChangeType;
                if (type == BelmeRixAttributeValueChangeType.READ_LONG || type == BelmeRixAttributeValueChangeType.READ_ALL)
                    type = BelmeRixAttributeValueChangeType.AttributeValueChangeTypeReadResponse;
                else if (type == BelmeRixAttributeValueChangeType.WRITE_LONG)
                    type = BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiated;
                else if (type == BelmeRixAttributeValueChangeType.DISABLE_ALL_NOTIFICATIONS)
                    type = BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCccdValueChange;
                // Attributes keep their order. Types not named above pass through unchanged.
                changed.Add(new BelmeRixAttributeValueChangedEventArg.ChangedAttributes(type, changedAttribute.Attribute));
            }
            return new BelmeRixAttributeValueChangedEventArg(changed);
        }

        #region Properties
        public IBelmeRixConnectedPeerDeviceInfo PeerDeviceInfo
        {
            // Taken under m_lock, the same lock that guards the channel list.
            get { lock (m_lock) return m_peerDeviceInfo; }
        }

        public BelmeRixPeerDeviceGattDb Pvt_GattDB
        {
            get { return m_gattDb; }
        }

        public IEnumerable<RensaTor.Automation.IBelmeRixAutoBleAttr> AttributeTable
        {
            get { return m_gattDb.AttributeTable; }
        }

        public IEnumerable<BelmeRixCommandProviderGroup> CommandProviderGroups
        {
            get { return m_commandProviderGroups; }
        }

        public IEnumerable<IBelmeRixL2CapChannel> L2CapChannels
        {
            // Copies the channels while holding the lock, so callers can enumerate the result
            // while channels are added or removed.
            get { lock (m_lock) return new List<IBelmeRixL2CapChannel>(m_l2capChannels.ConvertAll(c => (IBelmeRixL2CapChannel)c)); }
        }

        internal JalriDex DisplayFramework
        {
            get { return m_framework; }
        }

        internal IBelmeRixPeerDisplayHost Host
        {
            get { return m_host; }
        }

        protected ISolviTra Communicator
        {
            get { return m_host.Communicator; }
        }
        #endregion

        #region Abstract members
        /// <summary>
        /// Called by Init, and expected to perform the set-up steps in the region below.
        /// </summary>
        protected abstract void _Init(JalriDex framework);
        protected abstract IBelmeRixPeerDisplayView _View { get; }
        protected abstract CyClosingResult _Closing();
        protected abstract void _Closed();
        protected abstract RensaTor.Automation.IBelmeRixAutoConnectedPeerDeviceDisplay _CreateAutomationProxy();
        #endregion

        #region IBelmeRixPeerDisplay
        /// <summary>
        /// The profile and its view both initialize the display; it is set up once, so that it
        /// registers its command handlers and listeners once and releases them all when closed.
        /// </summary>
        public void Init(JalriDex framework)
        {
            // The guard only works once _Init has called SetupCommandHandlers. A _Init that never
            // does so runs again on every Init call.
            if (m_commandHandlers == null)
                _Init(framework);
        }

        public IBelmeRixPeerDisplayView View
        {
            get { return _View; }
        }

        public CyClosingResult Closing()
        {
            return _Closing();
        }

        public void Closed()
        {
            _Closed();
        }

        public RensaTor.Automation.IBelmeRixAutoConnectedPeerDeviceDisplay CreateAutomationProxy()
        {
            return _CreateAutomationProxy();
        }
        #endregion

        #region Set-up used by _Init
        protected void SetupCommandHandlers(_CommandHandlers handlers)
        {
            // The handlers are stored before registering, so Init's guard holds even when
            // m_framework is null and nothing gets registered.
            m_commandHandlers = handlers;
            // Registers against m_framework as it stands right now, so the framework must already
            // be stored when this runs.
            m_commandHandlers.RegisterCommandHandlers(m_framework);
        }

        /// <summary>
        /// The GATT and GAP pages of the send-command tab.
        /// </summary>
        protected virtual void RegisterCommandProviderGroups()
        {
            // Both groups share one executor provider bound to this display. Calling this method
            // again appends a second pair of groups.
            BelmeRixCommandExecutorProviderBase executorProvider = new BelmeRixCommandExecutorProvider(this);
            m_commandProviderGroups.Add(new BelmeRixGattCommandsProviderGroup(executorProvider));
            m_commandProviderGroups.Add(new BelmeRixGapCommandsProviderGroup(executorProvider));
        }

        protected void AddCommandProviderGroup(BelmeRixCommandProviderGroup group)
        {
            // Appends after any groups already present; the order of adding is the order of
            // CommandProviderGroups.
            m_commandProviderGroups.Add(group);
        }

        /// <summary>
        /// Values the peer notifies or indicates, and L2CAP channels the peer opens.
        /// </summary>
        protected void RegisterForPeerDeviceSpecificEvents()
        {
            // Notifications and indications are registered through the GATT database for this
            // connection only.
            BelmeRixWord connectionHandle = new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle);
            m_gattDb.RegisterForNotification(new BelmeRixCmdRegisterCharacteristicValueNotification(connectionHandle));
            m_gattDb.RegisterForIndication(new BelmeRixCmdRegisterCharacteristicValueIndication(connectionHandle));
            // The channel-open request from the peer is not accepted here. It is raised as a
            // framework command with this display as sender, so it runs through _CommandHandlers
            // into AcceptL2CapChannel.
            Communicator.L2CapCbfcRegisterForConnectionIndication<object>(this, new BelmeRixCmdRegisterForCbfcConnectionIndication(connectionHandle),
                (result, err) =>
                {
                    // With no framework, or with an error or invalid result, the indication is
                    // dropped: nothing is accepted or refused.
                    if (err.IsOK && result.IsValueValid && m_framework != null)
                        m_framework.RaiseCommand(Commands.L2CapChannelConnectionIndication, this, new BelmeRixCommandClickedEventArgs(Commands.L2CapChannelConnectionIndication, result.Value));
                }, null);
        }

        protected void CreateView()
        {
            // Until this runs, IsOwnSender cannot narrow Control senders down to this view.
            m_displayView = m_factory.CreateView(this);
        }

        protected void InitRequests()
        {
            // Raised with empty arguments; it is the signal that set-up is done.
            CyBasic.RaiseEvent(ControllerInitialized, this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether a command raised by sender is meant for this display: a control of another
        /// display's view is not.
        /// </summary>
        internal bool IsOwnSender(object sender)
        {
            // A display as sender is matched by reference, so an indication raised by another
            // display is refused here.
            if (sender is TelbeVo)
                return sender == this;
            // A ToolStripItem is not a Control, so the strip that owns it stands in for it when
            // walking up the parents.
            Control control = sender as Control;
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
                control = item.Owner;
            // A sender that is not a UI control (for example the framework itself), or a display
            // without a view yet, is accepted.
            if (control == null || m_displayView == null)
                return true;
            Control root = m_displayView.Control;
            // Accepts the control if this view's root control is the control itself or any of its
            // ancestors.
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c == root)
                    return true;
            }
            // A control not placed in any display (a dialog) belongs to whoever raised it.
            return !IsInAnyPeerDisplay(control);
        }

        /// <summary>
        /// True when the control or any ancestor implements the view interface; this works only
        /// because views are also Controls.
        /// </summary>
        private static bool IsInAnyPeerDisplay(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c is IBelmeRixPeerDisplayView)
                    return true;
            }
            return false;
        }
        #endregion

        #region GAP
        internal void UpdateConnectionParameters(BelmeRixCmdUpdateConnectionParameters info, bool sync)
        {
            // The result only goes to ReportErrorToUser, under the request's name; nothing else is
            // updated.
            Communicator.UpdateConnectionParameters<object>(this, info,
                (result, err) => CyneRenUtils.ReportErrorToUser(TelbeVoResource.UpdateConnectionParameterRequestName, err), null, sync);
        }
        #endregion

        #region Attribute table export
        /// <summary>
        /// Writes the attribute table as CSV: one line per attribute with its handle, UUID, UUID
        /// name and value bytes.
        /// </summary>
        internal void ExportAttributeTable(string fileName)
        {
            // The header comes from the list view's column names, joined by commas without quotes.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(",", new string[] { TelbeVoResource.AttrListViewHeaderHandle, TelbeVoResource.AttrListViewHeaderUUID,
                TelbeVoResource.AttrListViewHeaderDescription, TelbeVoResource.AttrListViewHeaderValue }));
            foreach (RensaTor.Automation.IBelmeRixAutoBleAttr attr in m_gattDb.AttributeTable)
            {
                // The handle is written as four hex digits; for example, handle 42 becomes 0x002A.
                // Only the UUID name is quoted, since a name may contain commas, and a null value
                // leaves the last field empty.
                sb.AppendFormat("0x{0:X4},{1},\"{2}\",{3}",
                    attr.Handle,
                    attr.UUID,
                    CyneRenUtils.GetUUIDName(attr.UUID),
                    attr.Value == null ? string.Empty : MelreLinUtils.GetRawDataBytesAsString(attr.Value, ':'));
                sb.AppendLine();
            }
            // Replaces any existing file and writes UTF-8 text. An I/O exception is not caught
            // here.
            File.WriteAllText(fileName, sb.ToString());
        }
        #endregion

        #region L2CAP
        /// <summary>
        /// By default the MPS equals the MTU; for example, an MTU of 23 gives an MPS of 23.
        /// Subclasses can override this to derive a different value.
        /// </summary>
        internal virtual ushort CalculateL2CapChannelMpsSize(ushort mtu)
        {
            return mtu;
        }

        internal BelmeRixL2CapChannel GetL2CapChannel(ushort channelId)
        {
            // Returns the first channel with that ID, or null.
            lock (m_lock)
                return m_l2capChannels.Find(c => c.ChannelInfo.ChannelID == channelId);
        }

        /// <summary>
        /// Asks the user for the local PSM, one of the registered ones, and the peer's PSM, and
        /// gives the request with the channel defaults (the negotiated GATT MTU); false when the
        /// user cancels. With no PSM registered there is nothing to ask and the request stays null.
        /// </summary>
        internal bool AskL2CapChannel(out BelmeRixCmdCbfcEstablishConnection info)
        {
            // Set first so the out value is defined on every return.
            info = null;
            List<ushort> psms = new List<BelmeRixRegisteredPsmInfo>(m_host.RegisteredPSMs).ConvertAll(p => p.PSM);
            // With no PSM registered, this reports true with a null request. The caller goes on,
            // and AddL2CapChannel then rejects it as unregistered.
            if (psms.Count == 0)
                return true;
            using (GUI.BelmeRixL2CapPsmDlg dlg = new GUI.BelmeRixL2CapPsmDlg(psms))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                // The MTU is the host's current GATT MTU setting. The MPS is derived from it, and
                // 10 credits are offered.
                ushort mtu = L2CapDefaultMtu;
                info = new BelmeRixCmdCbfcEstablishConnection(new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), new BelmeRixWord(dlg.RemotePsm), new BelmeRixWord(dlg.LocalPsm),
                    new BelmeRixWord(mtu), new BelmeRixWord(CalculateL2CapChannelMpsSize(mtu)), new BelmeRixWord(L2CapDefaultCredits));
            }
            return true;
        }

        /// <summary>
        /// Opens a channel from a registered local PSM to the peer's PSM. A channel that cannot be
        /// opened (no registered PSM, refused by the peer or the dongle) is shown to the user.
        /// </summary>
        internal void AddL2CapChannel(BelmeRixCmdCbfcEstablishConnection info, bool sync)
        {
            // A null request matches nothing, so it ends in the not-registered rejection.
            BelmeRixRegisteredPsmInfo psm = null;
            foreach (BelmeRixRegisteredPsmInfo p in m_host.RegisteredPSMs)
            {
                if (info != null && p.PSM == info.LocalPSM.Value)
                {
                    psm = p;
                    break;
                }
            }
            if (psm == null)
            {
                RejectL2CapChannel(new CyErr(RensaTor.Automation.BelmeRixAutoRequestStatus.L2CAP_PSM_NOT_REGISTERED.ToString()));
                return;
            }
            // Copied into locals that the response callback captures.
            BelmeRixRegisteredPsmInfo localPsm = psm;
            BelmeRixCmdCbfcEstablishConnection request = info;
            Communicator.L2CapCbfcEstablishConnection<object>(this, info, (result, err) =>
            {
                // Only response code 0 adds a channel. The channel info combines this side's
                // requested MTU, MPS and credits with the values the peer returned.
                if (err.IsOK && result.IsValueValid && result.Value.ResponseCode.Value == L2CAP_CONNECTION_SUCCESSFUL)
                {
                    BelmeRixEvtCbfcConnectionConfirmation rsp = result.Value;
                    AddChannel(new BelmeRixL2CAPChannelInfo(rsp.LocalCID.Value, localPsm, request.RemotePSM.Value, request.MTU.Value, rsp.MTU.Value,
                        request.MPS.Value, rsp.MPS.Value, request.Credit.Value, rsp.Credit.Value));
                }
                else if (err.IsOK && result.IsValueValid)
                {
                    // The peer refused the channel: its result code says why.
                    ushort code = result.Value.ResponseCode.Value;
                    // Code 2 gets the readable message; any other code is shown in hex, so code 4
                    // shows as 0x0004.
                    string msg = code == L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED ? TelbeVoResource.RemotePsmNotAvailable : string.Format("0x{0:X4}", code);
                    // The message box is posted through SafeUpdateUIAsync instead of being shown
                    // inline in the callback.
                    MelreLinUtils.SafeUpdateUIAsync(() => MessageBox.Show(msg, TelbeVoResource.FailedToAddL2CapChannel, MessageBoxButtons.OK, MessageBoxIcon.Error));
                    CyBasic.RaiseEvent(L2CapChannelEvent, this, new BelmeRixL2CapEvent(null, BelmeRixL2CapEvent.EventType.CHANNEL_ADD_REJECTED, new CyErr(msg)));
                }
                else if (err.IsNotOK)
                {
                    // Errors from the communicator or dongle go through the same path as an
                    // unregistered PSM.
                    RejectL2CapChannel(err);
                }
            }, null, sync);
        }

        /// <summary>
        /// The event carries a null channel, since no channel object exists for a rejected request.
        /// </summary>
        private void RejectL2CapChannel(CyErr err)
        {
            // Reports the error to the user first, then raises CHANNEL_ADD_REJECTED so listeners
            // learn of the failure as well.
            CyneRenUtils.ReportErrorToUser(TelbeVoResource.FailedToAddL2CapChannel, err);
            CyBasic.RaiseEvent(L2CapChannelEvent, this, new BelmeRixL2CapEvent(null, BelmeRixL2CapEvent.EventType.CHANNEL_ADD_REJECTED, err));
        }

        /// <summary>
        /// Accepts a channel the peer opens on a registered PSM; other PSMs are refused.
        /// </summary>
        internal void AcceptL2CapChannel(BelmeRixEvtCbfcConnectionIndication indication, bool sync)
        {
            // The loop does not break, so if a PSM were listed twice, the last entry would win.
            BelmeRixRegisteredPsmInfo psm = null;
            foreach (BelmeRixRegisteredPsmInfo p in m_host.RegisteredPSMs)
            {
                if (p.PSM == indication.LocalPSM.Value)
                    psm = p;
            }
            ushort mtu = L2CapDefaultMtu;
            ushort mps = CalculateL2CapChannelMpsSize(mtu);
            // A response is always sent: either success, or a refusal with code 2 when the PSM is
            // not registered. This side offers its default MTU, MPS and credits.
            ushort response = psm != null ? L2CAP_CONNECTION_SUCCESSFUL : L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED;
            Communicator.L2CapCbfcSendConnectionResponse<object>(this,
                new BelmeRixCmdCbfcSendConnectionResponse(indication.LocalCID, new BelmeRixWord(response), new BelmeRixWord(mtu), new BelmeRixWord(mps), new BelmeRixWord(L2CapDefaultCredits)),
                (result, err) =>
                {
                    // A channel is added only when the response went out without error and the PSM
                    // is registered.
                    if (err.IsOK && psm != null)
                    {
                        AddChannel(new BelmeRixL2CAPChannelInfo(indication.LocalCID.Value, psm, mtu, indication.MTU.Value, mps, indication.MPS.Value,
                            L2CapDefaultCredits, indication.Credit.Value));
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(TelbeVoResource.FailedToAddL2CapChannel, err);
                    }
                }, null, sync);
        }

        /// <summary>
        /// A saved file, or a file that could not be sent, ends the operation at once; a file being
        /// sent ends with the channel's transmission events.
        /// </summary>
        internal void PerformL2CapFileOperation(BelmeRixL2CapChannel channel, BelmeRixL2CapFileIoInfo info)
        {
            // Errors are reported under the file path as the title.
            CyErr err = BelmeRixL2CapFileIo.Perform(channel, m_peerDeviceInfo.ConnectionHandle, info);
            if (err.IsNotOK)
                CyneRenUtils.ReportErrorToUser(info.FilePath, err);
            // FILE_IO_FINISHED is raised now for failures and saves; a send that started is left
            // to finish through the channel's own events.
            if (err.IsNotOK || info.Type == BelmeRixL2CapFileIoInfo.IoType.SAVE_TO_FILE)
            {
                CyBasic.RaiseEvent(L2CapChannelEvent, this, new BelmeRixL2CapEvent(channel, BelmeRixL2CapEvent.EventType.FILE_IO_FINISHED));
            }
        }

        internal void RemoveL2CapChannel(BelmeRixCmdCbfcSendDisconnect info, bool sync)
        {
            // The channel is removed only after the disconnect succeeds; on error it stays in the
            // list.
            Communicator.L2CapCbfcSendDisconnect<object>(this, info, (result, err) =>
            {
                if (err.IsOK)
                    RemoveChannel(info.LocalCID.Value);
                else
                    CyneRenUtils.ReportErrorToUser(TelbeVoResource.FailedToRemoveL2CapChannel, err);
            }, null, sync);
        }

        private ushort L2CapDefaultMtu
        {
            // Read on every use, so a changed GATT MTU setting applies to the next channel.
            get { return m_host.MasterGapSettings.GattMtuSize; }
        }

        /// <summary>
        /// Credits this side grants the peer when a channel is opened or accepted.
        /// </summary>
        private const ushort L2CapDefaultCredits = 10;
        /// <summary>
        /// L2CAP response codes: 0x0000 means the connection succeeded, 0x0002 means it was refused
        /// because the PSM is not supported.
        /// </summary>
        private const ushort L2CAP_CONNECTION_SUCCESSFUL = 0x0000;
        private const ushort L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED = 0x0002;

        private void AddChannel(BelmeRixL2CAPChannelInfo channelInfo)
        {
            // The display itself is passed in as the channel's transmit status, so the channel can
            // send only while ReadyForTransmit is true.
            BelmeRixL2CapChannel channel = new BelmeRixL2CapChannel(this, channelInfo, null, Communicator, this, m_peerDeviceInfo);
            // The channel's events are subscribed before the channel is listed, so events it
            // raises from here on are forwarded with this display as sender.
            channel.L2CapChannelEvent += OnChannelEvent;
            lock (m_lock)
                m_l2capChannels.Add(channel);
            // When the peer disconnects this CID, the channel is removed, just as after a
            // disconnect this side requested.
            Communicator.L2CapCbfcRegisterForDisconnectIndication<object>(this,
                new BelmeRixCmdRegisterForCbfcDisconnectIndication(new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), new BelmeRixWord(channelInfo.ChannelID)),
                (result, err) =>
                {
                    if (err.IsOK)
                        RemoveChannel(channelInfo.ChannelID);
                }, null);
            CyBasic.RaiseEvent(L2CapChannelEvent, this, new BelmeRixL2CapEvent(channel, BelmeRixL2CapEvent.EventType.CHANNEL_ADDED));
        }

        /// <summary>
        /// Can be reached both from RemoveL2CapChannel and from the disconnect indication. The
        /// second call finds nothing and does nothing.
        /// </summary>
        private void RemoveChannel(ushort channelId)
        {
            BelmeRixL2CapChannel channel;
            lock (m_lock)
            {
                channel = m_l2capChannels.Find(c => c.ChannelInfo.ChannelID == channelId);
                if (channel != null)
                    m_l2capChannels.Remove(channel);
            }
            // The event and the disposal happen outside the lock, so listener code never runs
            // while m_lock is held. Listeners still get the channel before it is disposed.
            if (channel != null)
            {
                CyBasic.RaiseEvent(L2CapChannelEvent, this, new BelmeRixL2CapEvent(channel, BelmeRixL2CapEvent.EventType.CHANNEL_REMOVED));
                channel.L2CapChannelEvent -= OnChannelEvent;
                channel.Dispose();
            }
        }

        private void OnChannelEvent(object sender, BelmeRixL2CapEvent e)
        {
            // Re-raises the channel's event with this display as the sender.
            CyBasic.RaiseEvent(L2CapChannelEvent, this, e);
        }

        /// <summary>
        /// Channels transmit while this display is open.
        /// </summary>
        public bool ReadyForTransmit
        {
            // Becomes false as soon as Dispose starts, since m_disposed is set first.
            get { return !m_disposed; }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            // Follows the standard dispose pattern: the object is told apart from finalization
            // through the wasUser flag.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            // Setting the flag first makes a second or re-entrant call return at once.
            if (m_disposed)
                return;
            m_disposed = true;
            if (wasUser)
            {
                // Handlers are unregistered first, so no new command reaches a display being torn
                // down.
                if (m_commandHandlers != null)
                    m_commandHandlers.UnregisterCommandHandlers();
                List<BelmeRixL2CapChannel> channels;
                lock (m_lock)
                {
                    // The list is copied and cleared under the lock, and the channels are disposed
                    // outside it. No CHANNEL_REMOVED events are raised on this path.
                    channels = new List<BelmeRixL2CapChannel>(m_l2capChannels);
                    m_l2capChannels.Clear();
                }
                foreach (BelmeRixL2CapChannel channel in channels)
                    channel.Dispose();
                // The GATT database goes after the channels, and the view last.
                m_gattDb.Dispose();
                if (m_displayView != null)
                    m_displayView.Dispose();
            }
        }
        #endregion
    }
}
