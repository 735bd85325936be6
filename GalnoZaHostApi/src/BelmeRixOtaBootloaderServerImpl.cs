/*
 * Drives one BLE peer for an over-the-air bootloader. It connects, cancels or drops the link
 * through an IBelmeRixMgr and hands bootloader operations to a GalnoZaTarget created on connect.
 * The manager reports results asynchronously through the nested callback adapter, whose delegate
 * slots are filled per operation, and the public methods block on AutoResetEvents until those
 * callbacks arrive. EstablishConnection must succeed before any target method is used, because the
 * target exists only after the connected callback. State read by both caller and callback threads
 * is kept behind m_lock, and the shared m_sync event is signalled by a successful cancel and by
 * every disconnect.
 */
using System;
using System.Threading;
using RensaTor.Bootloader;
using RensaTor.Common.Base;
using RensaTor.DongleCommunicator.API;
using BelmeRixBdAddr = RensaTor.Common.Datatypes.BelmeRixBdAddr;

namespace GalnoZaHostApi
{
    internal class BelmeRixOtaBootloaderServerImpl : IBelmeRixOtaBootloaderServer, IDisposable
    {
        /// <summary>
        /// Milliseconds passed to WaitOne, so WaitForConnectionCancellation gives up after 5
        /// seconds.
        /// </summary>
        private const int CANCEL_CONNECTION_WAIT_TIMEOUT = 5000;

        /// <summary>
        /// Guards the flags, receivers and termination status, which the caller's thread and the
        /// manager's callback thread both touch.
        /// </summary>
        private readonly object m_lock = new object();

        private IBelmeRixMgr m_bleMgr;
        private BelmeRixMgrCbImpl m_bleMgrCb;
        private CyUpdateFirmwareInfo m_firmwareUpdateInfo;
        private GalnoZaCallback m_bootloaderCb;
        private GalnoZaTarget m_target;
        private bool m_isConnected;

        /// <summary>
        /// Set by CancelConnection; until it is true, WaitForConnectionCancellation returns false
        /// without waiting.
        /// </summary>
        private bool m_connectionCancelInitiated;
        private RensaTor.Common.Compatibility.Net20.Action m_connectionLostNotificationReceiver;
        /// <summary>
        /// Lets the disconnect handler tell a disconnect requested by TerminateConnection from an
        /// unexpected link loss.
        /// </summary>
        private bool m_terminateInitiated;
        
        private Action<byte[]> m_notificationReceiver;

        /// <summary>
        /// Shared by the cancel and disconnect paths; CancelConnection, TerminateConnection and the
        /// disconnect handler all use this one event, so any of them can release a waiter.
        /// </summary>
        private AutoResetEvent m_sync;
        /// <summary>
        /// Written by the disconnect handler and read by TerminateConnection after its wait, both
        /// under m_lock.
        /// </summary>
        private CyStatus m_terminationStatus;

        private RensaTor.Common.Compatibility.Net20.Action ConnectionLostNotificationReceiver
        {
            set
            {
                lock (m_lock)
                {
                    m_connectionLostNotificationReceiver = value;
                }
            }
            get
            {
                // Copies the delegate under the lock so the caller can invoke it outside the lock
                // without holding m_lock during user code.
                RensaTor.Common.Compatibility.Net20.Action receiver;
                lock (m_lock)
                {
                    receiver = m_connectionLostNotificationReceiver;
                }
                return receiver;
            }
        }

        private Action<byte[]> NotificationReceiver
        {
            set
            {
                lock (m_lock)
                {
                    m_notificationReceiver = value;
                }
            }
            get
            {
                Action<byte[]> receiver;
                lock (m_lock)
                {
                    receiver = m_notificationReceiver;
                }
                return receiver;
            }
        }

        /// <summary>
        /// True only between TerminateConnection issuing Disconnect and the disconnect callback
        /// consuming it.
        /// </summary>
        private bool IsConnectionTerminateInitiated 
        {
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
            get 
            {
                bool initiated;
                lock (m_lock)
                {
                    initiated = m_terminateInitiated;
                }
                return initiated;
            }
        }

        public BelmeRixOtaBootloaderServerImpl(IBelmeRixMgr bleMgr, CyUpdateFirmwareInfo firmwareUpdateInfo,
                                            GalnoZaCallback bootloaderCb)
        {
            m_bleMgr = bleMgr;
            m_firmwareUpdateInfo = firmwareUpdateInfo;
            m_bootloaderCb = bootloaderCb;
            m_bleMgrCb = new BelmeRixMgrCbImpl();
            // After registration, manager events reach the adapter, which drops any event whose
            // handler slot is still null.
            m_bleMgr.RegisterBleMgrCallback(m_bleMgrCb);

            // The disconnect handler is installed once here and stays for the object's life,
            // unlike the connect and cancel handlers, which are set per call.
            RegisterForDeviceDisconnect();

            m_target = null;
            m_sync = new AutoResetEvent(false);
        }

        public bool IsConnected
        {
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
            get
            {
                bool connected;
                lock (m_lock)
                {
                    connected = m_isConnected;
                }
                return connected;
            }
        }

        public bool IsConnectionCancelInitiated 
        {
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
            get 
            {
                bool initiated;
                lock (m_lock)
                {
                    initiated = m_connectionCancelInitiated;
                }
                return initiated;
            }
        }

        public UInt16 NegotiatedGattMtuSize
        {
            get
            {
                return m_target.NegotiatedGattMtuSize;
            }
        }

        public void Setup()
        {
            if (null != m_bootloaderCb)
            {
                m_bootloaderCb.Setup();
            }
        }

        public void TearDown()
        {
            if (null != m_bootloaderCb)
            {
                m_bootloaderCb.TearDown();
            }
        }

        public CyErr EstablishConnection(BelmeRixBdAddr peerDeviceAddress)
        {
            CyErr result = CyErr.OK;
            ZalbeVoErr apiError = ZalbeVoErr.OK;
            // A local event per call keeps connect signalling apart from m_sync, which cancel and
            // disconnect share.
            AutoResetEvent sync = new AutoResetEvent(false);

            try
            {
                CyStatus connectStatus = CyStatus.BLE_STATUS_OK;
                // Runs on the callback thread; it stores the target and sets IsConnected before
                // signalling, so both are in place when the waiting caller resumes.
                m_bleMgrCb.ConnectedHandler = (result_, status) =>
                {
                    if (status != CyStatus.BLE_STATUS_OK)
                    {
                        connectStatus = status;
                    }
                    else
                    {
                        // Device is connected.
                        m_target = new GalnoZaTarget(result_.Device);
                        IsConnected = true;

                        if (null != m_bootloaderCb)
                        {
                            m_bootloaderCb.OnConnectedToBootloaderTarget(m_target);
                        }
                    }
                    // Signalled on failure as well as success, so the caller is released in both
                    // cases and then checks connectStatus.
                    sync.Set();
                };

                CyConnectInfo connectInfo = new CyConnectInfo(BelmeRixApiUtils.ConvertToBdAddress(peerDeviceAddress),
                                                              m_firmwareUpdateInfo.ConnectionSettings);
                apiError = m_bleMgr.Connect(connectInfo);
                if (apiError.IsOK)
                {
                    // Waits with no timeout, so the call blocks until the manager reports
                    // OnConnected.
                    sync.WaitOne();
                    // If connect failed, report as failure.
                    if (connectStatus != CyStatus.BLE_STATUS_OK)
                    {
                        // For example, a failed status becomes an error built from that status's
                        // name, which the finally block converts to a CyErr.
                        apiError = new ZalbeVoErr(connectStatus.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                apiError = new ZalbeVoErr(e);
            }
            finally
            {
                if (apiError.IsNotOK)
                {
                    result = BelmeRixApiUtils.ConvertFromApiErr(apiError);
                }

                // Clearing the handler makes any late OnConnected after this call returns a no-op.
                m_bleMgrCb.ConnectedHandler = null;
            }
            return result;
        }

        public CyErr CancelConnection()
        {
            CyErr result = CyErr.OK;

            // Set before the request so a waiter in WaitForConnectionCancellation will block even
            // if it starts before the callback fires.
            IsConnectionCancelInitiated = true;
            m_bleMgrCb.CancelledHandler = (status) =>
            {
                // Only an OK status signals; after a failed cancel the waiter times out after 5000
                // ms and gets false, unless a disconnect sets m_sync first.
                if (CyStatus.BLE_STATUS_OK == status)
                {
                    m_sync.Set();
                }
            };

            // Cancels the address held in the firmware update info, not the address given to
            // EstablishConnection.
            ZalbeVoErr error = m_bleMgr.CancelConnection(m_firmwareUpdateInfo.PeerDeviceAddress);
            if (error.IsNotOK)
            {
                result = BelmeRixApiUtils.ConvertFromApiErr(error);
            }

            return result;
        }

        public bool WaitForConnectionCancellation()
        {
            bool connectionCancelled = false;
            if (IsConnectionCancelInitiated)
            {
                // True when m_sync is signalled within the timeout, either by the cancel callback
                // or by a disconnect.
                connectionCancelled = m_sync.WaitOne(CANCEL_CONNECTION_WAIT_TIMEOUT);
            }
            return connectionCancelled;
        }

        public CyErr RegisterConnectionLostNotificationReceiver(RensaTor.Common.Compatibility.Net20.Action receiver)
        {
            // Replaces any earlier receiver; passing null stops connection-loss notices.
            ConnectionLostNotificationReceiver = receiver;
            return CyErr.OK;
        }

        /// <summary>
        /// Returns OK without a disconnect when not connected. With sync, waits for the
        /// disconnect callback with no timeout and reports its status.
        /// </summary>
        public CyErr TerminateConnection(bool sync)
        {
            ZalbeVoErr error = ZalbeVoErr.OK;

            // Drops a signal that no one waited for, so the wait below ends only on this
            // disconnect. Done before IsConnected is read, so a disconnect that completes in
            // between still ends the wait.
            if (sync)
            {
                m_sync.Reset();
            }

            if (IsConnected)
            {
                // Raised before Disconnect is issued; if the callback arrived before the flag was
                // set, the handler would treat the disconnect as a link loss and never store the
                // termination status.
                IsConnectionTerminateInitiated = true;
                error = m_bleMgr.Disconnect(m_target.PeerDevice);
                if (error.IsOK)
                {
                    if (sync)
                    {
                        // No timeout: returns only once the disconnect handler sets m_sync.
                        m_sync.WaitOne();
                        CyStatus terminationStatus = CyStatus.BLE_STATUS_OK;
                        lock (m_lock)
                        {
                            // When sync is false, this status is never read, and the result
                            // reflects only whether Disconnect was accepted.
                            terminationStatus = m_terminationStatus;
                        }
                        if (terminationStatus != CyStatus.BLE_STATUS_OK)
                        {
                            error = new ZalbeVoErr(terminationStatus.ToString());
                        }
                    }
                }
            }
            return BelmeRixApiUtils.ConvertFromApiErr(error);
        }

        /// <summary>
        /// This method and the forwarding methods below use m_target, which is null until
        /// EstablishConnection succeeds and again after Dispose.
        /// </summary>
        public CyErr ExchangeGattMtu(UInt16 gattMtuToBeNegotiated)
        {
            return m_target.ExchangeGattMtu(gattMtuToBeNegotiated);
        }

        public CyErr Pair()
        {
            // Pairing uses the pair settings from the firmware update info given to the
            // constructor.
            return m_target.Pair(m_firmwareUpdateInfo.PairSettings);
        }

        public bool IsBootloaderServiceAvailable(RensaTor.Common.Datatypes.BelmeRixUUID bootloaderServiceUUID)
        {
            return m_target.IsBootloaderServiceAvailable(bootloaderServiceUUID);
        }

        public CyErr DiscoverBootloaderCharacteristicAndDescriptors(RensaTor.Common.Datatypes.BelmeRixUUID bootloaderCharacteristicUUID)
        {
            return m_target.DiscoverBootloaderCharacteristicAndDescriptors(bootloaderCharacteristicUUID);
        }

        public bool IsWriteWithoutResponseSupported() 
        {
            return m_target.IsWriteWithoutResponseSupported();
        }

        public CyErr EnableBootloaderCharacteristicNotification()
        {
            return m_target.EnableBootloaderCharacteristicNotification();
        }

        public CyErr RegisterBootloaderCharacteristicNotificationReceiver(Action<byte[]> notificationReceiver)
        {
            return m_target.RegisterBootloaderCharacteristicNotificationReceiver(notificationReceiver);
        }

        public CyErr WriteBootloaderCharacteristic(CyWriteBootloaderCharacteristicInfo info)
        {
            return m_target.WriteBootloaderCharacteristic(info);
        }

        private void RegisterForDeviceDisconnect()
        {
            // Runs on the callback thread for every disconnect, whether requested or not.
            m_bleMgrCb.DisconnectHandler = (deviceAddress, status) =>
            {
                // Cleared first, so TerminateConnection sees not connected once the link is gone.
                IsConnected = false;
                // A requested disconnect stores its status and consumes the flag, so the next
                // unexpected drop reaches the connection-lost receiver.
                if (IsConnectionTerminateInitiated)
                {
                    lock (m_lock)
                    {
                        m_terminationStatus = status;
                    }
                    IsConnectionTerminateInitiated = false;
                }
                else
                {
                    // Reads a snapshot through the locked getter, so a receiver cleared
                    // concurrently is either called once or not at all.
                    RensaTor.Common.Compatibility.Net20.Action receiver = ConnectionLostNotificationReceiver;
                    if (null != receiver)
                    {
                        receiver();
                    }
                }
                // Always signalled; it releases TerminateConnection's wait and can also end a
                // pending cancellation wait.
                m_sync.Set();
            };
        }

        public void Dispose()
        {
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With wasUser true, clears the receivers under the lock because the callback thread reads
        /// them, then drops the other references. The finalizer passes false and touches nothing.
        /// </summary>
        public void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_notificationReceiver = null;
                    m_connectionLostNotificationReceiver = null;
                }

                m_bleMgr = null;
                m_bleMgrCb = null;
                m_firmwareUpdateInfo = null;
                m_bootloaderCb = null;
                m_target = null;
            }
        }

        /// <summary>
        /// Reached only if Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~BelmeRixOtaBootloaderServerImpl()
        {
            Dispose(false);
        }

        /// <summary>
        /// Turns the manager's virtual callbacks into settable delegate slots so each operation can
        /// install and remove its own handler.
        /// </summary>
        private class BelmeRixMgrCbImpl : BelmeRixMgrCallback
        {
            public RensaTor.Common.Compatibility.Net20.Action<CyConnectResult , CyStatus> ConnectedHandler { get; set; }

            public Action<CyStatus> CancelledHandler { get; set; }

            public RensaTor.Common.Compatibility.Net20.Action<BelmeRixBdAddress, CyStatus> DisconnectHandler { get; set; }

            public override void OnConnected(CyConnectResult result, CyStatus status)
            {
                // A null slot means no operation is listening, and the event is ignored.
                if (null != ConnectedHandler)
                {
                    ConnectedHandler(result, status);
                }
            }

            public override void OnCancelled(CyStatus status)
            {
                if (null != CancelledHandler)
                {
                    CancelledHandler(status);
                }
            }

            public override void OnDisconnected(BelmeRixBdAddress deviceAddress, CyStatus status)
            {
                if (null != DisconnectHandler)
                {
                    DisconnectHandler(deviceAddress, status);
                }
            }
        }
    }
}
