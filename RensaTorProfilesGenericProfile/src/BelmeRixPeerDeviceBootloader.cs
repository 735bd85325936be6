/*
 * Drives over-the-air programming of a peer BLE device through a dongle. The outer class owns one
 * OTA bootloader engine. For each Program call it builds a fresh inner server bound to the
 * profile, wraps that server with the target address and a 512-byte MTU in a handler, and gives
 * the handler to the engine. The engine reports status back through OnStatusChanged, which
 * re-raises it on the GUI thread. The inner server turns the engine's requests into dongle
 * commands: it adjusts the master's bonding mode, connects, negotiates the MTU, pairs, discovers
 * the bootloader service, characteristic and descriptors, enables notifications and writes data.
 * Several of its methods refuse to run on the GUI thread, and each object guards the flags shared
 * with dongle callbacks with its own lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RensaTor.Profiles.GenericProfile
{
    internal partial class BelmeRixPeerDeviceBootloader : Bootloader.IBelmeRixOtaBootloaderCallback, IDisposable
    {
        #region Public Members
        /// <summary>
        /// Forwards the OTA engine's busy flag, read under m_lock.
        /// </summary>
        public bool IsActionInProgress
        {
            get
            {
                    bool inProgress;
                    lock (m_lock)
                    {
                        inProgress = m_otaBootloader.IsActionInProgress;
                    }

                    return inProgress;
            }
        }
        #endregion

        #region Public events

        /// <summary>
        /// Handlers are added and removed under m_lock. OnStatusChanged raises whatever delegate
        /// m_statusChanged holds at the moment it runs.
        /// </summary>
        public event EventHandler<Bootloader.CyBootloaderStatusChangedEventArgs> StatusChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_statusChanged += value;
                }
            }

            remove
            {
                lock (m_lock)
                {
                    m_statusChanged -= value;
                }
            }
        }

        #endregion

        #region Private Members
        private EventHandler<Bootloader.CyBootloaderStatusChangedEventArgs> m_statusChanged;
        private readonly object m_lock = new object();

        /// <summary>
        /// The profile passed to every inner server that Program creates; it supplies the dongle
        /// communicator and the master GAP settings.
        /// </summary>
        private CyneRen m_profile;
        /// <summary>
        /// One engine serves every Program call on this instance. It is built from
        /// m_bootloaderHelper and is disposed together with it.
        /// </summary>
        private Bootloader.BelmeRixOtaBootloader m_otaBootloader;
        private Bootloader.GalnoZa m_bootloaderHelper;
        private bool m_disposed;

        /// <summary>
        /// Lets Dispose skip the engine and helper cleanup on a call made after an earlier call has
        /// set the flag.
        /// </summary>
        private bool IsDisposed
        {
            get
            {
                bool wasDisposed;
                lock (m_lock)
                {
                    wasDisposed = m_disposed;
                }

                return wasDisposed;

            }

            set
            {
                lock (m_lock)
                {
                    if (m_disposed != value)
                    {
                        m_disposed = value;
                    }
                }
            }
        }
        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// The helper is created before the engine because the engine is constructed with it. No
        /// server or connection exists until Program is called.
        /// </summary>
        internal BelmeRixPeerDeviceBootloader(CyneRen profile)
        {
            m_profile = profile;
            m_bootloaderHelper = new Bootloader.GalnoZa();
            m_otaBootloader = new Bootloader.BelmeRixOtaBootloader(m_bootloaderHelper);
            m_disposed = false;
        }

        #endregion

        #region Class Members


        /// <summary>
        /// Creates a new server and handler on every call, so each programming run has its own
        /// connection state while sharing the engine. The handler gets this object as its status
        /// callback, which routes engine status to OnStatusChanged, and the same handler fills both
        /// handler arguments of the engine's Program. The engine call runs outside m_lock, so a
        /// long run does not block IsActionInProgress or event subscription. A null info throws
        /// when its address is read.
        /// </summary>
        public global::RensaTor.Common.Base.CyErr Program(BelmeRixPeerDeviceBootloaderInfo info, string filePath, byte[] securityKey, bool sync)
        {
            Bootloader.BelmeRixOtaBootloaderHandler hanlder = null;
            BelmeRixPeerDeviceOtaBootloaderServer server;
            lock (m_lock)
            {
                server = new BelmeRixPeerDeviceOtaBootloaderServer(m_profile);

                hanlder = new Bootloader.BelmeRixOtaBootloaderHandler(new Bootloader.BelmeRixOtaBootloaderInfo(info.PeerDeviceBdAddr, 512 /* Using the max mtu size supported by the RensaTor dongle */, server,this));
            }

            return m_otaBootloader.Program(filePath, securityKey, hanlder, hanlder, sync);
        }

        /// <summary>
        /// Forwards the abort to the engine and does not touch the current run's server itself.
        /// </summary>
        public global::RensaTor.Common.Base.CyErr Abort()
        {
            return m_otaBootloader.Abort();
        }

        /// <summary>
        /// When called off the GUI thread, it reposts itself there with BeginInvoke and returns at
        /// once. Subscribers therefore run on the GUI thread, and the caller does not wait for
        /// them.
        /// </summary>
        public void OnStatusChanged(Bootloader.CyBootloaderStatusChangedEventArgs status)
        {
            if (global::RensaTor.Common.Base.CyApp.GetCurrentApp().InvokeRequired)
            {
                global::RensaTor.Common.Base.CyApp.GetCurrentApp().BeginInvoke(new Action<Bootloader.CyBootloaderStatusChangedEventArgs>(OnStatusChanged), status);
                return;
            }

            global::RensaTor.Common.Base.CyBasic.RaiseEvent<Bootloader.CyBootloaderStatusChangedEventArgs>(m_statusChanged, this, status);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases anything, disposing the engine before the helper it
        /// was built with. The finalizer passes false, so it does nothing.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser && !this.IsDisposed)
            {
                IsDisposed = true;
                m_otaBootloader.Dispose();
                m_bootloaderHelper.Dispose();
            }
        }

        ~BelmeRixPeerDeviceBootloader()
        {
            Dispose(false);
        }
        #endregion

        #region Sub Class

        /// <summary>
        /// Implements the engine's server interface on top of the dongle. Each method sends one or
        /// more dongle commands for the link held in m_connectionHandle. One instance exists per
        /// Program call.
        /// </summary>
        private class BelmeRixPeerDeviceOtaBootloaderServer : Bootloader.IBelmeRixOtaBootloaderServer, IDisposable
        {
            #region constants

            /// <summary>
            /// Milliseconds that WaitForConnectionCancellation waits for m_sync to be signalled.
            /// </summary>
            private const int CANCEL_CONNECTION_WAIT_TIMEOUT = 5000;
            /// <summary>
            /// The bonding mode applied to the master during programming. UpdateMasterSettings and
            /// RestoreMasterSettings compare against it to decide whether to send a security
            /// command at all.
            /// </summary>
            private const global::RensaTor.Automation.BelmeRixAutoBondingModes BONDING_MODE_REQUIRED = global::RensaTor.Automation.BelmeRixAutoBondingModes.BELMERIX_ABM_NONE;
            #endregion

            #region Private Members

            private global::RensaTor.Common.Datatypes.BelmeRixBdAddr m_peerDeviceBdAddr;
            private DongleCommunicator.ISolviTra Communicator
            {
                get { return m_profile.Communicator; }
            }

            private Model.BelmeRixMasterGapSettings MasterGapSettings
            {
                get { return m_profile.MasterGapSettings; }
            }

            private CyneRen m_profile;
            private bool m_isConnected;
            private ushort m_negotiatedGattMtuSize;
            /// <summary>
            /// A local attribute table filled by discovery; later lookups and characteristic writes
            /// go through it.
            /// </summary>
            private Model.BelmeRixPeerDeviceGattDb m_gattDb;
            private global::RensaTor.Common.Compatibility.Net20.Action m_connectionLostNotificationReceiver;
            /// <summary>
            /// Invoked by the disconnect callback only when the link drops without a
            /// TerminateConnection call. Reads and writes go through m_lock.
            /// </summary>
            private global::RensaTor.Common.Compatibility.Net20.Action ConnectionLostNotificationReceiver
            {
                get
                {
                    global::RensaTor.Common.Compatibility.Net20.Action receiver;
                    lock (m_lock)
                    {
                        receiver = m_connectionLostNotificationReceiver;
                    }

                    return receiver;
                }

                set
                {
                    lock (m_lock)
                    {
                        m_connectionLostNotificationReceiver = value;
                    }
                }
            }

            private readonly object m_lock = new object();

            /// <summary>
            /// Backup and resture the master settings for security and bonding
            /// </summary>
            private global::RensaTor.Automation.BelmeRixAutoBondingModes m_bondingMode;
            /// <summary>
            /// The dongle handle of the current link. The connect callback sets it, and the
            /// terminate and disconnect callbacks reset it to 0. Every GATT command below is built
            /// from it.
            /// </summary>
            private ushort m_connectionHandle;

            /// <summary>
            /// Set by TerminateConnection and never cleared here. After a local terminate, the
            /// disconnect callback neither calls the connection-lost receiver nor signals m_sync.
            /// </summary>
            private bool m_terminateInitiated;
            private bool IsConnectionTerminateInitiated
            {
                get
                {
                    bool isInitiated;
                    lock (m_lock)
                    {
                        isInitiated = m_terminateInitiated;
                    }

                    return isInitiated;
                }

                set
                {
                    lock (m_lock)
                    {
                        if (m_terminateInitiated != value)
                        {
                            m_terminateInitiated = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Set by CancelConnection and never cleared here. WaitForConnectionCancellation waits
            /// only while it is set.
            /// </summary>
            private bool m_connectionCancelInitiated;
            private bool m_disposed;

            private global::RensaTor.Automation.IBelmeRixAutoBleService m_bootloaderService;
            private global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic m_bootloaderServiceCharacteristic;
            /// <summary>
            /// Receives the bytes of bootloader characteristic notifications. Dispose clears it, so
            /// later notifications are dropped.
            /// </summary>
            private Action<byte[]> m_notificationReceiver;
            private Action<byte[]> NotificationReceiver
            {
                get
                {
                    Action<byte[]> receiver;
                    lock (m_lock)
                    {
                        receiver = m_notificationReceiver;
                    }

                    return receiver;
                }

                set
                {
                    lock (m_lock)
                    {
                        m_notificationReceiver = value;
                    }
                }
            }

            /// <summary>
            /// An auto-reset event, unsignalled at start, that the cancel callback and an
            /// unrequested disconnect both set. A signal stays pending until one wait consumes it,
            /// so WaitForConnectionCancellation can also return true after an unrequested
            /// disconnect.
            /// </summary>
            private AutoResetEvent m_sync;
            private bool IsDisposed
            {
                get
                {
                    bool wasDisposed;
                    lock (m_lock)
                    {
                        wasDisposed = m_disposed;
                    }

                    return wasDisposed;

                }

                set
                {
                    lock (m_lock)
                    {
                        if (m_disposed != value)
                        {
                            m_disposed = value;
                        }

                    }
                }
            }

            #region Command Callbacks

            /// <summary>
            /// A static no-op callback passed to CancelPendingRequestSync, whose result goes
            /// unused.
            /// </summary>
            private static global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<object, object> m_requestCallback =
                (result, err) => { };
            #endregion
            
            #endregion

            #region Constructor & Initializer

            /// <summary>
            /// Starts with no connection and an MTU of 23, the default BLE ATT MTU before any
            /// exchange. The GATT database is given this server and the profile's communicator,
            /// with its progress display turned off.
            /// </summary>
            public BelmeRixPeerDeviceOtaBootloaderServer(CyneRen profile)
            {
                m_profile = profile;

                m_bootloaderService = null;
                m_bootloaderServiceCharacteristic = null;
                m_negotiatedGattMtuSize = 23;
                m_gattDb = new Model.BelmeRixPeerDeviceGattDb(this, Communicator);
                m_gattDb.ShowProgressUpdate = false;
                m_connectionHandle = 0;
                m_isConnected = false;
                m_terminateInitiated = false;
                m_sync = new AutoResetEvent(false);
                m_disposed = false;
            }

            #endregion


            #region IBelmeRixOtaBootloaderServer Implementation

            /// <summary>
            /// Set by EstablishConnection and reused by CancelConnection, so a cancel targets the
            /// address last passed to connect.
            /// </summary>
            private global::RensaTor.Common.Datatypes.BelmeRixBdAddr PeerDeviceBdAddr
            {
                get
                {
                    global::RensaTor.Common.Datatypes.BelmeRixBdAddr address;
                    lock (m_lock)
                    {
                        address = m_peerDeviceBdAddr;
                    }

                    return address;
                }

                set
                {
                    lock (m_lock)
                    {
                        m_peerDeviceBdAddr = value;
                    }
                }
            }

            public bool IsConnected
            {
                get
                {
                    bool connected;
                    lock (m_lock)
                    {
                        connected = m_isConnected;
                    }

                    return connected;
                }

                private set
                {
                    lock (m_lock)
                    {
                        if (m_isConnected != value)
                        {
                            m_isConnected = value;
                        }
                    }
                }
            }

            public bool IsConnectionCancelInitiated
            {
                get
                {
                    bool isInitiated;
                    lock (m_lock)
                    {
                        isInitiated = m_connectionCancelInitiated;
                    }

                    return isInitiated;
                }

                set
                {
                    lock (m_lock)
                    {
                        if (m_connectionCancelInitiated != value)
                        {
                            m_connectionCancelInitiated = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Stays 23 until ExchangeGattMtu gets a valid response, then holds the size the peer
            /// returned.
            /// </summary>
            public ushort NegotiatedGattMtuSize
            {
                get
                {
                    ushort size;
                    lock (m_lock)
                    {
                        size = m_negotiatedGattMtuSize;
                    }

                    return size;
                }

                private set
                {
                    lock (m_lock)
                    {
                        m_negotiatedGattMtuSize = value;
                    }
                }
            }

            /// <summary>
            /// Must run before TearDown or Dispose. It saves the master's bonding mode into
            /// m_bondingMode, which RestoreMasterSettings later writes back.
            /// </summary>
            public void Setup()
            {
                // Backup Existing Gap settings
                BackupMasterSettings();

                // Update gap settings on Master
                UpdateMasterSettings();
            }

            public void TearDown()
            {
                // Restore gap settings of Master device
                RestoreMasterSettings();
            }

            /// <summary>
            /// The callback captures err, so the method returns whatever the callback set by the
            /// time Communicator.EstablishConnection returns. It returns OK if the callback
            /// reported no error or has not run. A valid response stores the handle and sets
            /// IsConnected before registering for disconnect notifications, because that
            /// registration only happens while IsConnected is true.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr EstablishConnection(global::RensaTor.Common.Datatypes.BelmeRixBdAddr peerDeviceAddress)
            {
                CheckNotInGuiThread();

                PeerDeviceBdAddr = peerDeviceAddress;
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;

                global::RensaTor.Common.Hardware.BelmeRixCmdEstablishConnection establishConnectCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdEstablishConnection(PeerDeviceBdAddr);
                global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<global::RensaTor.Common.Hardware.BelmeRixConnectionCompleteRsp, object> establishConnectCb = (result, _err) =>
                {
                    if (_err.IsNotOK)
                    {
                        err = _err;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        m_connectionHandle = result.Value.ConnectionHandle;
                        IsConnected = true;
                        RegisterForDisconnectNotification();
                    }
                };

                Communicator.EstablishConnection(this, establishConnectCmd, establishConnectCb, null, true);

                return err;
            }

            /// <summary>
            /// Sets the cancel flag before sending, so WaitForConnectionCancellation will wait. The
            /// command goes out with false as the last argument, and the method returns OK whatever
            /// happens. Completion shows only through m_sync, which is signalled when the callback
            /// sees a completed request with no error.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr CancelConnection()
            {
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;
                IsConnectionCancelInitiated = true;

                // Uses PeerDeviceBdAddr, so it needs an earlier EstablishConnection to have set
                // the address.
                global::RensaTor.Common.Hardware.BelmeRixCmdCancelConnection connectionCancelCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdCancelConnection(PeerDeviceBdAddr);
                global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<object, object> connectionCancelCb = (result, _err) =>
                {
                    if (_err.IsOK && result.IsRequestCompleted)
                    {
                        m_sync.Set();
                    }
                };
                Communicator.CancelConnection(this, connectionCancelCmd, connectionCancelCb, null, false);

                return err;
            }

            /// <summary>
            /// Returns false at once when no cancel was started. Otherwise it blocks up to 5000 ms
            /// and returns whether m_sync was signalled in that time.
            /// </summary>
            public bool WaitForConnectionCancellation()
            {
                bool cancelCompleted = false;
                if (IsConnectionCancelInitiated)
                {
                    cancelCompleted = m_sync.WaitOne(CANCEL_CONNECTION_WAIT_TIMEOUT);
                }

                return cancelCompleted;
            }

            /// <summary>
            /// Keeps only the latest receiver; a new registration replaces the previous one.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr RegisterConnectionLostNotificationReceiver(global::RensaTor.Common.Compatibility.Net20.Action receiver)
             {
                ConnectionLostNotificationReceiver = receiver;
                return global::RensaTor.Common.Base.CyErr.OK;
             }

            /// <summary>
            /// Returns OK without sending anything when not connected. The terminate flag is set
            /// before the command so the disconnect event that follows counts as expected. The
            /// GUI-thread check runs only for synchronous calls. When the request completes, the
            /// handle goes to 0 and IsConnected to false.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr TerminateConnection(bool sync)
            {
                if (sync)
                { 
                    CheckNotInGuiThread();
                }

                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;

                if (IsConnected)
                {
                    IsConnectionTerminateInitiated = true;
                    global::RensaTor.Common.Hardware.BelmeRixCmdTerminateConnection terminateConnectionCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdTerminateConnection(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle));
                    global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<global::RensaTor.Common.Hardware.BelmeRixEvtConnectionTerminatedNotification, object> terminateConnectionCb = (result, _err) =>
                    {
                        if (_err.IsNotOK)
                        {
                            err = _err;
                        }

                        if (result.IsRequestCompleted)
                        {
                            m_connectionHandle = 0;
                            IsConnected = false;
                        }
                    };

                    Communicator.TerminateConnection(this, terminateConnectionCmd, terminateConnectionCb, null, sync);
                }
                return err;
            }

            /// <summary>
            /// Asks for gattMtuToBeNegotiated on the current link. NegotiatedGattMtuSize changes
            /// only on a valid response and keeps its old value on error. For example, asking for
            /// 512 from a peer that answers 247 leaves 247.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr ExchangeGattMtu(ushort gattMtuToBeNegotiated)
            {
                CheckNotInGuiThread();

                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;

                global::RensaTor.Common.Hardware.BelmeRixCmdExchangeGattMtuSize exchangeGattMtuCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdExchangeGattMtuSize(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle), 
                                                                                                                                             new global::RensaTor.Common.Datatypes.BelmeRixWord(gattMtuToBeNegotiated));
                global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<global::RensaTor.Common.Hardware.BelmeRixEvtExchangeGattMtuSizeRsp, object> exchangeGattMtuSizeCb =
                (result, _err) =>
                {
                    if (_err.IsNotOK)
                    {
                        err = _err;
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        NegotiatedGattMtuSize = result.Value.MtuSize.Value;
                    }
                };
                Communicator.ExchangeGattMtuSize(this, exchangeGattMtuCmd, exchangeGattMtuSizeCb, null, true);

                return err;
            }

            /// <summary>
            /// Runs the pairing helper with true and returns the error that the
            /// PairingStatusChanged handler last set. It returns OK if no SUCCESS or FAILED status
            /// arrives before Pair returns.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr Pair()
            {
                CheckNotInGuiThread();
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;
                var pairingHelper = new BelmeRixPairingHelper(this, m_profile, m_connectionHandle);
                pairingHelper.PairingStatusChanged += (Sender, e) =>
                {
                    if (e.BondingStatus == global::RensaTor.Common.BelmeRixPairingStatus.SUCCESS)
                    {
                        err = global::RensaTor.Common.Base.CyErr.OK;
                    }
                    else if (e.BondingStatus == global::RensaTor.Common.BelmeRixPairingStatus.FAILED)
                    {
                        err = e.Error;
                        bool currectError = false;
                        global::RensaTor.Automation.BelmeRixAutoRequestStatus errorCode = global::RensaTor.Automation.BelmeRixAutoRequestStatus.BELMERIX_APP_DEFINED_ERR;
                        // Pulls a request status out of the error when it carries one; otherwise
                        // currectError stays false.
                        if (CyneRenUtils.TryGetErrorCodeFromError(err, out errorCode))
                        {
                            currectError = (errorCode == global::RensaTor.Automation.BelmeRixAutoRequestStatus.BELMERIX_GATT_ERR_DEVICE_NOT_PAIRED_FUNCTION_FAILED);
                        }
                        // This error has to be ignored because, in the non paired state master may have tried to send a
                        // request that requires paring hence it will fail.
                        // Reset the error.
                        if (currectError && MasterGapSettings.SecurityLevel == global::RensaTor.Automation.BelmeRixAutoSecurityLevel.NO_SECURITY)
                        {
                            err = global::RensaTor.Common.Base.CyErr.OK;
                        }
                    }

                };

                pairingHelper.Pair(true);
                return err;
            }

            /// <summary>
            /// Clears the attribute table so the lookup sees only this discovery's services, then
            /// discovers primary services with the given UUID. The first non-null service found
            /// goes into m_bootloaderService for the later discovery and notification steps.
            /// Returns false if discovery fails or finds nothing, and m_bootloaderService then
            /// keeps its earlier value.
            /// </summary>
            public bool IsBootloaderServiceAvailable(global::RensaTor.Common.Datatypes.BelmeRixUUID bootloaderServiceUUID)
            {
                bool isAvailable = false;
                m_gattDb.ClearAttributeTable();

                global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverPrimaryServicesByUUID discoverBootloaderServiceCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverPrimaryServicesByUUID(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle), bootloaderServiceUUID);

                var discoverBootloaderServiceErr = m_gattDb.DiscoverPrimaryServicesByUUID(discoverBootloaderServiceCmd, true);
                if (discoverBootloaderServiceErr.IsOK)
                {
                    var services = m_gattDb.GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBlePrimaryService>();
                    foreach (var service in services)
                    {
                        if (service != null)
                        {
                            m_bootloaderService = service;
                            isAvailable = true;
                            break;
                        }
                    }
                }

                return isAvailable;
            }

            /// <summary>
            /// Needs m_bootloaderService from IsBootloaderServiceAvailable. Characteristics must be
            /// discovered and given end handles before descriptor discovery, because the descriptor
            /// range runs from the bootloader characteristic's value handle plus one to its end
            /// handle.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr DiscoverBootloaderCharacteristicAndDescriptors(global::RensaTor.Common.Datatypes.BelmeRixUUID bootloaderCharacteristicUUID)
            {
                // Discover all charecteristics under Bltr service
                global::RensaTor.Common.Base.CyErr err = DiscoverAllCharacteristicsInBootloaderService();
                if (err.IsNotOK)
                {
                    return err;
                }

                // After discovery of all charecteristics update service end handles so that they can be accessed as range attributes
                if (FindBootloaderCharacteristicAndUpdateEndHandles(bootloaderCharacteristicUUID))
                {
                    err = DiscoverBootloaderCharacteristicDescriptors();
                }
                else
                {
                    err = new global::RensaTor.Common.Base.CyErr("Bootloader characteristic not found");
                }

                return err;
            }

            /// <summary>
            /// Tests the write-without-response bit of the characteristic's properties. It needs
            /// m_bootloaderServiceCharacteristic, which
            /// FindBootloaderCharacteristicAndUpdateEndHandles sets.
            /// </summary>
            public bool IsWriteWithoutResponseSupported()
            {
                return ((m_bootloaderServiceCharacteristic.CharacteristicValue.Property & global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_AAP_WRITE_WITHOUT_RSP) ==
                        global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_AAP_WRITE_WITHOUT_RSP);
            }

            /// <summary>
            /// Registers the notification callback, then asks the GATT database to enable
            /// notifications for the bootloader service. It then checks client characteristic
            /// configuration descriptors against the notify-enable value, and a byte mismatch gives
            /// BootloaderServiceEnableFailed. With no bootloader service, the result is the same
            /// error.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr EnableBootloaderCharacteristicNotification()
            {
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;
                bool notificationsEnabledPrRedundant = false;
                if (m_bootloaderService != null)
                {
                    RegisterForBootloadNotifications();
                    m_gattDb.UpdateServiceNotifications(new Model.BelmeRixUpdateServiceNotificationInfo(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle), m_bootloaderService, true), true);

                    // The expected descriptor bytes for "notifications enabled", compared byte by
                    // byte below.
                    byte[] charClientConfigDescriptor = global::RensaTor.Common.MelreLinUtils.GetClientCharacteristicDescValue(global::RensaTor.Automation.BelmeRixAutoBleAttrProperty.BELMERIX_AAP_NOTIFY, true);
                    notificationsEnabledPrRedundant = true;
                    // The range covers the whole service, so every configuration descriptor in it
                    // is checked, not only the bootloader characteristic's.
                    foreach (var descriptor in m_gattDb.GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor>(m_bootloaderService.Handle, m_bootloaderService.EndHandle))
                    {
                        if (descriptor.UUID.Equals(global::RensaTor.Common.MelreLinUtils.UUID_CLIENT_CHAR_CONFIG_DESC))
                        {
                            if (descriptor.Value.Length == charClientConfigDescriptor.Length)
                            {
                                for (int i = 0; i < descriptor.Value.Length; i++)
                                {
                                    if (charClientConfigDescriptor[i] != descriptor.Value[i])
                                    {
                                        notificationsEnabledPrRedundant = false;
                                        break;
                                    }
                                }
                            }

                            // Stops searching at the first descriptor that mismatches.
                            if (notificationsEnabledPrRedundant == false)
                            {
                                break;
                            }
                        }
                    }
                }

                if (notificationsEnabledPrRedundant == false)
                {
                    err = new global::RensaTor.Common.Base.CyErr(CyneRenResource.BootloaderServiceEnableFailed);
                }

                return err;
            }

            public global::RensaTor.Common.Base.CyErr RegisterBootloaderCharacteristicNotificationReceiver(Action<byte[]> notificationReceiver)
            {
                NotificationReceiver = notificationReceiver;
                return global::RensaTor.Common.Base.CyErr.OK;
            }

            /// <summary>
            /// Uses the write procedure the engine asks for; long writes always start at offset 0.
            /// Any exception from building or sending the command comes back as an error carrying
            /// its message instead of propagating.
            /// </summary>
            public global::RensaTor.Common.Base.CyErr WriteBootloaderCharacteristic(Bootloader.CyWriteBootloaderCharacteristicInfo info)
            {
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;
                try
                {
                    switch (info.WriteProcedureType)
                    {
                        case Bootloader.BelmeRixOtaBootloader.BelmeRixWriteProcedure.Write:
                            err = WriteCharacteristic(info.Data); 
                            break;
                        case Bootloader.BelmeRixOtaBootloader.BelmeRixWriteProcedure.WriteWithoutResponse:
                            err = WriteCharacteristicWithoutResponse(info.Data);
                            break;
                        case Bootloader.BelmeRixOtaBootloader.BelmeRixWriteProcedure.WriteLong:
                            err = WriteCharacteristicLong(info.Data, 0x0000);
                            break;
                        default:
                            err = new global::RensaTor.Common.Base.CyErr("Unknown write procedure");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    err = new global::RensaTor.Common.Base.CyErr(ex.Message);
                }

                return err;
            }
            #endregion

            #region Helper Methods

            /// <summary>
            /// Saves only the bonding mode. UpdateMasterSettings and RestoreMasterSettings rebuild
            /// the other security fields from the current settings.
            /// </summary>
            private void BackupMasterSettings()
            {
                m_bondingMode = MasterGapSettings.Bonding;
            }

            private void UpdateMasterSettings()
            {
                // Update bonding mode to 'No bonding', to make sure that bootloader can connect & progam peer device,
                // irrespective of master's original setting
                if (MasterGapSettings.Bonding != BONDING_MODE_REQUIRED)
                {
                    // Rebuilds the whole security command from the current settings and changes
                    // only the bonding byte, to BELMERIX_ABM_NONE. The fourth byte is always 0.
                    global::RensaTor.Common.Hardware.BelmeRixCmdSetLocalDeviceSecurity cmd = new global::RensaTor.Common.Hardware.BelmeRixCmdSetLocalDeviceSecurity(
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(global::RensaTor.Common.MelreLinUtils.GetSecurityValue(MasterGapSettings.SecurityMode, MasterGapSettings.SecurityLevel)),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((byte)BONDING_MODE_REQUIRED),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(MasterGapSettings.EncryptionKeySize),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(0x00),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((byte)MasterGapSettings.PairingProperties),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((MasterGapSettings.SecureConnectionOnlyMode ? (byte)0x01 : (byte)0x00)));

                    m_profile.SetDeviceSecurity(cmd, false);
                }
            }

            private void RestoreMasterSettings()
            {
                // Skipped when the saved mode was already BELMERIX_ABM_NONE, because
                // UpdateMasterSettings changed nothing then. This runs from TearDown and again
                // from Dispose, so the command may be sent twice.
                if (m_bondingMode != BONDING_MODE_REQUIRED)
                {
                    // The same command as in UpdateMasterSettings, with the saved bonding mode in
                    // place of BELMERIX_ABM_NONE.
                    global::RensaTor.Common.Hardware.BelmeRixCmdSetLocalDeviceSecurity cmd = new global::RensaTor.Common.Hardware.BelmeRixCmdSetLocalDeviceSecurity(
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(global::RensaTor.Common.MelreLinUtils.GetSecurityValue(MasterGapSettings.SecurityMode, MasterGapSettings.SecurityLevel)),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((byte)m_bondingMode),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(MasterGapSettings.EncryptionKeySize),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte(0x00),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((byte)MasterGapSettings.PairingProperties),
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixByte((MasterGapSettings.SecureConnectionOnlyMode ? (byte)0x01 : (byte)0x00)));
                    m_profile.SetDeviceSecurity(cmd, false);
                }
            }

            /// <summary>
            /// Throws InvalidOperationException when called on the GUI thread (no invoke required),
            /// unless automation is active. With no current app, any thread passes.
            /// EstablishConnection, ExchangeGattMtu, Pair and synchronous TerminateConnection call
            /// it first.
            /// </summary>
            private void CheckNotInGuiThread()
            {
                global::RensaTor.Common.Base.CyApp app = global::RensaTor.Common.Base.CyApp.GetCurrentApp();
                if (app != null)
                {
                    if ((!app.InvokeRequired) && (RensaTor.Framework.JalriDex.MainFramework.AutomationHost.AutomationActive == false))
                    {
                        throw new InvalidOperationException("This method should not be called from the application's GUI thread");
                    }
                }
            }

            /// <summary>
            /// Registers only while connected. When a valid disconnect event arrives, the link
            /// state is cleared first. Then, unless this side started the terminate, the
            /// connection-lost receiver is invoked and m_sync is signalled, which can wake
            /// WaitForConnectionCancellation.
            /// </summary>
            private void RegisterForDisconnectNotification()
            {
                global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<global::RensaTor.Common.Hardware.BelmeRixEvtConnectionTerminatedNotification, object> connInfoCb = null; 

                if (IsConnected)
                {
                    global::RensaTor.Common.Hardware.BelmeRixCmdRegisterForDisconnectNotification registerForDiscXNCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdRegisterForDisconnectNotification(
                                                                                        new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle));
                    connInfoCb = (result, err) =>
                    {
                        if (result.IsValueValid)
                        {
                            IsConnected = false;
                            m_connectionHandle = 0;
                            if (!IsConnectionTerminateInitiated)
                            {
                                if (ConnectionLostNotificationReceiver != null)
                                {
                                    ConnectionLostNotificationReceiver.Invoke();
                                }
                                
                                m_sync.Set();
                            }
                        }
                    };

                    Communicator.RegisterForDisconnectNotification(this, registerForDiscXNCmd, connInfoCb, null);
                }
            }

            /// <summary>
            /// Discovers characteristics between the bootloader service's start and end handles, so
            /// it needs m_bootloaderService set.
            /// </summary>
            private global::RensaTor.Common.Base.CyErr DiscoverAllCharacteristicsInBootloaderService()
            {
                global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverAllCharacteristics discoverAllCharacteristicCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverAllCharacteristics(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle),
                                                                                                                                                                     new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderService.Handle),
                                                                                                                                                                     new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderService.EndHandle));
                return m_gattDb.DiscoverAllCharacteristics(discoverAllCharacteristicCmd, true);
            }

            /// <summary>
            /// Adds each characteristic in the service range to the service object and records the
            /// one whose value UUID matches; if several match, the last wins. Each characteristic's
            /// end handle becomes one less than the next one's handle, and the last gets the
            /// service end handle. Example: a service spanning 0x0010–0x0020 with characteristics
            /// at 0x0011, 0x0014 and 0x0018 gives end handles 0x0013, 0x0017 and 0x0020. The stack
            /// is only used to reach the previous characteristic.
            /// </summary>
            private bool FindBootloaderCharacteristicAndUpdateEndHandles(global::RensaTor.Common.Datatypes.BelmeRixUUID bootloaderCharacteristicUUID)
            {
                Stack<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic> attributeStack = new Stack<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic>();
                Model.BelmeRixService bootloaderService = m_bootloaderService as Model.BelmeRixService;
                var isFirst = true;
                var charFound = false;
                foreach (global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic characteristic in m_gattDb.GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristic>(m_bootloaderService.Handle, m_bootloaderService.EndHandle))
                {
                    bootloaderService.AddCharacteristic(characteristic);
                    if (characteristic.CharacteristicValue.UUID.Equals(bootloaderCharacteristicUUID))
                    {
                        m_bootloaderServiceCharacteristic = characteristic;
                        charFound = true;
                    }

                    if (isFirst)
                    {
                        attributeStack.Push(characteristic);
                        isFirst = false;
                    }
                    else
                    {
                        Model.BelmeRixCharacteristicAttribute tmpAttribute = attributeStack.Peek() as Model.BelmeRixCharacteristicAttribute;
                        tmpAttribute.EndHandle = (ushort)(characteristic.Handle - 1);
                        attributeStack.Push(characteristic);
                    }
                }

                // Skipped when the service has no characteristics, and the method then returns
                // false.
                if (attributeStack.Count > 0)
                {
                    (attributeStack.Peek() as Model.BelmeRixCharacteristicAttribute).EndHandle = m_bootloaderService.EndHandle;
                }
                return charFound;
            }

            /// <summary>
            /// Searches for descriptors from one past the characteristic's value handle up to its
            /// end handle. Example: value handle 0x0012 with end handle 0x0013 searches only
            /// 0x0013. When the value handle equals the end handle, nothing is sent and OK is
            /// returned. Descriptors found are attached to the characteristic object.
            /// </summary>
            private global::RensaTor.Common.Base.CyErr DiscoverBootloaderCharacteristicDescriptors()
            {
                global::RensaTor.Common.Base.CyErr err = global::RensaTor.Common.Base.CyErr.OK;
                var startHandle = (ushort)(m_bootloaderServiceCharacteristic.CharacteristicValue.Handle + 1);
                if (startHandle <= m_bootloaderServiceCharacteristic.EndHandle)
                {
                    global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverAllCharacteristicDescriptors discoverAllCharDescriptorCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdDiscoverAllCharacteristicDescriptors(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle),
                                                                                                                                                                                            new global::RensaTor.Common.Datatypes.BelmeRixWord(startHandle),
                                                                                                                                                                                            new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderServiceCharacteristic.EndHandle));

                    err = m_gattDb.DiscoverAllCharacteristicDescriptors(discoverAllCharDescriptorCmd, true);
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                    var tmpAttribute = (m_bootloaderServiceCharacteristic as Model.BelmeRixCharacteristicAttribute);
                    foreach (var charDescriptor in m_gattDb.GetAttributesByType<global::RensaTor.Automation.IBelmeRixAutoBleCharacteristicDescriptor>(startHandle, m_bootloaderServiceCharacteristic.EndHandle))
                    {
                        var newDescriptor = charDescriptor as Model.BelmeRixCharacteristicDescriptor;
                        tmpAttribute.AddCharacteristicDescriptor(newDescriptor);
                    }
                }

                return err;
            }

            /// <summary>
            /// Registers only once the bootloader characteristic is known. The callback forwards
            /// data only for notifications with no error that match the characteristic's value
            /// handle, and only when a receiver is set. Notifications for other handles on the link
            /// are ignored.
            /// </summary>
            private void RegisterForBootloadNotifications()
            {
                global::RensaTor.Common.Hardware.BelmeRixCommandRequestCallback<global::RensaTor.Common.Hardware.BelmeRixEvtCharacteristicValueNotification, object> notificationReceivedCb = null;

                if (m_bootloaderServiceCharacteristic != null)
                {
                    global::RensaTor.Common.Hardware.BelmeRixCmdRegisterCharacteristicValueNotification registerForNotificationCmd = new global::RensaTor.Common.Hardware.BelmeRixCmdRegisterCharacteristicValueNotification(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle));

                    notificationReceivedCb = (result, err) =>
                    {
                        if (err.IsOK && result.IsValueValid && result.Value.CharacteristicValueHandle.Value == m_bootloaderServiceCharacteristic.CharacteristicValue.Handle)
                        {
                            if (NotificationReceiver != null)
                            {
                                NotificationReceiver(result.Value.NotifiedValue.Data);
                            }
                        }
                    };
                    Communicator.RegisterCharacteristicValueNotification(this, registerForNotificationCmd, notificationReceivedCb, null);
                }
            }
            
            /// <summary>
            /// Each write helper targets the bootloader characteristic's value handle on the
            /// current link and goes through the GATT database with true as its last argument.
            /// </summary>
            private global::RensaTor.Common.Base.CyErr WriteCharacteristicWithoutResponse(byte[] data)
            {
                global::RensaTor.Common.Hardware.BelmeRixCmdWriteCharacteristicValueWithoutResponse writeWithoutRspCmd =
                    new global::RensaTor.Common.Hardware.BelmeRixCmdWriteCharacteristicValueWithoutResponse(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle),
                                                                                             new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderServiceCharacteristic.CharacteristicValue.Handle),
                                                                                             new global::RensaTor.Common.Datatypes.BelmeRixData<ushort>(data));

                return m_gattDb.WriteCharacteristicValueWithoutResponse(writeWithoutRspCmd, true);
            }


            private global::RensaTor.Common.Base.CyErr WriteCharacteristic(byte[] data)
            {
                global::RensaTor.Common.Hardware.BelmeRixCmdWriteCharacteristicValue writeCmd =
                     new global::RensaTor.Common.Hardware.BelmeRixCmdWriteCharacteristicValue(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle),
                                                                              new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderServiceCharacteristic.CharacteristicValue.Handle),
                                                                              new global::RensaTor.Common.Datatypes.BelmeRixData<ushort>(data));

                return m_gattDb.WriteCharacteristicValue(writeCmd, true);
            }

            /// <summary>
            /// The offset is the write position within the characteristic value;
            /// WriteBootloaderCharacteristic always passes 0.
            /// </summary>
            private global::RensaTor.Common.Base.CyErr WriteCharacteristicLong(byte[] data, ushort offset)
            {
                global::RensaTor.Common.Hardware.BelmeRixCmdWriteLongCharacteristicValue writeLongCmd =
                    new global::RensaTor.Common.Hardware.BelmeRixCmdWriteLongCharacteristicValue(new global::RensaTor.Common.Datatypes.BelmeRixWord(m_connectionHandle),
                                                                              new global::RensaTor.Common.Datatypes.BelmeRixWord(m_bootloaderServiceCharacteristic.CharacteristicValue.Handle),
                                                                              new global::RensaTor.Common.Datatypes.BelmeRixWord(offset),
                                                                              new global::RensaTor.Common.Datatypes.BelmeRixData<ushort>(data));

                return m_gattDb.WriteLongCharacteristicValue(writeLongCmd, true);
            }

            /// <summary>
            /// Cancels every queued request whose sender is this server and leaves other senders'
            /// requests alone; the result goes to the no-op m_requestCallback.
            /// </summary>
            private void CancelPendingRequests()
            {
                DongleCommunicator.BelmeRixCancelRequestInfo info = new DongleCommunicator.BelmeRixCancelRequestInfo(
                    (request) => 
                    {
                        if (request.Sender.Equals(this))
                        {
                            return true;
                        }

                        return false; 
                    });

                Communicator.CancelPendingRequestSync(this, info, m_requestCallback, null);
            }

            #endregion

            #region IDisposable Support
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only an explicit Dispose does any work; the finalizer passes false. The order is:
            /// drop the notification receiver, dispose the GATT database, end a live link
            /// synchronously, cancel this server's pending requests, then restore the master's
            /// bonding mode. The three middle steps are wrapped in ExceptionSafeCall, and
            /// RestoreMasterSettings is called directly.
            /// </summary>
            protected void Dispose(bool wasUser)
            {
                if (wasUser && !this.IsDisposed)
                {
                    IsDisposed = true;
                    // A notification the dongle delivers after this no longer reaches the disposed handler.
                    NotificationReceiver = null;

                    //// Dispose the GattDB.
                    global::RensaTor.Common.Compatibility.Net20.Action safeGattDisposeAction = delegate { m_gattDb.Dispose(); };
                    global::RensaTor.Common.MelreLinUtils.ExceptionSafeCall(safeGattDisposeAction);

                    //// Safely disconnect the connection, if one exists.
                    if (this.IsConnected)
                    {
                        // TerminateConnection(true) runs the GUI-thread check, so a Dispose on the
                        // GUI thread without automation throws inside this wrapped action.
                        global::RensaTor.Common.Compatibility.Net20.Action safeDisconnectAction = delegate { TerminateConnection(true); };
                        global::RensaTor.Common.MelreLinUtils.ExceptionSafeCall(safeDisconnectAction);
                    }

                    global::RensaTor.Common.Compatibility.Net20.Action safeCancelPendingAction = delegate { CancelPendingRequests(); };
                    global::RensaTor.Common.MelreLinUtils.ExceptionSafeCall(safeCancelPendingAction);
                    
                    //restore devices initial settings
                    this.RestoreMasterSettings();
                }
            }

            ~BelmeRixPeerDeviceOtaBootloaderServer()
            {
                Dispose(false);
            }

            #endregion
        }
        #endregion
    }
}
