/*
 * Runs a BLE GAP central over one dongle session and hosts a display for each connected peer.
 * Commands from menus, toolbar buttons or automation reach _CommandHandler, which takes the
 * command data and calls the profile, its master GAP settings or its device list. Automation sets
 * a per-thread flag so that these calls pass sync true. Profile methods send requests through the
 * communicator with callbacks. The callbacks report errors, update the connected peers, pending
 * connection, registered PSMs and bootload state under one lock, and raise the profile's events.
 * Variants implement the abstract members and call the protected setup steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using RensaTor.GUI.Controls;
using RensaTor.ProfileMgr;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using RensaTor.Profiles.GenericProfile.GUI;
using RensaTor.Profiles.GenericProfile.Model;
using NorleNo.Common.Base;
using RensaTor.GUI;
using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// The generic profile: GAP central and host of the peer displays. It owns the dongle session
    /// of its target, the discovered devices, the connected peers, the master device list and the
    /// master GAP settings, and runs the commands of CyneRenCommands through its command handler.
    /// </summary>
    internal abstract class CyneRen : IBelmeRixProfile, IBelmeRixPeerDisplayHost, ISolviTraClient, IDisposable
    {
        #region Command handler

        /// <summary>
        /// Links the commands of CyneRenCommands to the profile. Each handler takes the command
        /// object from the event's CommandData and passes it to the profile.
        /// </summary>
        protected class _CommandHandler : IBelmeRixCommandTarget
        {
            /// <summary>
            /// The profile whose methods the handlers call, and the framework the commands are
            /// registered with. Both are set by the constructor.
            /// </summary>
            protected CyneRen m_profile;
            protected JalriDex m_framework;
            /// <summary>
            /// Holds every id registered through RegisterCommandHandlerHelper, with its handler.
            /// IsValid, TryExecute and UnregisterCommandHandlers all work only from this map.
            /// </summary>
            private readonly Dictionary<BelmeRixCommandID, EventHandler<BelmeRixCommandClickedEventArgs>> m_handlers =
                new Dictionary<BelmeRixCommandID, EventHandler<BelmeRixCommandClickedEventArgs>>();

            /// <summary>
            /// Registers nothing. SetupCommandHandler calls RegisterCommandHandlers afterwards.
            /// </summary>
            public _CommandHandler(CyneRen profile, JalriDex framework)
            {
                m_profile = profile;
                m_framework = framework;
            }

            /// <summary>
            /// Empty here, so a plain _CommandHandler handles no command. An override registers the
            /// variant's commands through RegisterCommandHandlerHelper.
            /// </summary>
            public virtual void RegisterCommandHandlers()
            {
            }

            protected void RegisterCommandHandlerHelper(BelmeRixCommandID commandId, EventHandler<BelmeRixCommandClickedEventArgs> handler)
            {
                // The indexer replaces an earlier entry for the same id instead of throwing as Add
                // would. The framework is still told about every call.
                m_handlers[commandId] = handler;
                m_framework.RegisterCommandHandler(commandId, this, handler);
            }

            internal void UnregisterCommandHandlers()
            {
                // With no framework nothing is unregistered there, but the map is still cleared.
                // After that, IsValid is false for every id.
                if (m_framework != null)
                {
                    foreach (BelmeRixCommandID commandId in m_handlers.Keys)
                    {
                        m_framework.UnregisterCommandHandler(commandId, this);
                    }
                }
                m_handlers.Clear();
            }

            internal bool TryExecute(BelmeRixCommandID commandId, object sender, BelmeRixCommandClickedEventArgs e)
            {
                EventHandler<BelmeRixCommandClickedEventArgs> handler;
                // Automation runs the handler straight from the map on the calling thread, without
                // going through the framework. An id that was never registered returns false and
                // runs nothing.
                if (!m_handlers.TryGetValue(commandId, out handler))
                {
                    return false;
                }
                handler(sender, e);
                return true;
            }

            /// <summary>
            /// Automation runs its commands synchronously; menus and buttons do not wait.
            /// </summary>
            protected bool Sync
            {
                // Reads the thread-static flag that ExecuteAutomationCommand sets around its call.
                // It is true only on that thread, and only during that call.
                get { return m_profile.IsAutomationCommand; }
            }

            #region IBelmeRixCommandTarget
            public void Execute(EventHandler<BelmeRixCommandClickedEventArgs> handler, object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The framework passes back the handler it was given at registration, and it is
                // run here unchanged.
                handler(sender, e);
            }

            public bool IsValid(BelmeRixCommandID commandId)
            {
                // A command counts as valid exactly while its id is in the map.
                return m_handlers.ContainsKey(commandId);
            }
            #endregion

            #region Connection and scan parameters
            /// <summary>
            /// Getters carry no command data; they ask the master GAP settings to refresh the
            /// value, waiting only when Sync is true.
            /// </summary>
            protected void GetConnectionParameters(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.MasterGapSettings.RefreshConnectionParameters(Sync);
            }

            protected void SetConnectionParameters(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Setters need command data of the exact type. With none, or with another type,
                // the as-cast gives null and the handler does nothing. The same holds for every
                // handler below that casts CommandData.
                BelmeRixCmdSetConnectionParameters info = e.CommandData as BelmeRixCmdSetConnectionParameters;
                if (info != null)
                {
                    m_profile.SetConnectionParameters(info, Sync);
                }
            }

            protected void GetScanParamters(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.MasterGapSettings.RefreshScanParameters(Sync);
            }

            protected void SetScanParamters(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetScanParameters info = e.CommandData as BelmeRixCmdSetScanParameters;
                if (info != null)
                {
                    m_profile.SetScanParameters(info, Sync);
                }
            }
            #endregion

            #region Device settings
            protected void GetDeviceIoCapabilities(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.MasterGapSettings.RefreshDeviceIoCapabilities(Sync);
            }

            protected void SetDeviceIoCapabilities(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetDeviceIoCapabilities info = e.CommandData as BelmeRixCmdSetDeviceIoCapabilities;
                if (info != null)
                {
                    m_profile.SetDeviceIoCapabilities(info, Sync);
                }
            }

            protected void GetLocalDeviceSecurity(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.MasterGapSettings.RefreshLocalDeviceSecurity(Sync);
            }

            protected void SetLocalDeviceSecurity(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetLocalDeviceSecurity info = e.CommandData as BelmeRixCmdSetLocalDeviceSecurity;
                if (info != null)
                {
                    m_profile.SetDeviceSecurity(info, Sync);
                }
            }

            protected void GetLocalBdAddr(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Unlike the other getters, this one needs command data, which selects the local
                // address to read. GetCurrentSettingsFromDevice sends it once with 1 and once with
                // 0.
                BelmeRixCmdGetLocalBDAddr info = e.CommandData as BelmeRixCmdGetLocalBDAddr;
                if (info != null)
                {
                    m_profile.GetLocalBdAddr(info, Sync);
                }
            }

            protected void SetLocalBdAddr(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetLocalBDAddr info = e.CommandData as BelmeRixCmdSetLocalBDAddr;
                if (info != null)
                {
                    m_profile.SetLocalBdAddr(info, Sync);
                }
            }

            protected void GenerateBdAddrHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGenerateBdAddr info = e.CommandData as BelmeRixCmdGenerateBdAddr;
                if (info != null)
                {
                    // Passes Sync here. The profile's public GenerateBdAddr always passes true
                    // instead.
                    m_profile.MasterGapSettings.GenerateBdAddr(info, Sync);
                }
            }

            protected void GenerateSecurityKeysHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGenerateKeys info = e.CommandData as BelmeRixCmdGenerateKeys;
                if (info != null)
                {
                    m_profile.GenerateSecurityKeys(info, Sync);
                }
            }

            protected void SetOOBDataHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetOOBData info = e.CommandData as BelmeRixCmdSetOOBData;
                if (info != null)
                {
                    m_profile.MasterGapSettings.SetOOBData(info, Sync);
                }
            }
            #endregion

            #region Scan and connection
            protected void StartScan(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Scan start and stop go to the discovered-device collection. Its status changes
                // come back to subscribers as the profile's ScanStatusChanged.
                m_profile.StartScan(Sync);
            }

            protected void StopScan(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.StopScan(Sync);
            }

            protected void EstablishConnection(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdEstablishConnection info = e.CommandData as BelmeRixCmdEstablishConnection;
                if (info != null)
                {
                    m_profile.EstablishConnection(info, Sync);
                }
            }

            protected void TerminateConnection(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdTerminateConnection info = e.CommandData as BelmeRixCmdTerminateConnection;
                if (info == null)
                {
                    // The toolbar button carries no command: it ends the connection of the peer
                    // whose tab is shown, or with the Master tab shown the first connection.
                    CyneRenView view = m_profile.View.Control as CyneRenView;
                    // The shown peer is used only when the view is a CyneRenView and reports a
                    // peer. Otherwise the first connected peer is used.
                    IBelmeRixConnectedPeerDevice peer = (view != null ? view.ShownPeerDevice : null) ?? m_profile.ActiveConnection;
                    // With no peer connected, info stays null and the button does nothing.
                    if (peer != null)
                        info = new BelmeRixCmdTerminateConnection(new BelmeRixWord(peer.PeerDeviceInfo.ConnectionHandle));
                }
                if (info != null)
                {
                    m_profile.TerminateConnection(info, Sync);
                }
            }

            protected void CancelConnection(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdCancelConnection info = e.CommandData as BelmeRixCmdCancelConnection;
                if (info != null)
                {
                    m_profile.CancelConnection(info, Sync);
                }
            }

            protected void ConfigureMasterSettingsHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The pages open on what the profile holds, so edits closed without OK are gone.
                m_profile.LoadProfileConfigSettings();
                // The dialog is disposed when the using block ends, whatever result it closed
                // with.
                using (BelmeRixGenericMasterConfigDlg dlg = new BelmeRixGenericMasterConfigDlg(m_profile))
                {
                    // The pages change as the user edits them; OK sends the changed ones to the dongle.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_profile.ApplyProfileConfigSettings(false);
                    }
                }
            }
            #endregion

            #region Whitelist
            protected void GetMasterWhitelistHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // The whitelist commands go to the master device list. Its changes come back as
                // MasterWhitelistChanged through the handler attached in the constructor.
                m_profile.MasterDeviceList.RefreshWhitelist(Sync);
            }

            protected void AddToMasterWhitelistHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdAddDeviceToWhiteList info = e.CommandData as BelmeRixCmdAddDeviceToWhiteList;
                if (info != null)
                {
                    m_profile.AddToMasterWhitelist(info, Sync);
                }
            }

            protected void RemoveFromMasterWhitelistHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdRemoveDeviceFromWhiteList info = e.CommandData as BelmeRixCmdRemoveDeviceFromWhiteList;
                if (info != null)
                {
                    m_profile.RemoveFromMasterWhitelist(info, Sync);
                }
            }

            protected void ClearMasterWhitelistHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                m_profile.ClearMasterWhitelist(Sync);
            }
            #endregion

            #region Pairing
            protected void InitiateParingRequestHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdInitiatePairingRequest info = e.CommandData as BelmeRixCmdInitiatePairingRequest;
                if (info != null)
                {
                    m_profile.InitiatePairingRequest(info, Sync);
                }
            }

            protected void GetPeerDeviceSecurityKeysHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetPeerDeviceSecurityKeys info = e.CommandData as BelmeRixCmdGetPeerDeviceSecurityKeys;
                if (info != null)
                {
                    m_profile.MasterDeviceList.GetPeerDeviceSecurityKeys(info, Sync);
                }
            }
            #endregion

            #region L2CAP PSMs
            /// <summary>
            /// Registers the PSM the command carries, or opens the dialog that lists, registers and
            /// unregisters PSMs.
            /// </summary>
            protected void ManagePSMs(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // A register command, as automation sends it, is handled without UI. Any other
                // call opens the modal PSM dialog, which blocks until it is closed.
                if (e.CommandData is BelmeRixCmdRegisterPsm)
                {
                    RegisterPSM(sender, e);
                    return;
                }
                using (BelmeRixManagePsmsDlg dlg = new BelmeRixManagePsmsDlg(m_profile))
                {
                    dlg.ShowDialog();
                }
            }

            protected void RegisterPSM(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdRegisterPsm info = e.CommandData as BelmeRixCmdRegisterPsm;
                if (info != null)
                {
                    m_profile.RegisterPSM(info, Sync);
                }
            }

            protected void UnregisterPSM(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdUnregisterPsm info = e.CommandData as BelmeRixCmdUnregisterPsm;
                if (info != null)
                {
                    m_profile.UnregisterPSM(info, Sync);
                }
            }

            protected void UnregisterAllPSMs(object sender, BelmeRixCommandClickedEventArgs e)
            {
                // Works on a snapshot, because each completed unregister removes its entry from
                // the profile's list. A PSM whose unregister fails stays in the list.
                foreach (BelmeRixRegisteredPsmInfo psm in new List<BelmeRixRegisteredPsmInfo>(m_profile.RegisteredPSMs))
                {
                    m_profile.UnregisterPSM(new BelmeRixCmdUnregisterPsm(new BelmeRixWord(psm.PSM)), Sync);
                }
            }
            #endregion

            #region Radio and others
            protected void PerformBootloadHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo info = e.CommandData as BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo;
                if (info != null)
                {
                    // PerformBootload starts nothing: it only aborts an update that is already
                    // running.
                    m_profile.PerformBootload(info);
                }
            }

            protected void SetHostChannelClassificationHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetHostChannelClassification info = e.CommandData as BelmeRixCmdSetHostChannelClassification;
                if (info != null)
                {
                    // Sent straight through the communicator rather than the settings. On success
                    // nothing is stored, and only an error is reported.
                    m_profile.Communicator.SetHostChannelClassification<object>(m_profile, info,
                        delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                        {
                            ReportIfError(CyneRenResource.SetHostChannelClassificationRequestName, err);
                        }, null, Sync);
                }
            }

            protected void GetRssiHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetRssi info = e.CommandData as BelmeRixCmdGetRssi;
                if (info != null)
                {
                    m_profile.GetRssi(info, Sync);
                }
            }

            protected void GetTxPowerHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdGetTxPower info = e.CommandData as BelmeRixCmdGetTxPower;
                if (info != null)
                {
                    m_profile.MasterGapSettings.GetTxPowerLevel(info, Sync);
                }
            }

            protected void SetTxPowerHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdSetTxPower info = e.CommandData as BelmeRixCmdSetTxPower;
                if (info != null)
                {
                    m_profile.SetTxPower(info, Sync);
                }
            }

            protected void ExchangeGattMtuHandler(object sender, BelmeRixCommandClickedEventArgs e)
            {
                BelmeRixCmdExchangeGattMtuSize info = e.CommandData as BelmeRixCmdExchangeGattMtuSize;
                if (info != null)
                {
                    // Uses the parameters of the command, unlike the automatic exchange that
                    // CompleteConnection sends for a new connection.
                    m_profile.MasterGapSettings.ExchangeGattMtuSize(m_profile, info, Sync);
                }
            }
            #endregion
        }

        #endregion

        #region Fields

        protected CyneRenAbstractFactory m_factory;
        protected JalriDex m_framework;
        protected IBelmeRixProfileView m_genericProfileView;
        protected BelmeRixMasterDeviceList m_masterDeviceList;

        /// <summary>
        /// Guards the connected peers, the pending connection, the registered PSMs, bootloader
        /// creation, the bootload flag and the BdAddrGenerated subscriptions. Events are raised
        /// outside it.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Supplies the dongle channel that StartSession hands to the communicator.
        /// </summary>
        private readonly IBelmeRixTransportTarget m_target;
        private ISolviTra m_communicator;
        private _CommandHandler m_commandHandler;
        private BelmeRixMasterGapSettings m_masterGapSettings;
        private BelmeRixDiscoveredDeviceCollection m_discoveredDevices;
        /// <summary>
        /// Peers in the order their connections completed; index 0 is ActiveConnection. For
        /// example, with A connected before B, ActiveConnection is A, and after A disconnects it
        /// becomes B.
        /// </summary>
        private readonly List<BelmeRixConnectedPeerDevice> m_connectedDevices = new List<BelmeRixConnectedPeerDevice>();
        private readonly List<BelmeRixConfigProviderGroup> m_configProviderGroups = new List<BelmeRixConfigProviderGroup>();
        private readonly List<BelmeRixRegisteredPsmInfo> m_registeredPsms = new List<BelmeRixRegisteredPsmInfo>();
        private readonly List<BelmeRixToolStripButton> m_toolbarButtons = new List<BelmeRixToolStripButton>();
        /// <summary>
        /// Non-null from EstablishConnection until the completion callback, a completed cancel or
        /// ChannelClosingCb clears it. A second EstablishConnection overwrites it, so only one
        /// attempt is tracked at a time.
        /// </summary>
        private IBelmeRixDiscoveredDevice m_connectionInProgressDevice;
        /// <summary>
        /// Set on the UI thread when the loader opens, and reset to null when it closes.
        /// </summary>
        private BelmeRixEstablishConnectionLoaderDlg m_connectionLoaderDlg;
        private BelmeRixPeerDeviceBootloader m_peerDeviceBootloader;
        private bool m_isInitialized;
        private bool m_isBootloadInProgress;
        /// <summary>
        /// Milliseconds that Bootload waits for the completed status after Program returns: 10
        /// seconds.
        /// </summary>
        private const int BOOTLOAD_RESULT_TIMEOUT = 10000;
        /// <summary>
        /// Reset at the start of each Bootload and set by the status handler when a run completes.
        /// m_bootloadResult is written before it is set.
        /// </summary>
        private readonly System.Threading.ManualResetEvent m_bootloadCompleted = new System.Threading.ManualResetEvent(false);
        private CyErr m_bootloadResult;
        private bool m_disposed;
        /// <summary>
        /// Each thread has its own copy, which is false by default. Only the thread inside
        /// ExecuteAutomationCommand sees true; callbacks running on other threads see false.
        /// </summary>
        [ThreadStatic]
        private static bool s_automationCommandInProgress;

        /// <summary>
        /// Automation callbacks. Each Register method replaces the stored one, and while a callback
        /// is null the matching dialog or user prompt is used instead.
        /// </summary>
        private BelmeRixAutoPairingKeyDisplayCallback m_autoBondingKeyDisplayCb;
        private BelmeRixAutoPairingKeyRequestCallback m_autoBondingKeyRequestCb;
        private BelmeRixAutoPairingCompleteCallback m_autoBondingCompleteCb;
        private BelmeRixAutoPairingRequestReceived m_autoPairingRequestReceivedCb;

        #endregion

        #region Constructor

        protected CyneRen(CyneRenAbstractFactory factory, IBelmeRixTransportTarget target)
        {
            m_factory = factory;
            m_target = target;
            // Obtained before the device list and the discovered-device collection, because both
            // receive it.
            m_communicator = factory.GetCommunicator();

            m_masterGapSettings = new BelmeRixMasterGapSettings(this);
            m_masterGapSettings.BdAddrGenerated += m_masterGapSettings_BdAddrGenerated;
            m_masterDeviceList = new BelmeRixMasterDeviceList(this, m_communicator);
            // Each collection's events are raised again with the profile as sender. The profile's
            // event is read when the lambda runs, so subscribers added later also receive them.
            m_masterDeviceList.CollectionChanged += (sender, e) => CyBasic.RaiseEvent(MasterWhitelistChanged, this, e);
            m_discoveredDevices = new BelmeRixDiscoveredDeviceCollection(this, m_communicator);
            m_discoveredDevices.CollectionChanged += (sender, e) => CyBasic.RaiseEvent(DiscoveredDevicesCollectionChanged, this, e);
            m_discoveredDevices.DeviceScanStatusChanged += (sender, e) => CyBasic.RaiseEvent(ScanStatusChanged, this, e);

            // Created last, once the settings, lists and collections above exist.
            m_genericProfileView = factory.CreateView(this);
        }

        #endregion

        #region Abstract / virtual parts of the variants

        /// <summary>
        /// Init, View, Closed and CreateAutomationProxy of the profile interface only forward to
        /// these abstract members. The protected setup steps below are there for variants to call.
        /// </summary>
        protected abstract void _Init(JalriDex framework);

        protected abstract IBelmeRixProfileView _View { get; }

        protected abstract void _Closed();

        protected abstract IBelmeRixAutoProfile _CreateAutomationProxy();

        /// <summary>
        /// Whether the dongle resolves the address of a peer that advertises with a resolvable
        /// private address.
        /// </summary>
        protected virtual bool IsResolvePeerAddressSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the dongle reports its own security keys.
        /// </summary>
        protected virtual bool IsSecurityKeyRefreshSupported
        {
            // When false, GetCurrentSettingsFromDevice skips the security key refresh.
            get { return true; }
        }

        /// <summary>
        /// Reads what the dongle holds at start: stack version, both local addresses, keys and the
        /// device lists.
        /// </summary>
        protected virtual void GetCurrentSettingsFromDevice()
        {
            // Every request here passes sync false, so they are sent in this order without
            // waiting, and their results arrive later through their callbacks.
            GetBleStackVersion(false);
            GetLocalBdAddr(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte(1)), false);
            GetLocalBdAddr(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte(0)), false);
            if (IsSecurityKeyRefreshSupported)
            {
                m_masterGapSettings.RefreshSecurityKeys(false);
            }
            // The device list is refreshed last, after the addresses and keys are requested.
            RefreshDeviceList();
        }

        internal virtual void RefreshDeviceList()
        {
            // A new updater is made for each refresh and run against the master device list.
            new BelmeRixDeviceListUpdater(m_masterDeviceList).Run();
        }

        #endregion

        #region IBelmeRixProfile

        public void Init(JalriDex framework)
        {
            _Init(framework);
        }

        public IBelmeRixProfileView View
        {
            get { return _View; }
        }

        public CyClosingResult Closing()
        {
            // Closing is never refused.
            return CyClosingResult.CyCanClose;
        }

        public void Closed()
        {
            _Closed();
        }

        public IBelmeRixAutoProfile CreateAutomationProxy()
        {
            return _CreateAutomationProxy();
        }

        #endregion

        #region Setup steps used by the variants

        protected void SetupCommandHandler(_CommandHandler handler)
        {
            // Stored before registering. ExecuteAutomationCommand needs this call to have run, and
            // Dispose unregisters through the stored handler.
            m_commandHandler = handler;
            m_commandHandler.RegisterCommandHandlers();
        }

        protected void StartSession()
        {
            // The channel goes through an as-cast, so a target channel that is not a dongle
            // channel reaches the communicator as null.
            m_communicator.StartSession(this, m_target.Channel as IBelmeRixDongleChannel);
        }

        protected virtual void RegisterForEventNotifications()
        {
            // The discovered-device collection is initialized before any notification registration
            // is sent.
            m_discoveredDevices.Initialize();

            m_communicator.RegisterForMiscEventNotification<object>(this, new BelmeRixCmdRegisterForMiscEventNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtMiscNotification, object> result, CyErr err)
                {
                    // Registrations take no sync flag. Only a callback with OK status and a value
                    // raises MiscNotificationReceived; every other call is dropped.
                    if (err.IsOK && result.IsValueValid)
                    {
                        CyBasic.RaiseEvent(MiscNotificationReceived, this, new BelmeRixMiscNotificationEventArgs(result.Value));
                    }
                }, null);

            m_communicator.RegisterForCurrentConnectionParametersNotification<object>(this, new BelmeRixCmdRegisterForCurrentConnectionParametersNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, object> result, CyErr err)
                {
                    if (err.IsOK && result.IsValueValid)
                    {
                        // Forwards the interval, latency and supervision timeout as their raw
                        // values.
                        CyBasic.RaiseEvent(ConnectionParamsUpdated, this, new BelmeRixConnectionParamsUpdatedEventArgs(
                            result.Value.ConnectionInterval.Value, result.Value.ConnectionLatency.Value, result.Value.SupervisionTimeout.Value));
                    }
                }, null);

            m_communicator.RegisterForUpdateConnectionParametersNotification<object>(this, new BelmeRixCmdRegisterForUpdateConnectionParametersNotification(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, object> result, CyErr err)
                {
                    // A peer's request to change connection parameters is answered here only when
                    // the automatic response setting is on. Otherwise this callback leaves it
                    // unanswered.
                    if (err.IsOK && result.IsValueValid && m_masterGapSettings.AutoL2CapConnectionParameterUpdateResponse)
                    {
                        // The reply carries the request's connection handle and the configured
                        // response value cast to a 16-bit word. It is sent without waiting, and
                        // only an error is reported.
                        m_communicator.UpdateConnectionParametersResponse<object>(this,
                            new BelmeRixCmdUpdateConnectionParametersRsp(result.Value.ConnectionHandle,
                                new BelmeRixWord((ushort)m_masterGapSettings.L2CapConnectionParameterUpdateResponse)),
                            delegate(BelmeRixCommandIoResult<object, object> rspResult, CyErr rspErr)
                            {
                                ReportIfError(CyneRenResource.UpdateConnectionParameterRequestName, rspErr);
                            }, null, false);
                    }
                }, null);
        }

        protected void RegisterConfigProviderGroup(BelmeRixConfigProviderGroup group)
        {
            // A null group is ignored, so ConfigProviderGroupsCount counts only groups that were
            // actually added.
            if (group != null)
            {
                m_configProviderGroups.Add(group);
            }
        }

        protected void SetProfileAsInitialized()
        {
            m_isInitialized = true;
        }

        protected void RegisterMasterConfigurationButton()
        {
            RegisterToolbarButton(CyneRenCommands.ConfigureMasterSettings, TorvoNoUtils.Images.Configure);
        }

        protected void RegisterManagePSMButton()
        {
            RegisterToolbarButton(CyneRenCommands.ManagePSMs, TorvoNoUtils.Images.Manage);
        }

        protected void RegisterTerminateConnectionButton()
        {
            RegisterToolbarButton(CyneRenCommands.TerminateConnection, TorvoNoUtils.Images.Disconnect);
        }

        private void RegisterToolbarButton(BelmeRixCommandID commandId, System.Drawing.Image image)
        {
            BelmeRixToolStripButton button = new BelmeRixToolStripButton(commandId.Category, commandId.Name, commandId.Name, image);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // m_framework must already be set, since the button is merged into the framework
            // toolbar at once. The list keeps the button so Dispose can remove it.
            m_framework.RequestToMergeToolbarButton(button);
            m_toolbarButtons.Add(button);
        }

        protected void GetBleStackVersion(bool sync)
        {
            m_communicator.GetBleStackVersion<object>(this, new BelmeRixCmdGetBleStackVersion(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetBleStackVersionRsp, object> result, CyErr err)
                {
                    // Only an error is acted on; the version in the response is not kept here.
                    ReportIfError(CyneRenResource.InitBleStackRequestName, err);
                }, null, sync);
        }

        internal void GetLocalBdAddr(BelmeRixCmdGetLocalBDAddr info, bool sync)
        {
            m_masterGapSettings.RefreshLocalBdAddr(info, sync);
        }

        #endregion

        #region Settings

        public ISolviTra Communicator
        {
            get { return m_communicator; }
        }

        public BelmeRixMasterGapSettings MasterGapSettings
        {
            get { return m_masterGapSettings; }
        }

        internal IEnumerable<BelmeRixConfigProviderGroup> ConfigProviderGroups
        {
            get { return m_configProviderGroups; }
        }

        internal int ConfigProviderGroupsCount
        {
            get { return m_configProviderGroups.Count; }
        }

        public void RestoreMasterGapConfigDefaults()
        {
            foreach (BelmeRixConfigProviderGroup group in m_configProviderGroups)
            {
                group.RestoreDefaults();
            }
        }

        public void RestoreProfileConfigDefaults(string insensitiveConfigPageName)
        {
            foreach (BelmeRixConfigProviderGroup group in m_configProviderGroups)
            {
                group.RestoreDefaults(insensitiveConfigPageName);
            }
        }

        public void LoadProfileConfigSettings()
        {
            // Called before the master configuration dialog opens, so its pages start from what
            // the groups load.
            foreach (BelmeRixConfigProviderGroup group in m_configProviderGroups)
            {
                group.LoadConfigSettings();
            }
        }

        public void ApplyProfileConfigSettings(bool forceApply)
        {
            foreach (BelmeRixConfigProviderGroup group in m_configProviderGroups)
            {
                // forceApply is passed to every group unchanged. The configuration dialog path
                // passes false.
                group.ApplyConfigSettings(forceApply);
            }
        }

        public void SetConnectionParameters(BelmeRixCmdSetConnectionParameters info, bool sync)
        {
            m_masterGapSettings.SetConnectionParameters(info, sync);
        }

        public void SetScanParameters(BelmeRixCmdSetScanParameters info, bool sync)
        {
            m_masterGapSettings.SetScanParameters(info, sync);
        }

        public void SetDeviceIoCapabilities(BelmeRixCmdSetDeviceIoCapabilities info, bool sync)
        {
            m_masterGapSettings.SetDeviceIoCapabilities(info, sync);
        }

        public void SetDeviceSecurity(BelmeRixCmdSetLocalDeviceSecurity info, bool sync)
        {
            m_masterGapSettings.SetLocalDeviceSecurity(info, sync);
        }

        public void SetLocalBdAddr(BelmeRixCmdSetLocalBDAddr info, bool sync)
        {
            m_masterGapSettings.SetLocalBdAddr(info, sync);
        }

        public void SetTxPower(BelmeRixCmdSetTxPower info, bool sync)
        {
            m_masterGapSettings.SetTxPowerLevel(info, sync);
        }

        public void GenerateBdAddr(BelmeRixCmdGenerateBdAddr info)
        {
            // Always sync true, whatever the caller. The command handler path passes Sync instead.
            m_masterGapSettings.GenerateBdAddr(info, true);
        }

        public void GenerateSecurityKeys(BelmeRixCmdGenerateKeys info, bool sync)
        {
            m_masterGapSettings.GenerateAuthenticationKeys(info, sync);
        }

        public event EventHandler<BelmeRixGeneratedBdAddrEventArgs> BdAddrGenerated
        {
            // Explicit accessors make subscribing and unsubscribing take m_lock. The backing event
            // below is raised by the settings handler.
            add { lock (m_lock) { m_bdAddrGenerated += value; } }
            remove { lock (m_lock) { m_bdAddrGenerated -= value; } }
        }
        private event EventHandler<BelmeRixGeneratedBdAddrEventArgs> m_bdAddrGenerated;

        private void m_masterGapSettings_BdAddrGenerated(object sender, BelmeRixBdAddrGeneratedEventArg e)
        {
            // Raises the settings' event again for the profile's subscribers, converting the
            // argument type and using the profile as sender.
            CyBasic.RaiseEvent(m_bdAddrGenerated, this, new BelmeRixGeneratedBdAddrEventArgs(e.GeneratedBdAddr));
        }

        #endregion

        #region Scan

        public bool IsScanInProgress
        {
            get { return m_discoveredDevices.IsScanInProgress; }
        }

        public event EventHandler ScanStatusChanged;

        public event EventHandler<NotifyCollectionChangedEventArgs> DiscoveredDevicesCollectionChanged;

        public IEnumerable<IBelmeRixDiscoveredDevice> DiscoveredDevices
        {
            get { return m_discoveredDevices.DiscoveredDevices; }
        }

        public int DiscoveredDevicesCount
        {
            get { return m_discoveredDevices.Count; }
        }

        public void StartScan(bool sync)
        {
            m_discoveredDevices.StartScan(sync);
        }

        public void StopScan(bool sync)
        {
            m_discoveredDevices.StopScan(sync);
        }

        #endregion

        #region Connections

        public event EventHandler ConnectionInitiated;
        public event EventHandler<BelmeRixConnectionEstablishedEventArgs> ConnectionEstablished;
        public event EventHandler<BelmeRixConnectionTerminatedEventArgs> ConnectionTerminated;
        public event EventHandler<BelmeRixConnectionCancelledEventArgs> ConnectionCancelled;
        public event EventHandler<BelmeRixConnectionRequestRejectedEventArgs> ConnectionRequestRejected;

        public IEnumerable<BelmeRixConnectedPeerDevice> ConnectedDevices
        {
            get
            {
                lock (m_lock)
                {
                    // Returns a copy made under the lock, so callers can enumerate it while
                    // callbacks add or remove peers. Dispose relies on this when it disposes each
                    // peer.
                    return new List<BelmeRixConnectedPeerDevice>(m_connectedDevices);
                }
            }
        }

        public int ActiveConnectionCount
        {
            get { lock (m_lock) { return m_connectedDevices.Count; } }
        }

        /// <summary>
        /// Of the connected peers, the one that connected first, or null when none is connected.
        /// </summary>
        public BelmeRixConnectedPeerDevice ActiveConnection
        {
            get { lock (m_lock) { return m_connectedDevices.Count > 0 ? m_connectedDevices[0] : null; } }
        }

        public bool IsConnectionInProgress
        {
            // True from EstablishConnection until the attempt completes, fails, is cancelled or
            // the channel closes.
            get { lock (m_lock) { return m_connectionInProgressDevice != null; } }
        }

        public bool IsConnectionFilterPolicyUseWhitelist
        {
            // Read at each call, so a change of the setting between starting and completing a
            // connection changes how ConnectionCompleteCallback treats that connection.
            get { return m_masterGapSettings.ConnectionInitiatorFilterPolicy == BelmeRixAutoConnectionInitiatorFilterPolicy.USE_WHITE_LIST; }
        }

        public bool IsDeviceConnectionInProgress(IBelmeRixDiscoveredDevice device)
        {
            lock (m_lock)
            {
                // Compares by address, so a different device object for the same address still
                // matches. A null device never matches.
                return device != null && m_connectionInProgressDevice != null &&
                    m_connectionInProgressDevice.DeviceBdAddr.Equals(device.DeviceBdAddr);
            }
        }

        public bool IsDeviceConnected(IBelmeRixDiscoveredDevice device)
        {
            return GetConnectedPeerDevice(device) != null;
        }

        public BelmeRixConnectedPeerDevice GetConnectedPeerDevice(IBelmeRixDiscoveredDevice device)
        {
            if (device == null)
            {
                // A null device has no connected peer.
                return null;
            }
            lock (m_lock)
            {
                foreach (BelmeRixConnectedPeerDevice peer in m_connectedDevices)
                {
                    // The first peer in connection order with the same address is returned.
                    if (peer.PeerDeviceInfo.DeviceBdAddr.Equals(device.DeviceBdAddr))
                    {
                        return peer;
                    }
                }
            }
            return null;
        }

        private BelmeRixConnectedPeerDevice GetConnectedPeerDevice(ushort connectionHandle)
        {
            // Also called from OnPeerDeviceDisconnected while m_lock is already held. C# locks are
            // re-entrant on the same thread, so this does not block.
            lock (m_lock)
            {
                foreach (BelmeRixConnectedPeerDevice peer in m_connectedDevices)
                {
                    if (peer.PeerDeviceInfo.ConnectionHandle == connectionHandle)
                    {
                        return peer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Connects to the device of the command's address (or, with the whitelist filter policy,
        /// to any whitelisted device). A UI call shows the progress dialog until the outcome.
        /// </summary>
        public void EstablishConnection(BelmeRixCmdEstablishConnection info, bool sync)
        {
            IBelmeRixDiscoveredDevice device;
            if (!m_discoveredDevices.TryGetDiscoveredDevice(info.PeerBDAddr, out device))
            {
                // A device the scan never saw is replaced by one of two things. With the whitelist
                // filter policy it becomes the whitelist stub, because the dongle then picks the
                // peer. Otherwise it becomes a new device for the command's address.
                device = IsConnectionFilterPolicyUseWhitelist ? BelmeRixDiscoveredDevice.WHITELIST_DEVICE_STUB : new BelmeRixDiscoveredDevice(info.PeerBDAddr);
            }
            lock (m_lock)
            {
                // Set before the request is sent, so IsConnectionInProgress and the loader see it
                // before any completion can clear it.
                m_connectionInProgressDevice = device;
            }
            CyBasic.RaiseEvent(ConnectionInitiated, this, EventArgs.Empty);

            // Only a call that neither waits nor runs inside an automation command shows the
            // loader dialog.
            if (!sync && !s_automationCommandInProgress)
            {
                ShowConnectionLoader(device);
            }

            // The device is passed as the request's user state, but the callback works from
            // m_connectionInProgressDevice.
            m_communicator.EstablishConnection<IBelmeRixDiscoveredDevice>(this, info,
                delegate(BelmeRixCommandIoResult<BelmeRixConnectionCompleteRsp, IBelmeRixDiscoveredDevice> result, CyErr err)
                {
                    ConnectionCompleteCallback(result, err);
                }, device, sync);
        }

        private void ShowConnectionLoader(IBelmeRixDiscoveredDevice device)
        {
            MelreLinUtils.SafeUpdateUIAsync(new Action(() =>
            {
                // The action is queued to the UI thread. If the attempt ended in the meantime, no
                // dialog is shown.
                if (!IsConnectionInProgress)
                {
                    return;
                }
                m_connectionLoaderDlg = new BelmeRixEstablishConnectionLoaderDlg(this, device);
                m_connectionLoaderDlg.FormClosed += (s, e) => { m_connectionLoaderDlg = null; };
                m_connectionLoaderDlg.Show();
            }));
        }

        private void ConnectionCompleteCallback(BelmeRixCommandIoResult<BelmeRixConnectionCompleteRsp, IBelmeRixDiscoveredDevice> result, CyErr err)
        {
            if (err.IsOK && !result.IsValueValid)
            {
                // The dongle took the request; the connection is not made yet.
                return;
            }

            IBelmeRixDiscoveredDevice device;
            lock (m_lock)
            {
                // Taken and cleared in one locked step, so only one outcome handles the attempt
                // and IsConnectionInProgress turns false.
                device = m_connectionInProgressDevice;
                m_connectionInProgressDevice = null;
            }

            // An error arriving after a completed cancel or ChannelClosingCb finds device null, so
            // it is neither reported nor raised as a rejection.
            if (err.IsNotOK)
            {
                // A cancelled request has already been reported by CancelConnection.
                if (device != null)
                {
                    ReportIfError(CyneRenResource.EstablishConnectionRequestName, err);
                    CyBasic.RaiseEvent(ConnectionRequestRejected, this, new BelmeRixConnectionRequestRejectedEventArgs(device));
                }
                return;
            }

            // Reached only on success with a value. The handle comes from whichever response
            // packet the dongle sent.
            ushort connectionHandle = GetConnectionHandle(result.Value);
            // A null device also takes this branch, so the dongle is asked for the peer's address
            // instead of completing with no device.
            if (device == null || BelmeRixDiscoveredDevice.IsWhitelistStubDevice(device) || IsConnectionFilterPolicyUseWhitelist)
            {
                // The dongle picked the peer (from the whitelist): it is asked which one.
                GetConnectedDeviceInfo(connectionHandle, device);
            }
            else
            {
                CompleteConnection(connectionHandle, device);
            }
        }

        /// <summary>
        /// Adds the connected peer with its peer display (made on the UI thread) and tells the
        /// listeners.
        /// </summary>
        private void CompleteConnection(ushort connectionHandle, IBelmeRixDiscoveredDevice device)
        {
            BelmeRixConnectedPeerDeviceInfo peerDeviceInfo = new BelmeRixConnectedPeerDeviceInfo(device, connectionHandle);
            IBelmeRixPeerDisplay display = null;
            // display is read right after this call, so the action must have run on the UI thread
            // before the call returns. display stays null when no peer display is supported.
            MelreLinUtils.SafeUpdateUI(new Action(() =>
            {
                display = CreatePeerDisplay(peerDeviceInfo);
                if (display != null)
                {
                    display.Init(m_framework);
                }
            }));
            // A peer without a display is still added and counted as connected.
            BelmeRixConnectedPeerDevice peerDevice = new BelmeRixConnectedPeerDevice(peerDeviceInfo, display);
            lock (m_lock)
            {
                m_connectedDevices.Add(peerDevice);
            }

            // Disconnect and pairing-request notifications are registered per connection handle,
            // after the peer is in the list, so their callbacks can find it.
            RegisterForPeerDeviceEvents(connectionHandle);
            if (m_masterGapSettings.EnableGattMtuExchange)
            {
                // The automatic MTU exchange is sent without waiting.
                m_masterGapSettings.ExchangeGattMtuSize(this, connectionHandle, false);
            }

            // Raised last, when the peer is already in ConnectedDevices.
            CyBasic.RaiseEvent(ConnectionEstablished, this, new BelmeRixConnectionEstablishedEventArgs(peerDevice));
        }

        private static ushort GetConnectionHandle(BelmeRixConnectionCompleteRsp rsp)
        {
            // The response packet is either the establish response or the enhanced
            // connection-complete event. The second is used when the first cast gives null.
            BelmeRixEvtEstablishConnectionRsp establishRsp = rsp.ResponsePacket as BelmeRixEvtEstablishConnectionRsp;
            if (establishRsp != null)
            {
                return establishRsp.ConnectionHandle.Value;
            }
            BelmeRixEvtEnhancedConnectionComplete enhancedRsp = rsp.ResponsePacket as BelmeRixEvtEnhancedConnectionComplete;
            return enhancedRsp.ConnectionHandle.Value;
        }

        /// <summary>
        /// A connection made through the whitelist names no device: the dongle is asked for the
        /// peer address and the discovered device of that address is used.
        /// </summary>
        private void GetConnectedDeviceInfo(ushort connectionHandle, IBelmeRixDiscoveredDevice fallback)
        {
            // Sent without waiting. The byte sent is derived from the connection handle by
            // MelreLinBaseUtils.
            m_communicator.GetPeerBDAddress<object>(this, new BelmeRixCmdGetPeerBDAddr(new BelmeRixByte(MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(connectionHandle))),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, object> result, CyErr err)
                {
                    // On error, the fallback is used and the error reported, and the connection is
                    // still completed. The fallback may be the whitelist stub or null.
                    IBelmeRixDiscoveredDevice device = fallback;
                    // An OK call without a value is the acknowledgement; the connection completes
                    // when the address arrives.
                    if (err.IsOK && !result.IsValueValid)
                    {
                        return;
                    }
                    if (err.IsOK)
                    {
                        IBelmeRixDiscoveredDevice found;
                        // A peer seen by the scan keeps its discovered data. An unknown address
                        // gets a new device.
                        device = m_discoveredDevices.TryGetDiscoveredDevice(result.Value.PeerBDAddr, out found)
                            ? found : new BelmeRixDiscoveredDevice(result.Value.PeerBDAddr);
                    }
                    else
                    {
                        ReportIfError(CyneRenResource.EstablishConnectionRequestName, err);
                    }
                    CompleteConnection(connectionHandle, device);
                }, null, false);
        }

        private IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo)
        {
            CyneRenPlugin plugin = CyneRenPlugin.GetAppPlugin();
            // Without a plugin or a display factory, no peer display is made.
            if (plugin == null || plugin.PeerDisplayFactory == null)
            {
                return null;
            }
            List<IBelmeRixPeerDisplayInfo> displays = plugin.PeerDisplayFactory.GetSupportedPeerDisplays(m_factory.BluetoothVersion, m_factory.ProtocolVersion, peerDeviceInfo);
            if (displays.Count == 0)
            {
                return null;
            }
            // Several displays may support the stack's Bluetooth and protocol versions and this
            // peer; the first one listed is created.
            return plugin.PeerDisplayFactory.CreatePeerDisplay(m_factory.BluetoothVersion, m_factory.ProtocolVersion, displays[0], peerDeviceInfo, this);
        }

        private void RegisterForPeerDeviceEvents(ushort connectionHandle)
        {
            m_communicator.RegisterForDisconnectNotification<object>(this, new BelmeRixCmdRegisterForDisconnectNotification(new BelmeRixWord(connectionHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, object> result, CyErr err)
                {
                    if (err.IsOK && result.IsValueValid)
                    {
                        OnPeerDeviceDisconnected(result.Value.ConnectionHandle.Value);
                    }
                }, null);

            m_communicator.RegisterForPairingRequestReceivedNotification<object>(this, new BelmeRixCmdRegisterForPairingRequestNotification(new BelmeRixWord(connectionHandle)),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtPairingRequestReceivedNotificaion, object> result, CyErr err)
                {
                    if (err.IsOK && result.IsValueValid)
                    {
                        OnPairingRequestReceived(result.Value.ConnectionHandle.Value);
                    }
                }, null);
        }

        public void TerminateConnection(BelmeRixCmdTerminateConnection info, bool sync)
        {
            m_communicator.TerminateConnection<object>(this, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        ReportIfError(CyneRenResource.TerminateConnectionRequestName, err);
                        return;
                    }
                    // A disconnect notification for the same handle can also call
                    // OnPeerDeviceDisconnected. Whichever call comes second finds no peer and
                    // returns, so ConnectionTerminated is raised once per peer.
                    if (result.IsValueValid || result.IsRequestCompleted)
                    {
                        OnPeerDeviceDisconnected(info.ConnectionHandle.Value);
                    }
                }, null, sync);
        }

        private void OnPeerDeviceDisconnected(ushort connectionHandle)
        {
            BelmeRixConnectedPeerDevice peerDevice;
            lock (m_lock)
            {
                // Finding and removing the peer in one locked step stops two callers from both
                // removing it.
                peerDevice = GetConnectedPeerDevice(connectionHandle);
                if (peerDevice == null)
                {
                    return;
                }
                m_connectedDevices.Remove(peerDevice);
            }
            // Raised outside the lock, and before the peer's disposal is queued.
            CyBasic.RaiseEvent(ConnectionTerminated, this, new BelmeRixConnectionTerminatedEventArgs(peerDevice));
            // Disposing the peer closes its display.
            MelreLinUtils.SafeUpdateUIAsync(new Action(peerDevice.Dispose));
        }

        public void CancelConnection(BelmeRixCmdCancelConnection info, bool sync)
        {
            m_communicator.CancelConnection<object>(this, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        // Cancel errors are reported under the establish-connection request name.
                        ReportIfError(CyneRenResource.EstablishConnectionRequestName, err);
                        return;
                    }
                    // Only the completed request clears the attempt; an earlier acknowledgement
                    // changes nothing.
                    if (!result.IsRequestCompleted)
                    {
                        return;
                    }
                    lock (m_lock)
                    {
                        // Clearing the attempt here makes the establish callback's later error
                        // find no device, so that error reports nothing.
                        m_connectionInProgressDevice = null;
                    }
                    // The event carries the address named by the cancel command.
                    CyBasic.RaiseEvent(ConnectionCancelled, this, new BelmeRixConnectionCancelledEventArgs(info.PeerBDAddr));
                }, null, sync);
        }

        #endregion

        #region Device lists

        internal BelmeRixMasterDeviceList MasterDeviceList
        {
            get { return m_masterDeviceList; }
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> MasterWhitelistChanged;

        public IEnumerable<IBelmeRixAutoMasterDeviceListItem> MasterWhitelistItems
        {
            get { return m_masterDeviceList.MasterDeviceListItems; }
        }

        public int MasterWhitelistItemsCount
        {
            get { return m_masterDeviceList.Count; }
        }

        public void AddToMasterWhitelist(BelmeRixCmdAddDeviceToWhiteList info, bool sync)
        {
            m_masterDeviceList.AddDeviceToWhitelist(info, sync);
        }

        public void RemoveFromMasterWhitelist(BelmeRixCmdRemoveDeviceFromWhiteList info, bool sync)
        {
            m_masterDeviceList.RemoveDeviceFromWhitelist(info, sync);
        }

        public void ClearMasterWhitelist(bool sync)
        {
            m_masterDeviceList.ClearWhitelist(sync);
        }

        #endregion

        #region Pairing

        public event EventHandler<BelmeRixPairingStatusChangedEventArg> BondingStatusChanged;

        public void RegisterAutoBondingKeyDisplayCb(BelmeRixAutoPairingKeyDisplayCallback cb)
        {
            m_autoBondingKeyDisplayCb = cb;
        }

        public void RegisterAutoBondingKeyRequestCb(BelmeRixAutoPairingKeyRequestCallback cb)
        {
            m_autoBondingKeyRequestCb = cb;
        }

        public void RegisterAutoBondingCompleteCb(BelmeRixAutoPairingCompleteCallback cb)
        {
            m_autoBondingCompleteCb = cb;
        }

        public void RegisterAutoPairingRequestReceivedCb(BelmeRixAutoPairingRequestReceived cb)
        {
            m_autoPairingRequestReceivedCb = cb;
        }

        /// <summary>
        /// Pairs with (and, by the bonding setting, bonds to) the peer of the command's connection;
        /// the passkey requests of the pairing procedure go to the registered automation callbacks
        /// or to the passkey dialogs.
        /// </summary>
        public void InitiatePairingRequest(BelmeRixCmdInitiatePairingRequest info, bool sync)
        {
            // Copied out so both callbacks use the handle of this request.
            ushort connectionHandle = info.ConnectionHandle.Value;
            m_communicator.InitiatePairingRequest<object>(this, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtNegotiatedPairingParameters, object> result, CyErr err)
                {
                    // Waits past the acknowledgement. A value, a completed request or an error
                    // ends the pairing.
                    if (err.IsOK && !result.IsValueValid && !result.IsRequestCompleted)
                    {
                        // The dongle took the request; pairing goes on.
                        return;
                    }
                    OnPairingCompleted(connectionHandle, err);
                },
                delegate(BelmeRixCommandIoResult<BelmeRixPairingProcedureRequest, object> result, CyErr err)
                {
                    // Requests made during the procedure, such as passkey entry and passkey
                    // display, arrive through this second callback.
                    if (err.IsOK && result.IsValueValid)
                    {
                        OnPairingProcedureRequest(connectionHandle, result.Value);
                    }
                }, null, sync);
        }

        private void OnPairingProcedureRequest(ushort connectionHandle, BelmeRixPairingProcedureRequest request)
        {
            // May be null when the handle belongs to no connected peer. The automation callbacks
            // then receive a null proxy.
            BelmeRixConnectedPeerDevice peerDevice = GetConnectedPeerDevice(connectionHandle);
            // Only passkey entry and passkey display are handled; any other request type is
            // ignored here.
            switch (request.PairingRequestType)
            {
                case BelmeRixPairingRequestType.BelmeRixPasskeyEntry:
                    uint passkey = 0;
                    byte status = 0;
                    // The automation callback answers without UI. Otherwise a modal dialog on the
                    // UI thread answers, and its passkey and status are read once the UI call
                    // returns.
                    if (m_autoBondingKeyRequestCb != null)
                    {
                        BelmeRixAutoPairingKeyInfo keyInfo = m_autoBondingKeyRequestCb(peerDevice != null ? peerDevice.CreateAutomationProxy() : null);
                        passkey = keyInfo.PairingKey;
                        status = (byte)keyInfo.ResponseStatus;
                    }
                    else
                    {
                        MelreLinUtils.SafeUpdateUI(new Action(() =>
                        {
                            using (BelmeRixPasskeyEntryDlg dlg = new BelmeRixPasskeyEntryDlg())
                            {
                                // Closing the dialog other than by OK still sends its passkey,
                                // with REJECT status.
                                bool accepted = dlg.ShowDialog() == DialogResult.OK;
                                passkey = dlg.Passkey;
                                status = (byte)(accepted ? BelmeRixAutoPasskeyRequestResponseStatus.ACCEPT : BelmeRixAutoPasskeyRequestResponseStatus.REJECT);
                            }
                        }));
                    }
                    // The answer is sent without waiting, and only its error is reported.
                    m_communicator.PairingPasskeyResponse<object>(this,
                        new BelmeRixCmdPairingPasskeyResponse(new BelmeRixWord(connectionHandle), new BelmeRixDword(passkey), new BelmeRixByte(status)),
                        delegate(BelmeRixCommandIoResult<object, object> rspResult, CyErr rspErr)
                        {
                            ReportIfError(CyneRenResource.InitiatePairingRequestName, rspErr);
                        }, null, false);
                    break;

                case BelmeRixPairingRequestType.BelmeRixPasskeyDisplay:
                    BelmeRixEvtPasskeyDisplayRequest displayRequest = request.ResponsePacket as BelmeRixEvtPasskeyDisplayRequest;
                    // A packet of another type shows passkey 0.
                    uint displayKey = displayRequest != null ? displayRequest.DisplayData.Value : 0;
                    if (m_autoBondingKeyDisplayCb != null)
                    {
                        m_autoBondingKeyDisplayCb(new BelmeRixAutoPairingKeyInfo(peerDevice != null ? peerDevice.CreateAutomationProxy() : null,
                            displayKey, BelmeRixAutoPasskeyRequestResponseStatus.ACCEPT));
                    }
                    else
                    {
                        // The display dialog is modeless. It follows BondingStatusChanged until it
                        // is closed, and unsubscribes on closing.
                        MelreLinUtils.SafeUpdateUIAsync(new Action(() =>
                        {
                            BelmeRixPasskeyDisplayDlg dlg = new BelmeRixPasskeyDisplayDlg(new BelmeRixPasskeyDisplayDlgInitInfo(displayKey));
                            BondingStatusChanged += dlg.PairingStatusChangedHandler;
                            dlg.FormClosed += (s, e) => { BondingStatusChanged -= dlg.PairingStatusChangedHandler; };
                            dlg.Show();
                        }));
                    }
                    break;
            }
        }

        private void OnPairingCompleted(ushort connectionHandle, CyErr err)
        {
            BelmeRixPairingStatus status = err.IsOK ? BelmeRixPairingStatus.SUCCESS : BelmeRixPairingStatus.FAILED;
            BelmeRixConnectedPeerDevice peerDevice = GetConnectedPeerDevice(connectionHandle);
            if (peerDevice != null)
            {
                // When the peer is already gone, only the event and the automation callback report
                // the outcome.
                peerDevice.UpdatePairingStatus(status);
            }
            if (err.IsNotOK)
            {
                ReportIfError(CyneRenResource.InitiatePairingRequestName, err);
            }
            else
            {
                // A bond changes the bond list.
                RefreshDeviceList();
            }
            // Raised for success and failure alike, with the handle, status and error.
            CyBasic.RaiseEvent(BondingStatusChanged, this, new BelmeRixPairingStatusChangedEventArg(connectionHandle, status, err));
            if (m_autoBondingCompleteCb != null)
            {
                // Automation receives either OK or an error built from the message.
                m_autoBondingCompleteCb(new BelmeRixAutoPairingCompleteStatusInfo(peerDevice != null ? peerDevice.CreateAutomationProxy() : null,
                    err.IsOK ? BelmeRixAutoErr.OK : new BelmeRixAutoErr(err.Message)));
            }
        }

        /// <summary>
        /// A peer asks to pair: accepted at once when the peer display's auto-accept setting is on
        /// (or the automation callback agrees), else when the user agrees.
        /// </summary>
        private void OnPairingRequestReceived(ushort connectionHandle)
        {
            BelmeRixConnectedPeerDevice peerDevice = GetConnectedPeerDevice(connectionHandle);
            bool accept;
            // Precedence: the automation callback first, then the peer display's auto-accept
            // setting, then the user.
            if (m_autoPairingRequestReceivedCb != null)
            {
                accept = m_autoPairingRequestReceivedCb(peerDevice != null ? peerDevice.CreateAutomationProxy() : null);
            }
            else if (BelmeRixPeerDisplaySettings.IsAutoAcceptPeerPairingRequestEnabled(peerDevice))
            {
                accept = true;
            }
            else
            {
                // The prompt shows the address in raw hex, or an empty string when no peer has
                // this handle.
                string addr = peerDevice != null ? CyneRenUtils.GetFormattedBdAddress(peerDevice.PeerDeviceInfo.DeviceBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT) : string.Empty;
                // The answer stays NO unless the prompt returns YES.
                BelmeRixAutoStsMsgResponse answer = BelmeRixAutoStsMsgResponse.NO;
                MelreLinUtils.SafeUpdateUI(new Action(() => { answer = gpm.GapPairingRequestReceived(CyApp.CurrentMsgMgr, addr); }));
                accept = answer == BelmeRixAutoStsMsgResponse.YES;
            }
            if (accept)
            {
                // An accepted request starts pairing from this side, without waiting.
                InitiatePairingRequest(new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(connectionHandle)), false);
            }
        }

        #endregion

        #region PSMs and radio

        public IEnumerable<BelmeRixRegisteredPsmInfo> RegisteredPSMs
        {
            // Returns a copy made under the lock.
            get { lock (m_lock) { return new List<BelmeRixRegisteredPsmInfo>(m_registeredPsms); } }
        }

        public void RegisterPSM(BelmeRixCmdRegisterPsm info, bool sync)
        {
            m_communicator.L2CapRegisterPSM<object>(this, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        ReportIfError(CyneRenResource.RegisterPsmRequestName, err);
                        return;
                    }
                    // Each completed registration adds an entry with the PSM and its credit low
                    // watermark. A failure adds nothing.
                    if (result.IsRequestCompleted)
                    {
                        lock (m_lock)
                        {
                            m_registeredPsms.Add(new BelmeRixRegisteredPsmInfo(info.PSM.Value, info.CreditLowWatermark.Value));
                        }
                    }
                }, null, sync);
        }

        public void UnregisterPSM(BelmeRixCmdUnregisterPsm info, bool sync)
        {
            m_communicator.L2CapUnregisterPSM<object>(this, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        ReportIfError(CyneRenResource.L2CapUnregisterPsm, err);
                        return;
                    }
                    if (result.IsRequestCompleted)
                    {
                        lock (m_lock)
                        {
                            // Removes every entry with this PSM.
                            m_registeredPsms.RemoveAll(psm => psm.PSM == info.PSM.Value);
                        }
                    }
                }, null, sync);
        }

        public event EventHandler<BelmeRixRssiValueReceivedEventArgs> RssiValueReceived;

        internal void GetRssi(BelmeRixCmdGetRssi info, bool sync)
        {
            m_communicator.GetRssi<object>(this, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetRssiRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        ReportIfError(CyneRenResource.GetRssiRequestName, err);
                        return;
                    }
                    // Only a value raises RssiValueReceived; an error is reported instead.
                    if (result.IsValueValid)
                    {
                        CyBasic.RaiseEvent(RssiValueReceived, this, new BelmeRixRssiValueReceivedEventArgs(result.Value.Rssi.Value));
                    }
                }, null, sync);
        }

        #endregion

        #region Bootload

        public bool IsBootloadInProgress
        {
            get { lock (m_lock) { return m_isBootloadInProgress; } }
        }

        public event EventHandler<global::RensaTor.Bootloader.CyBootloaderStatusChangedEventArgs> BootloaderStatusChanged;

        /// <summary>
        /// Programs one firmware image into the peer (connecting, pairing and disconnecting as the
        /// bootloader needs); returns when the image is done, failed or aborted.
        /// </summary>
        internal CyErr Bootload(BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo info, string filePath, byte[] securityKey)
        {
            lock (m_lock)
            {
                // Created on first use and reused after that. The status handler is attached once,
                // together with the creation.
                if (m_peerDeviceBootloader == null)
                {
                    m_peerDeviceBootloader = new BelmeRixPeerDeviceBootloader(this);
                    m_peerDeviceBootloader.StatusChanged += m_peerDeviceBootloader_StatusChanged;
                }
            }
            // Reset before the run, so a completion from an earlier run is not taken for this one.
            m_bootloadCompleted.Reset();
            CyErr err;
            try
            {
                err = m_peerDeviceBootloader.Program(info, filePath, securityKey, true);
            }
            catch (Exception ex)
            {
                // A file that cannot be read fails before the bootloader starts.
                return new CyErr(ex);
            }
            // The run's result comes with its completed status, which reaches the GUI thread
            // after Program returns.
            if (err.IsOK && m_bootloadCompleted.WaitOne(BOOTLOAD_RESULT_TIMEOUT))
            {
                err = m_bootloadResult;
            }
            // Program's own result stands when Program failed, or when no completed status came
            // within the timeout.
            return err;
        }

        /// <summary>
        /// Aborts the firmware update running for the peer of the command.
        /// </summary>
        internal void PerformBootload(BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo info)
        {
            // With no update running, or before any bootloader exists, nothing happens.
            if (IsBootloadInProgress && m_peerDeviceBootloader != null)
            {
                m_peerDeviceBootloader.Abort();
            }
        }

        private void m_peerDeviceBootloader_StatusChanged(object sender, global::RensaTor.Bootloader.CyBootloaderStatusChangedEventArgs e)
        {
            lock (m_lock)
            {
                // A run counts as in progress while it is not completed and its status is other
                // than NONE.
                m_isBootloadInProgress = !e.IsCompleted && e.NewStatus != global::RensaTor.Bootloader.CyBootloaderStatus.NONE;
            }
            if (e.IsCompleted)
            {
                // The result is stored before the event is set, so Bootload can read it once its
                // wait ends.
                m_bootloadResult = e.Error;
                m_bootloadCompleted.Set();
            }
            // Every status change is forwarded, whether completed or not.
            CyBasic.RaiseEvent(BootloaderStatusChanged, this, e);
        }

        #endregion

        #region Automation

        internal bool IsAutomationCommand
        {
            get { return s_automationCommandInProgress; }
        }

        /// <summary>
        /// Runs a command of this profile the way its menu would, but synchronously.
        /// </summary>
        public void ExecuteAutomationCommand(BelmeRixCommandID commandId, BelmeRixCommandClickedEventArgs args)
        {
            // The previous value is restored in finally. A nested call therefore keeps the outer
            // flag, and an exception does not leave the flag set.
            bool previous = s_automationCommandInProgress;
            s_automationCommandInProgress = true;
            try
            {
                // A command this profile did not register does nothing, and the result of
                // TryExecute is not passed on.
                m_commandHandler.TryExecute(commandId, this, args);
            }
            finally
            {
                s_automationCommandInProgress = previous;
            }
        }

        #endregion

        #region IBelmeRixPeerDisplayHost

        public event EventHandler<BelmeRixMiscNotificationEventArgs> MiscNotificationReceived;

        public event EventHandler<BelmeRixConnectionParamsUpdatedEventArgs> ConnectionParamsUpdated;

        public event EventHandler<BelmeRixConnectionDleSettingsChangedEventArgs> ConnectionDleSettingsChanged;

        protected void OnConnectionDleSettingsChanged(BelmeRixConnectionDleSettingsChangedEventArgs e)
        {
            // Lets derived classes raise ConnectionDleSettingsChanged, since a field-like event
            // can be invoked only inside its declaring class.
            CyBasic.RaiseEvent(ConnectionDleSettingsChanged, this, e);
        }

        public void UpdateSettings(IBelmeRixPeerDisplay peerDisplay, string key, object value)
        {
            // The display is matched by reference. A display belonging to no connected peer is
            // ignored.
            BelmeRixConnectedPeerDevice peerDevice = GetPeerDeviceOfDisplay(peerDisplay);
            if (peerDevice != null)
            {
                peerDevice.UpdateSettings(key, value);
            }
        }

        public void ClearAllSettings(IBelmeRixPeerDisplay peerDisplay)
        {
            BelmeRixConnectedPeerDevice peerDevice = GetPeerDeviceOfDisplay(peerDisplay);
            if (peerDevice != null)
            {
                peerDevice.ClearAllSettings();
            }
        }

        private BelmeRixConnectedPeerDevice GetPeerDeviceOfDisplay(IBelmeRixPeerDisplay peerDisplay)
        {
            lock (m_lock)
            {
                return m_connectedDevices.Find(peer => peer.PeerDisplay == peerDisplay);
            }
        }

        #endregion

        #region ISolviTraClient

        public void ChannelClosingCb(IBelmeRixDongleChannel channel)
        {
            lock (m_lock)
            {
                // Clears the attempt so that its failing completion, if it comes, reports nothing.
                m_connectionInProgressDevice = null;
            }
        }

        #endregion

        #region Helpers

        protected static void ReportIfError(string requestName, CyErr err)
        {
            // An OK result reports nothing, so callers can pass every result here.
            if (err.IsNotOK)
            {
                CyneRenUtils.ReportErrorToUser(requestName, err);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            // Runs once. A call with wasUser false does nothing.
            if (m_disposed || !wasUser)
            {
                return;
            }
            m_disposed = true;

            // Teardown order: commands, toolbar buttons, peers, view, bootloader, discovered
            // devices, then the session.
            if (m_commandHandler != null)
            {
                m_commandHandler.UnregisterCommandHandlers();
            }
            if (m_framework != null)
            {
                foreach (BelmeRixToolStripButton button in m_toolbarButtons)
                {
                    m_framework.RequestToRemoveToolbarButton(button);
                }
            }
            m_toolbarButtons.Clear();
            // Enumerates the copy returned by ConnectedDevices, then clears the list under the
            // lock.
            foreach (BelmeRixConnectedPeerDevice peerDevice in ConnectedDevices)
            {
                peerDevice.Dispose();
            }
            lock (m_lock)
            {
                m_connectedDevices.Clear();
            }
            if (m_genericProfileView != null)
            {
                m_genericProfileView.Dispose();
            }
            if (m_peerDeviceBootloader != null)
            {
                m_peerDeviceBootloader.Dispose();
            }
            m_discoveredDevices.Dispose();
            // The session is stopped only when it is still active.
            if (m_communicator.IsSessionActive)
            {
                m_communicator.StopSession();
            }
        }

        #endregion
    }
}
