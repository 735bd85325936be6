/*
 * Tracks the data length (DLE) settings that the host reports for this peer's connection, and
 * raises DleSettingsChanged whenever they are replaced. The constructor subscribes to the host's
 * ConnectionDleSettingsChanged event, and both _Closing and Dispose unsubscribe. The handler keeps
 * only events whose connection handle matches this peer and stores new settings under m_lock.
 * CalculateL2CapChannelMpsSize reads those settings to cap the L2CAP segment size. _Init installs
 * a command-handler subclass that registers the inherited GATT, GAP, peer-device and L2CAP
 * commands plus an UpdateConnectionDleSettings command, which sends a set-data-length request
 * through Communicator.
 */
using System;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    internal class TelbeVo4Dot2 : TelbeVo
    {
        /// <summary>
        /// Stays null until the host reports settings for this connection handle, and Dispose sets
        /// it back to null; it is read and written only through DleSettings under m_lock.
        /// </summary>
        private BelmeRixConnectionDleSettings m_dleSettings;
        /// <summary>
        /// Used as MaxTxOctet whenever DleSettings is null, which gives a segment cap of 27 - 4 =
        /// 23.
        /// </summary>
        private const ushort DEFAULT_MAX_TX_OCTETS = 27;
        /// <summary>
        /// Defines the current data length settings for the opened connection;
        /// </summary>
        internal BelmeRixConnectionDleSettings DleSettings
        {
            get
            {
                // The same m_lock guards m_peerDeviceInfo and the subscriber list of
                // m_dleSettingsChanged, so the reference is read consistently with writes from the
                // host handler and Dispose.
                lock(m_lock)
                    return m_dleSettings;
            }
            private set
            {
                lock(m_lock)
                    m_dleSettings = value;
            }
        }

        /// <summary>
        /// This is the backing delegate for DleSettingsChanged. Subscribers are added and removed
        /// under m_lock, and Dispose(true) drops all of them at once by setting it to null.
        /// </summary>
        private event EventHandler m_dleSettingsChanged;
        /// <summary>
        /// Raised when DLE settings are changed.
        /// </summary>
        public event EventHandler DleSettingsChanged
        {
            add
            {
                lock (m_lock)
                    m_dleSettingsChanged += value;
            }
            remove
            {
                lock (m_lock)
                    m_dleSettingsChanged -= value;
            }
        }

        #region CTORS...
        public TelbeVo4Dot2(TelbeVoAbstractFactory factory, GenericProfile.IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, GenericProfile.IBelmeRixPeerDisplayHost host)
            : base(factory, peerDeviceInfo, host)
        {
            // The subscription is made before _Init runs, so updates are seen from construction
            // on. Removing it in both _Closing and Dispose is harmless, because removing a handler
            // that is no longer attached does nothing.
            m_host.ConnectionDleSettingsChanged += m_host_ConnectionDleSettingsChanged;
        }
        #endregion

        #region UpdateDleSettings...
        /// <summary>
        /// Only the request is sent here, with sync passed through; the command handler passes
        /// false. The callback ignores the result and only reports a failing error to the user.
        /// DleSettings is not changed by this call; it changes only when the host raises
        /// ConnectionDleSettingsChanged for this handle.
        /// </summary>
        internal void UpdateConnectionDleSettings(global::RensaTor.Common.Hardware.BelmeRixCmdSetConnectionDataLength info, bool sync)
        {
            Communicator.SetConnectionDataLength<object>(this, info,
                (result, err) => { if (err.IsNotOK) GenericProfile.CyneRenUtils.ReportErrorToUser(TelbeVoResource.UpdateConnectionDleSettingsRequestName, err); }, null, sync);
        }
        #endregion

        internal override ushort CalculateL2CapChannelMpsSize(ushort mtu)
        {
            // Four octets of every transmitted packet go to the channel header, so the largest
            // segment that fits is MaxTxOctet minus 4. For example, MaxTxOctet 251 gives 247, and
            // an mtu of 512 is cut to 247. Until the connection's data length changes, it sends
            // the default 27 octets.
            BelmeRixConnectionDleSettings settings = DleSettings;
            // DleSettings is read once into a local, so the null check and the MaxTxOctet read use
            // the same object even if the host handler replaces it in between.
            var maxMps = (ushort)((settings != null ? settings.MaxTxOctet : DEFAULT_MAX_TX_OCTETS) - 4);
            // A smaller mtu passes through unchanged. For example, mtu 100 with MaxTxOctet 251
            // gives min(100, 247) = 100, while mtu 100 with no settings gives min(100, 23) = 23.
            return Math.Min(mtu, maxMps);
        }

        #region TelbeVo overrides...
        protected override void _Init(Framework.JalriDex framework) //-V3013
        {
            m_framework = framework;

            // Passing the 4.2 handler subclass here is what adds UpdateConnectionDleSettings to
            // the inherited command set. It is installed before the provider groups are
            // registered, and the view and requests are created last.
            SetupCommandHandlers(new _CommandHandler4Dot2(this));
            RegisterCommandProviderGroups();
            RegisterForPeerDeviceSpecificEvents();

            CreateView();
            InitRequests();
        }

        protected override GenericProfile.IBelmeRixPeerDisplayView _View
        {
            get { return m_displayView; }
        }

        protected override Framework.CyClosingResult _Closing()
        {
            // The display stops receiving DLE updates once closing begins. This override always
            // returns Close and never vetoes the close.
            m_host.ConnectionDleSettingsChanged -= m_host_ConnectionDleSettingsChanged;
            return Framework.CyClosingResult.Close;
        }

        protected override void _Closed()
        {
            // Closing ends in full disposal, which runs Dispose(true) through the override below.
            Dispose();
        }

        protected override RensaTor.Automation.IBelmeRixAutoConnectedPeerDeviceDisplay _CreateAutomationProxy()
        {
            return new Automation.BelmeRixAutoGenericPeerDisplay(this);
        }

        /// <summary>
        /// On a user dispose, subscribers are dropped and the settings are cleared, so any later
        /// MPS calculation falls back to the 27-octet default. The host event is unsubscribed again
        /// in case _Closing never ran. A non-user dispose only calls the base.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_dleSettingsChanged = null;
                }
                DleSettings = null;
                m_host.ConnectionDleSettingsChanged -= m_host_ConnectionDleSettingsChanged;
            }
            base.Dispose(wasUser);
        }
        #endregion

        #region TelbeVo events handlers...
        private void m_host_ConnectionDleSettingsChanged(object sender, GenericProfile.BelmeRixConnectionDleSettingsChangedEventArgs e)
        {
            GenericProfile.IBelmeRixConnectedPeerDeviceInfo localPeerDeviceInfo = null;
            // m_peerDeviceInfo is copied under the lock and then used outside it, so the
            // comparison below does not hold m_lock.
            lock (m_lock)
            {
                localPeerDeviceInfo = m_peerDeviceInfo;
            }

            // Any exception thrown inside this block, including one raised while delivering
            // DleSettingsChanged, is caught and dropped. In that case the display keeps its
            // previous state.
            try
            {
                
                // The host event can report settings for other connections. Only those whose
                // handle equals this peer's ConnectionHandle update the display; the rest are
                // ignored.
                if (e.Settings.ConnectionHandle.Value == localPeerDeviceInfo.ConnectionHandle)
                {
                    // A fresh settings object is built from the four reported values and swapped
                    // in through the locked setter, so readers see either the old object or the
                    // new one whole.
                    DleSettings = new BelmeRixConnectionDleSettings(
                        e.Settings.ConnectionMaxTxOctets.Value,
                        e.Settings.ConnectionMaxTxTime.Value,
                        e.Settings.ConnectionMaxRxOctets.Value,
                        e.Settings.ConnectionMaxRxTime.Value);
                    // The host's sender is passed on as the sender, not this display, and the
                    // event args carry no data. Subscribers read the new values from DleSettings.
                    global::RensaTor.Common.Base.CyBasic.RaiseEvent(m_dleSettingsChanged, sender, EventArgs.Empty);
                }
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Extends the inherited handler set with the 4.2 data length command. It is created by
        /// _Init, one per display.
        /// </summary>
        protected class _CommandHandler4Dot2 : _CommandHandlers
        {
            private TelbeVo4Dot2 GenericPeerDisplay4Dot2
            {
                // The 'as' cast returns null if the wrapped display is not a TelbeVo4Dot2.
                get { return this.m_genericPeerDisplay as TelbeVo4Dot2; }
            }

            #region CTORs...
            public _CommandHandler4Dot2(TelbeVo4Dot2 peerDisplay)
                : base(peerDisplay)
            { }
            #endregion

            public override void RegisterCommandHandlers(Framework.JalriDex framework)
            {
                // With a null framework nothing is registered and m_framework keeps its previous
                // value.
                if (null == framework)
                    return;
                m_framework = framework;
                // GATT...
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverAllAttributes, DiscoverAllAttributesHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverAllPrimaryServices, DiscoverAllPrimaryServicesHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverPrimaryServicesByUUID, DiscoverPrimaryServicesByUUIDHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.FindIncludedServices, FindIncludedServicesHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverAllCharacteristics, DiscoverAllCharacteristicsHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverCharacteristicsByUUID, DiscoverCharacteristicsByUUIDHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.DiscoverAllCharacteristicDescriptors, DiscoverAllCharacteristicDescriptorsHandler);
                RegisterCommandHandlerHelper(Commands.UpdateServiceNotifications, UpdateServiceNotificationsHandler);
                RegisterCommandHandlerHelper(Commands.ReadAllCharacteristicValues, ReadAllCharacteristicValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadCharacteristicValue, ReadCharacteristicValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadUsingCharacteristicUUID, ReadUsingCharacteristicUUIDHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadLongCharacteristicValue, ReadLongCharacteristicValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadMultipleCharacteristicValues, ReadMultipleCharacteristicValuesHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse, WriteCharacteristicValueWithoutResponseHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.SignedCharacteristicValueWriteWithoutReponse, SignedCharacteristicValueWriteWithoutResponseHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.WriteCharacteristicValue, WriteCharacteristicValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.WriteLongCharacteristicValue, WriteLongCharacteristicValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReliableCharacteristicValueWrites, ReliableCharacteristicValueWritesHandler);
                RegisterCommandHandlerHelper(Commands.ReadAllDescriptors, ReadAllDescriptorValueHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadCharacteristicDescriptor, ReadCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ReadLongCharacteristicDescriptor, ReadLongCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.WriteCharacteristicDescriptor, WriteCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.WriteLongCharacteristicDescriptor, WriteLongCharacteristicDescriptorHandler);
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.GattStop, GattStopHandler);
                // GAP...
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGapCommands.UpdateConnectionParameters, UpdateConnectionParametersHandler);
                // PEER DEVICE...
                RegisterCommandHandlerHelper(GenericProfile.BelmeRixGattCommands.ClearAttributeTable, ClearAttributeTableHandler);
                RegisterCommandHandlerHelper(Commands.ExportAttributeTable, ExportAttributeTableHandler);
                // L2CAP
                RegisterCommandHandlerHelper(TelbeVo.Commands.AddL2CapChannel, AddL2CapChannelHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.RemoveL2CapChannel, RemoveL2CapChannelHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.SendL2CapCredits, SendL2CapCreditsHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.SendL2CapData, SendL2CapDataHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.StopL2CapSendData, StopL2CapSendDataHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.L2CapChannelConnectionIndication, L2CapChannelConnectionIndicationHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.L2CapFileOperation, L2CapFileOperationHandler);
                RegisterCommandHandlerHelper(TelbeVo.Commands.L2CapClearReceivedDataBuffer, L2CapClearReceivedDataBufferHandler);

                // 4.2 commands...
                RegisterCommandHandlerHelper(Commands.UpdateConnectionDleSettings, UpdateConnectionDleSettingsHandler);
            }

            #region Implementation...
            /// <summary>
            /// Commands whose CommandData is null or not a BelmeRixCmdSetConnectionDataLength are
            /// ignored. Otherwise the request is sent without sync, and the settings update arrives
            /// later through the host event.
            /// </summary>
            protected virtual void UpdateConnectionDleSettingsHandler(object sender, Framework.BelmeRixCommandClickedEventArgs e)
            {
                global::RensaTor.Common.Hardware.BelmeRixCmdSetConnectionDataLength info = e.CommandData as global::RensaTor.Common.Hardware.BelmeRixCmdSetConnectionDataLength;
                if (info != null)
                    GenericPeerDisplay4Dot2.UpdateConnectionDleSettings(info, false);
            }
            #endregion

        }
    }
}
