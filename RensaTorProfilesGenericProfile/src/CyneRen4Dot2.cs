/*
 * Adds the 4.2 command set to the generic profile and routes each command to the device. The
 * nested handler maps every command ID, the earlier ones and the 4.2 ones, to a method. Each 4.2
 * method either forwards the command data through the profile to the master device list or master
 * GAP settings, or calls the communicator directly and only reports the error in its callback.
 * _Init builds that handler, starts the session, reads and applies settings, and adds UI buttons
 * only when a framework is given, before marking the profile initialized. The profile also
 * subscribes to data-length-changed notifications and raises them as connection DLE settings
 * events.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.ProfileMgr;
using RensaTor.Automation;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile.Automation;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Profile for the 4.2 stack: the 4.1 commands plus the resolving list, data length, privacy,
    /// secure connection and peer queries.
    /// </summary>
    internal class CyneRen4Dot2 : CyneRen
    {
        /// <summary>
        /// Command handler for the 4.2 profile. Handlers pass the inherited Sync flag on to every
        /// call, so one setting decides how all of them are issued.
        /// </summary>
        protected class _CommandHandler4Dot2 : CyneRen._CommandHandler
        {
            /// <summary>
            /// Casts the shared m_profile to the 4.2 type so the handlers can reach the 4.2
            /// methods. The cast throws if the handler is built for any other profile; _Init builds
            /// it with this profile.
            /// </summary>
            private CyneRen4Dot2 Profile4Dot2
            {
                get { return (CyneRen4Dot2)m_profile; }
            }

            public _CommandHandler4Dot2(CyneRen profile, JalriDex framework) : base(profile, framework)
            {}

            /// <summary>
            /// This override does not call the base registration. Every command, including the ones
            /// from the earlier set, is registered by the calls below, so a command left out here
            /// has no handler.
            /// </summary>
            public override void RegisterCommandHandlers()
            {
                // Without a framework nothing is registered, and the handler stays inert.
                if (m_framework != null)
                {
                    RegisterCommandHandlerHelper(CyneRenCommands.GetConnectionParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(GetConnectionParameters));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetConnectionParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(SetConnectionParameters));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetScanParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(GetScanParamters));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetScanParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(SetScanParamters));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetDeviceIoCapabilities, new EventHandler<BelmeRixCommandClickedEventArgs>(GetDeviceIoCapabilities));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetDeviceIoCapabilities, new EventHandler<BelmeRixCommandClickedEventArgs>(SetDeviceIoCapabilities));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetLocalDeviceSecurity, new EventHandler<BelmeRixCommandClickedEventArgs>(GetLocalDeviceSecurity));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetLocalDeviceSecurity, new EventHandler<BelmeRixCommandClickedEventArgs>(SetLocalDeviceSecurity));
                    RegisterCommandHandlerHelper(CyneRenCommands.StartScan, new EventHandler<BelmeRixCommandClickedEventArgs>(StartScan));
                    RegisterCommandHandlerHelper(CyneRenCommands.StopScan, new EventHandler<BelmeRixCommandClickedEventArgs>(StopScan));
                    RegisterCommandHandlerHelper(CyneRenCommands.EstablishConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(EstablishConnection));
                    RegisterCommandHandlerHelper(CyneRenCommands.TerminateConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(TerminateConnection));
                    RegisterCommandHandlerHelper(CyneRenCommands.CancelConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(CancelConnection));
                    RegisterCommandHandlerHelper(CyneRenCommands.ConfigureMasterSettings, new EventHandler<BelmeRixCommandClickedEventArgs>(ConfigureMasterSettingsHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(GetMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.AddDeviceToWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(AddToMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.RemoveDeviceFromWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(RemoveFromMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.ClearWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(ClearMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.InitiatePairingRequest, new EventHandler<BelmeRixCommandClickedEventArgs>(InitiateParingRequestHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetLocalBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(SetLocalBdAddr));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetLocalBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(GetLocalBdAddr));
                    RegisterCommandHandlerHelper(CyneRenCommands.ManagePSMs, new EventHandler<BelmeRixCommandClickedEventArgs>(ManagePSMs));
                    RegisterCommandHandlerHelper(CyneRenCommands.RegisterPSM, new EventHandler<BelmeRixCommandClickedEventArgs>(RegisterPSM));
                    RegisterCommandHandlerHelper(CyneRenCommands.UnregisterPSM, new EventHandler<BelmeRixCommandClickedEventArgs>(UnregisterPSM));
                    RegisterCommandHandlerHelper(CyneRenCommands.UnregisterAllPSMs, new EventHandler<BelmeRixCommandClickedEventArgs>(UnregisterAllPSMs));
                    RegisterCommandHandlerHelper(CyneRenCommands.GenerateBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(GenerateBdAddrHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetPeerDeviceSecurityKeys, new EventHandler<BelmeRixCommandClickedEventArgs>(GetPeerDeviceSecurityKeysHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.PerformBootload, new EventHandler<BelmeRixCommandClickedEventArgs>(PerformBootloadHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetHostChannelClassification, new EventHandler<BelmeRixCommandClickedEventArgs>(SetHostChannelClassificationHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetRssi, new EventHandler<BelmeRixCommandClickedEventArgs>(GetRssiHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetTxPower, new EventHandler<BelmeRixCommandClickedEventArgs>(GetTxPowerHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetTxPower, new EventHandler<BelmeRixCommandClickedEventArgs>(SetTxPowerHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GenerateSecurityKeys, new EventHandler<BelmeRixCommandClickedEventArgs>(GenerateSecurityKeysHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetOOBData, new EventHandler<BelmeRixCommandClickedEventArgs>(SetOOBDataHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.ExchangeGattMtu, new EventHandler<BelmeRixCommandClickedEventArgs>(ExchangeGattMtuHandler));

                    // The commands from here on are the ones this profile adds on top of the
                    // earlier set.
                    RegisterCommandHandlerHelper(CyneRenCommands.GetResolvingList, new EventHandler<BelmeRixCommandClickedEventArgs>(GetResolvingListHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.AddToResolvingList, new EventHandler<BelmeRixCommandClickedEventArgs>(AddToResolvingListHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.RemoveFromResolvingList, new EventHandler<BelmeRixCommandClickedEventArgs>(RemoveFromResolvingListHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.ClearResolvingList, new EventHandler<BelmeRixCommandClickedEventArgs>(ClearResolvingListHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetDefaultDataLength, new EventHandler<BelmeRixCommandClickedEventArgs>(SetDefaultDataLengthHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetDefaultDataLength, new EventHandler<BelmeRixCommandClickedEventArgs>(GetDefaultDataLengthHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.AddressResolutionControl, new EventHandler<BelmeRixCommandClickedEventArgs>(AddressResolutionControlHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetRpaTimeoutInterval, new EventHandler<BelmeRixCommandClickedEventArgs>(SetRpaTimeoutIntervalHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GenerateSecureConnectionECDHKeys, new EventHandler<BelmeRixCommandClickedEventArgs>(GenerateSecureConnectionECDHKeysHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GenerateSecureConnectionOOBData, new EventHandler<BelmeRixCommandClickedEventArgs>(GenerateSecureConnectionOOBDataHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetPeerDeviceBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(GetPeerDeviceBdAddrHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetPeerDeviceHandle, new EventHandler<BelmeRixCommandClickedEventArgs>(GetPeerDeviceHandleHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetPeerDeviceSecurity, new EventHandler<BelmeRixCommandClickedEventArgs>(GetPeerDeviceSecurityHandler));
                }
            }

            /// <summary>
            /// Ignores the command data and asks the master device list to refresh the resolving
            /// list from the device.
            /// </summary>
            private void GetResolvingListHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.MasterDeviceList.RefreshResolvingList(Sync);
            }

            private void AddToResolvingListHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The `as` cast yields null when the command data is missing or of another type.
                // The handler then does nothing and reports nothing. The other handlers that read
                // e.CommandData follow the same pattern.
                BelmeRixCmdAddDeviceToResolvingList info = e.CommandData as BelmeRixCmdAddDeviceToResolvingList;
                if (info != null)
                {
                    Profile4Dot2.AddDeviceToResolvingList(info, Sync);
                }
            }

            private void RemoveFromResolvingListHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdRemoveDeviceFromResolvingList info = e.CommandData as BelmeRixCmdRemoveDeviceFromResolvingList;
                if (info != null)
                {
                    Profile4Dot2.RemoveDeviceFromResolvingList(info, Sync);
                }
            }

            private void ClearResolvingListHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                Profile4Dot2.ClearResolvingList(Sync);
            }

            private void SetDefaultDataLengthHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetDefaultDataLength info = e.CommandData as BelmeRixCmdSetDefaultDataLength;
                if (info != null)
                {
                    Profile4Dot2.SetDefaultDataLength(info, Sync);
                }
            }

            private void GetDefaultDataLengthHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Reads through m_profile directly, so no cast to the 4.2 profile is needed for
                // this query.
                m_profile.MasterGapSettings.GetDefaultDataLengthSettings(Sync);
            }

            private void AddressResolutionControlHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdAddressResolutionControl info = e.CommandData as BelmeRixCmdAddressResolutionControl;
                if (info != null)
                {
                    Profile4Dot2.SetAddressResolutionControl(info, Sync);
                }
            }

            private void SetRpaTimeoutIntervalHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetResolvableAddressTimeout info = e.CommandData as BelmeRixCmdSetResolvableAddressTimeout;
                if (info != null)
                {
                    Profile4Dot2.SetRpaTimeoutInterval(info, Sync);
                }
            }

            private void GenerateSecureConnectionECDHKeysHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Builds a fresh key-generation command and ignores e.CommandData. The callback
                // discards the result and only hands the error to ReportIfError, so any key output
                // must come through other notifications.
                m_profile.Communicator.GenerateLocalP256Key<object>(m_profile, new BelmeRixCmdGenerateLocalP256PublicKey(),
                    delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                    {
                        ReportIfError(CyneRenResource.GenerateSecureConnectionECDHKeysRequestName, err);
                    }, null, Sync);
            }

            private void GenerateSecureConnectionOOBDataHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGenerateSecuredConnectionOobData info = e.CommandData as BelmeRixCmdGenerateSecuredConnectionOobData;
                if (info != null)
                {
                    Profile4Dot2.GenerateSecureConnectionOobData(info, Sync);
                }
            }

            private void GetPeerDeviceBdAddrHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetPeerBDAddr info = e.CommandData as BelmeRixCmdGetPeerBDAddr;
                if (info != null)
                {
                    // Only the error is used in the callback. The response value is not read here.
                    m_profile.Communicator.GetPeerBDAddress<object>(m_profile, info,
                        delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, object> result, CyErr err)
                        {
                            ReportIfError(CyneRenResource.GetPeerDeviceHandleRequestName, err);
                        }, null, Sync);
                }
            }

            private void GetPeerDeviceHandleHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetPeerDeviceHandle info = e.CommandData as BelmeRixCmdGetPeerDeviceHandle;
                if (info != null)
                {
                    // As with the other peer queries, the response is ignored and only err reaches
                    // ReportIfError, tagged with a request name from the resource set.
                    m_profile.Communicator.GetPeerDeviceHandle<object>(m_profile, info,
                        delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceHandleRsp, object> result, CyErr err)
                        {
                            ReportIfError(CyneRenResource.GetPeerDeviceHandleRequestName, err);
                        }, null, Sync);
                }
            }

            private void GetPeerDeviceSecurityHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetPeerDeviceSecurity info = e.CommandData as BelmeRixCmdGetPeerDeviceSecurity;
                if (info != null)
                {
                    // Same pattern: the peer security response is discarded, and the error is
                    // reported under the request name passed here.
                    m_profile.Communicator.GetPeerDeviceSecurity<object>(m_profile, info,
                        delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityRsp, object> result, CyErr err)
                        {
                            ReportIfError(CyneRenResource.GetDeviceSecurityLevelRequestName, err);
                        }, null, Sync);
                }
            }
        }

        public CyneRen4Dot2(CyneRenAbstractFactory factory, IBelmeRixTransportTarget target) : base(factory, target)
        {}

        /// <summary>
        /// Initialization order: the handler is installed first, then the session starts.
        /// Notifications, which include the data-length subscription from the override below, are
        /// registered before the device's current settings are read. After that come the config
        /// provider group, the restored master GAP defaults and the applied profile settings.
        /// </summary>
        protected override void _Init(JalriDex framework)
        {
            SetupCommandHandler(new _CommandHandler4Dot2(this, framework));
            StartSession();
            RegisterForEventNotifications();
            GetCurrentSettingsFromDevice();
            RegisterConfigProviderGroup(m_factory.GetConfigProviderGroup(this, framework));
            // Defaults are restored after the device settings are read, and then
            // ApplyProfileConfigSettings(true) applies the profile configuration on top of them.
            RestoreMasterGapConfigDefaults();
            ApplyProfileConfigSettings(true);

            // m_framework is stored and the buttons are registered only with a framework. Without
            // one the profile still initializes, but has no UI buttons or command registrations.
            if (framework != null)
            {
                m_framework = framework;
                RegisterMasterConfigurationButton();
                RegisterManagePSMButton();
                RegisterTerminateConnectionButton();
            }

            // Marked initialized only after every step above has run.
            SetProfileAsInitialized();
        }

        protected override IBelmeRixProfileView _View
        {
            get { return m_genericProfileView; }
        }

        /// <summary>
        /// Closing the profile disposes it, so it is not reusable after _Closed.
        /// </summary>
        protected override void _Closed()
        {
            Dispose();
        }

        protected override IBelmeRixAutoProfile _CreateAutomationProxy()
        {
            return new BelmeRixAutoGenericProfile(this);
        }

        /// <summary>
        /// Keeps all base subscriptions by calling the base first, then adds data length changes.
        /// The last argument is a fixed false here, unlike the command handlers, which pass Sync.
        /// </summary>
        protected override void RegisterForEventNotifications()
        {
            base.RegisterForEventNotifications();
            Communicator.RegisterForDataLengthChangedNotification<object>(this, new BelmeRixCmdRegisterForDataLengthChangedNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtDataLengthChangedNotification, object> result, CyErr err)
                {
                    // Only a successful notification with a valid value raises the event. Errors
                    // and invalid values are dropped without a report.
                    if (err.IsOK && result.IsValueValid)
                    {
                        // The raw notification value is wrapped in the event args as received.
                        OnConnectionDleSettingsChanged(new BelmeRixConnectionDleSettingsChangedEventArgs(result.Value));
                    }
                }, null, false);
        }

        /// <summary>
        /// Each refresh builds a new 4.2 updater over the master device list and runs it
        /// immediately, so no updater state carries over between refreshes.
        /// </summary>
        internal override void RefreshDeviceList()
        {
            new BelmeRixDeviceListUpdater4Dot2(m_masterDeviceList).Run();
        }

        /// <summary>
        /// The next three methods pass resolving-list changes straight to the master device list
        /// with the caller's sync flag.
        /// </summary>
        public void AddDeviceToResolvingList(BelmeRixCmdAddDeviceToResolvingList info, bool sync)
        {
            m_masterDeviceList.AddDeviceToResolvingList(info, sync);
        }

        public void RemoveDeviceFromResolvingList(BelmeRixCmdRemoveDeviceFromResolvingList info, bool sync)
        {
            m_masterDeviceList.RemoveDeviceFromResolvingList(info, sync);
        }

        public void ClearResolvingList(bool sync)
        {
            m_masterDeviceList.ClearResolvingList(sync);
        }

        /// <summary>
        /// The data-length, address-resolution, RPA and secure connection OOB methods below forward
        /// to the master GAP settings unchanged, with the caller's sync flag.
        /// </summary>
        public void SetDefaultDataLength(BelmeRixCmdSetDefaultDataLength info, bool sync)
        {
            MasterGapSettings.SetDefaultDleSettings(info, sync);
        }

        public void SetAddressResolutionControl(BelmeRixCmdAddressResolutionControl info, bool sync)
        {
            MasterGapSettings.SetAddressResolutionControl(info, sync);
        }

        public void SetRpaTimeoutInterval(BelmeRixCmdSetResolvableAddressTimeout info, bool sync)
        {
            MasterGapSettings.SetRpaInterval(info, sync);
        }

        public void GenerateSecureConnectionOobData(BelmeRixCmdGenerateSecuredConnectionOobData info, bool sync)
        {
            MasterGapSettings.GenerateSecureConnectionOOBData(info, sync);
        }
    }
}
