/*
 * Specializes the generic profile for a 4.1 target. A nested command handler binds each profile
 * command to a handler method. `_Init` runs startup in a fixed sequence: it installs that handler,
 * starts a session, subscribes to events, reads device settings, registers config providers,
 * restores GAP defaults and applies configuration. It adds toolbar buttons only when a framework
 * is supplied, and marks the profile initialized last. A derived RDK variant reports peer-address
 * resolution and security-key refresh as unsupported, and replaces the settings read and the
 * device-list refresh with its own steps.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.ProfileMgr;
using RensaTor.Automation;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile.Automation;

namespace RensaTor.Profiles.GenericProfile
{
    internal class CyneRen4Dot1 : CyneRen
    {
        /// <summary>
        /// Command handler for the 4.1 profile, built with the owning profile and framework and
        /// passed to the base constructor before any registration happens.
        /// </summary>
        protected class _CommandHandler4Dot1 : CyneRen._CommandHandler
        {
            public _CommandHandler4Dot1(CyneRen profile, JalriDex framework) : base(profile, framework)
            {}

            /// <summary>
            /// Binds every supported command to its handler in one pass, but only when a framework
            /// is present; with a null `m_framework` nothing is registered, so a profile run
            /// without a framework has no command bindings from here.
            /// </summary>
            public override void RegisterCommandHandlers()
            {
                if (m_framework != null)
                {
                    // Connection, scan and I/O-capability commands are registered as get/set
                    // pairs, each side with its own handler.
                    RegisterCommandHandlerHelper(CyneRenCommands.GetConnectionParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(GetConnectionParameters));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetConnectionParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(SetConnectionParameters));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetScanParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(GetScanParamters));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetScanParameters, new EventHandler<BelmeRixCommandClickedEventArgs>(SetScanParamters));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetDeviceIoCapabilities, new EventHandler<BelmeRixCommandClickedEventArgs>(GetDeviceIoCapabilities));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetDeviceIoCapabilities, new EventHandler<BelmeRixCommandClickedEventArgs>(SetDeviceIoCapabilities));
                    
                    RegisterCommandHandlerHelper(CyneRenCommands.GetLocalDeviceSecurity, new EventHandler<BelmeRixCommandClickedEventArgs>(GetLocalDeviceSecurity));
                    RegisterCommandHandlerHelper(CyneRenCommands.SetLocalDeviceSecurity, new EventHandler<BelmeRixCommandClickedEventArgs>(SetLocalDeviceSecurity));
                                        

                    // Scan and connection lifecycle commands; cancel and terminate are separate
                    // commands with separate handlers.
                    RegisterCommandHandlerHelper(CyneRenCommands.StartScan, new EventHandler<BelmeRixCommandClickedEventArgs>(StartScan));
                    RegisterCommandHandlerHelper(CyneRenCommands.StopScan, new EventHandler<BelmeRixCommandClickedEventArgs>(StopScan));
                    RegisterCommandHandlerHelper(CyneRenCommands.EstablishConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(EstablishConnection));
                    RegisterCommandHandlerHelper(CyneRenCommands.TerminateConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(TerminateConnection));
                    RegisterCommandHandlerHelper(CyneRenCommands.CancelConnection, new EventHandler<BelmeRixCommandClickedEventArgs>(CancelConnection));
                    
                    RegisterCommandHandlerHelper(CyneRenCommands.ConfigureMasterSettings, new EventHandler<BelmeRixCommandClickedEventArgs>(ConfigureMasterSettingsHandler));

                    // Whitelist commands map onto the master whitelist handlers: read, add one
                    // device, remove one device, or clear all.
                    RegisterCommandHandlerHelper(CyneRenCommands.GetWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(GetMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.AddDeviceToWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(AddToMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.RemoveDeviceFromWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(RemoveFromMasterWhitelistHandler));
                    RegisterCommandHandlerHelper(CyneRenCommands.ClearWhiteList, new EventHandler<BelmeRixCommandClickedEventArgs>(ClearMasterWhitelistHandler));

                    RegisterCommandHandlerHelper(CyneRenCommands.InitiatePairingRequest, new EventHandler<BelmeRixCommandClickedEventArgs>(InitiateParingRequestHandler));

                    RegisterCommandHandlerHelper(CyneRenCommands.SetLocalBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(SetLocalBdAddr));
                    RegisterCommandHandlerHelper(CyneRenCommands.GetLocalBdAddr, new EventHandler<BelmeRixCommandClickedEventArgs>(GetLocalBdAddr));

                    // PSM commands cover a management entry point plus register, unregister one
                    // and unregister all.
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
                }
            }
        }

        /// <summary>
        /// Only forwards its arguments; all device interaction is deferred to `_Init`.
        /// </summary>
        public CyneRen4Dot1(CyneRenAbstractFactory factory, IBelmeRixTransportTarget target) : base(factory, target)
        {}

        /// <summary>
        /// The handler is installed before the session starts, and device settings are read before
        /// config providers are registered, defaults restored and config applied. `m_framework` is
        /// assigned only inside the null check, so the three buttons are registered only when a
        /// framework exists.
        /// </summary>
        protected override void _Init(JalriDex framework)
        {
            SetupCommandHandler(new _CommandHandler4Dot1(this, framework));
            StartSession();
            RegisterForEventNotifications();
            GetCurrentSettingsFromDevice();
            RegisterConfigProviderGroup(m_factory.GetConfigProviderGroup(this, framework));
            RestoreMasterGapConfigDefaults();
            ApplyProfileConfigSettings(true);

            if (framework != null)
            {
                m_framework = framework;
                RegisterMasterConfigurationButton();
                RegisterManagePSMButton();
                RegisterTerminateConnectionButton();
            }

            // Runs after every other startup step, including button registration, so the profile
            // is not marked initialized while setup is still in progress.
            SetProfileAsInitialized();
        }

        /// <summary>
        /// Exposes the generic profile view field as this profile's view.
        /// </summary>
        protected override IBelmeRixProfileView _View
        {
            get { return m_genericProfileView;}
        }

        /// <summary>
        /// Closing the profile disposes it, so it should not be used after `_Closed` runs.
        /// </summary>
        protected override void _Closed()
        {
            Dispose();
        }

        /// <summary>
        /// Each call builds a new generic automation proxy around this profile instance.
        /// </summary>
        protected override IBelmeRixAutoProfile _CreateAutomationProxy()
        {
            return new BelmeRixAutoGenericProfile(this);
        }
    }

    // For the 4.1 RDK target, automatic update of resolvable private address is not supported
    // Hence overriding that feature to manually do it
    internal class CyneRen4Dot1Rdk : CyneRen4Dot1
    {
        /// <summary>
        /// Same construction as the 4.1 profile; only the overridden capabilities and settings
        /// steps differ.
        /// </summary>
        public CyneRen4Dot1Rdk(CyneRenAbstractFactory factory, IBelmeRixTransportTarget target) : base(factory, target) 
        {}

        /// <summary>
        /// Returning false tells the base profile that this target cannot resolve peer addresses.
        /// </summary>
        protected override bool IsResolvePeerAddressSupported
        {
            get { return false; }
        }
        
        /// <summary>
        /// Security key refresh is likewise reported as unsupported for this target.
        /// </summary>
        protected override bool IsSecurityKeyRefreshSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Replaces the base settings read with a fixed sequence for this target. It reads the
        /// stack version, then queries the local address twice, first with byte argument 1 and then
        /// with 0. It passes false as the second argument each time, and finishes by refreshing the
        /// device list through the RDK updater below.
        /// </summary>
        protected override void GetCurrentSettingsFromDevice()
        {
            GetBleStackVersion(false);
            GetLocalBdAddr(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte(1)), false);
            GetLocalBdAddr(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte(0)), false);
            RefreshDeviceList();
        }

        /// <summary>
        /// Builds a new RDK-specific updater over `m_masterDeviceList` on every call and runs it at
        /// once; no updater is kept between refreshes.
        /// </summary>
        internal override void RefreshDeviceList()
        {
            new BelmeRixDeviceListUpdater4Dot1Rdk(m_masterDeviceList).Run();
        }
    }
}
