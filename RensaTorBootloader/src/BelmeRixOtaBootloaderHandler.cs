using System;
using System.Collections.Generic;
using System.Threading;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// BelmeRixOtaBootloaderHandler class which implements the IBelmeRixBootTransportHandler and ICyUpdateHandler required by the GalnoZa
    /// to bootload a remote BLE device through its OTA bootloader service.
    /// </summary>
    public class BelmeRixOtaBootloaderHandler : IBelmeRixBootTransportHandler, BelmeRixOtaBootloader.ICyUpdateHandler, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Also the minimum negotiated MTU required for the custom service.
        /// </summary>
        private const UInt16 REQUIRED_MAX_TRANSFER_SIZE = 144;
        private const int READ_WAIT_TIMEOUT = 5000;       // in milliseconds

        // Service UUIDs
        private static readonly BelmeRixUUID OLD_BOOTLOADER_SERVICE_UUID = new BelmeRixUUID(new byte[] { 0x31, 0x01, 0x9B, 0x5F, 0x80, 0x00, 0x00, 0x80, 0x00, 0x10, 0x00, 0x00, 0x00, 0x00, 0x05, 0x00 });
        private static readonly BelmeRixUUID BOOTLOADER_SERVICE_UUID = new BelmeRixUUID(new byte[] { 0x1B, 0xC5, 0xD5, 0xA5, 0x02, 0x00, 0xF4, 0xAB, 0xE4, 0x11, 0xCE, 0xF8, 0x00, 0x00, 0x06, 0x00 });    // Native bootloader service
        private static readonly BelmeRixUUID BOOTLOADER_CHARACTERISTIC_UUID = new BelmeRixUUID(new byte[] { 0x1B, 0xC5, 0xD5, 0xA5, 0x02, 0x00, 0xF4, 0xAB, 0xE4, 0x11, 0xCE, 0xF8, 0x01, 0x00, 0x06, 0x00 });    // Native bootloader characteristic

        private CyBootloaderStatus m_bootloaderStatus;
        private IBelmeRixOtaBootloaderCallback m_cb;
        private IBelmeRixOtaBootloaderServer m_otaBootloaderServer;
        private BelmeRixOtaBootloaderInfo m_otaBootloaderInfo;
        private BelmeRixSyncQueue<byte[]> m_notifications;
        private bool m_isConnectionLost;
        private bool m_writeWithoutResponseSupported;
        private AutoResetEvent m_sync;
        BootloaderServiceType m_bootloaderServiceType;

        /// <summary>
        /// Getter property for Current bootloader status
        /// </summary>
        private CyBootloaderStatus CurrentBootloaderStatus
        {
            get { lock (m_lock) { return m_bootloaderStatus; } }
            set { lock (m_lock) { m_bootloaderStatus = value; } }
        }

        /// <summary>
        /// Getter property to know if connection is lost during bootloading
        /// </summary>
        public bool IsConnectionLost
        {
            get { lock (m_lock) { return m_isConnectionLost; } }
            private set { lock (m_lock) { if (m_isConnectionLost != value) { m_isConnectionLost = value; } } }
        }

        /// <summary>
        /// getter property to know if peer device supports write without response operation
        /// </summary>
        private bool SupportsFastBootloading
        {
            // Fast writes need both the native service and write-without-response support on the
            // peer. The custom service never takes this path.
            get { return m_writeWithoutResponseSupported && (m_bootloaderServiceType == BootloaderServiceType.NATIVE_BOOTLOADER_SERVICE); }
        }
        #endregion Private Members

        private readonly object m_lock = new object();

        #region Public APIs
        /// <summary>
        /// Constructor to initiate the object
        /// </summary>
        /// <param name="otaBootloaderInfo">BelmeRixOtaBootloaderInfo object details</param>
        public BelmeRixOtaBootloaderHandler(BelmeRixOtaBootloaderInfo otaBootloaderInfo)
        {
            m_otaBootloaderInfo = otaBootloaderInfo;
            m_otaBootloaderServer = m_otaBootloaderInfo.OtaBootloaderServer;
            m_cb = m_otaBootloaderInfo.OtaBootloaderCallback;
            m_writeWithoutResponseSupported = false;
            m_sync = new AutoResetEvent(false);
            m_notifications = new BelmeRixSyncQueue<byte[]>();
            m_bootloaderServiceType = BootloaderServiceType.NONE;
        }

        /// <summary>
        /// Specifies the transport handler's maximum transfer size
        /// </summary>
        public int MaxTransferSize
        {
            get
            {
                // Fixed at REQUIRED_MAX_TRANSFER_SIZE; it does not follow the negotiated MTU.
                return REQUIRED_MAX_TRANSFER_SIZE;
            }
        }

        /// <summary>
        /// Implementation of ChannelConnect call to connect to associated BLE device's Bootloader service
        /// </summary>
        /// <returns>CyErr object providing the error code and the error message as defined in GalnoZaResources file.</returns>
        public CyErr ChannelConnect()
        {
            CyErr errResult = CyErr.OK;

            try
            {
                // Setup runs before any other server call in the connection sequence.
                m_otaBootloaderServer.Setup();

                // Establish connection with the remote BLE device
                errResult = EstablishConnection();
                if (errResult.IsNotOK)
                {
                    return errResult;
                }

                // Check for 'Cancel connection' option to abort further if required
                if (m_otaBootloaderServer.IsConnectionCancelInitiated)
                {
                    if (m_otaBootloaderServer.WaitForConnectionCancellation())
                    {
                        errResult = new CyErr(GalnoZaResources.BootloaderConnectionCancelled);
                    }
                    else
                    {
                        errResult = new CyErr(GalnoZaResources.BootloaderCancelConnectionFailed);
                    }
                    return errResult;
                }

                // Register for connection lost notification
                errResult = m_otaBootloaderServer.RegisterConnectionLostNotificationReceiver(ConnectionLostNotificationReceiver);
                if (errResult.IsNotOK)
                {
                    return errResult;
                }

                // Exchange GATT MTU
                errResult = ExchangeGattMtu();
                if (errResult.IsNotOK)
                {
                    return errResult;
                }

                // Initiate pairing operation
                errResult = Pair();
                if (errResult.IsNotOK)
                {
                    return errResult;
                }

                // Discover Bootloader service
                if (DiscoverBootloaderService())
                {
                    // Check for GATT MTU size requirements.
                    if (!MeetsGattMtuRequirements())
                    {
                        return new CyErr(GalnoZaResources.BootloaderErrorInsufficientGattMtuSize);
                    }

                    errResult = DiscoverBootloaderCharacteristicAndDescriptors();
                    if (errResult.IsNotOK)
                    {
                        // Any discovery error is replaced by the service-not-found message, so the
                        // server's own message is not passed on.
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorBootloaderServiceNotFound);
                        return errResult;
                    }

                    // Store Bootloader service supported features
                    if (m_otaBootloaderServer.IsWriteWithoutResponseSupported())
                    {
                        // The flag is only set to true here; it starts false in the constructor
                        // and decides in WriteData whether fast writes are used.
                        m_writeWithoutResponseSupported = true;
                    }

                    // Enable notification.
                    m_otaBootloaderServer.RegisterBootloaderCharacteristicNotificationReceiver(BootloaderCharacteristicNotificationReceiver);
                    errResult = EnableBootloaderCharacteristicNotification(); ;
                }
                else
                {
                    errResult = new CyErr(GalnoZaResources.BootloaderServiceNotFound);
                }

            }
            catch (Exception e)
            {
                // Only the exception message is kept; the exception type and stack are dropped.
                errResult = new CyErr(e.Message);
            }

            return errResult;
        }

        /// <summary>
        /// Implementation of ChannelDisconnect to terminate the connection
        /// </summary>
        /// <returns>CyErr object providing the error code and the error message as defined in GalnoZaResources file.</returns>
        public CyErr ChannelDisconnect()
        {
            return m_otaBootloaderServer.TerminateConnection(true);
        }

        /// <summary>
        /// Implementation of ReadData call to read response from device
        /// </summary>
        /// <param name="addr">Not currently used</param>
        /// <param name="size">Not currently used</param>
        /// <param name="result">Data to be readback from the device</param>
        /// <returns>Boot_Err_NO_ERROR if the read is successful</returns>
        public CyErr ReadData(int addr, int size, ref byte[] result)
        {
            CyErr errResult = CyErr.OK;

            try
            {
                byte[] notifData = null;

                // Wait till next notification to be received
                if (m_sync.WaitOne(READ_WAIT_TIMEOUT))
                {
                    // Check for connection status
                    if (!IsConnectionLost)
                    {
                        // Get the notification data
                        if (m_notifications.TryDequeue(out notifData))
                        {
                            result = notifData;
                        }
                    }
                }

                // Update error code in case of error
                if (notifData == null)
                {
                    errResult = new CyErr(GalnoZaResources.BootloaderReadDataTimeout);
                }
            }
            catch (Exception e)
            {
                errResult = new CyErr(e.Message);
            }
            return errResult;
        }

        /// <summary>
        /// Implementation of WriteData call to write data to device
        /// </summary>
        /// <param name="addr">Not currently used</param>
        /// <param name="data">Data to be written to the device</param>
        /// <returns>Boot_Err_NO_ERROR if the write is successful</returns>
        public CyErr WriteData(int addr, byte[] data)
        {
            CyErr errResult = CyErr.OK;

            try
            {
                int writeProcedureType = CyWriteBootloaderCharacteristicInfo.UNKNWON_WRITE_PROCEDURE;
                switch (m_bootloaderServiceType)
                {
                    case BootloaderServiceType.CUSTOM_BOOTLOADER_SERVICE:
                        // The custom service always writes without response, at any data length.
                        writeProcedureType = CyWriteBootloaderCharacteristicInfo.WRITE_CHARACTERISTIC_WITHOUT_RESPONSE;
                        break;
                    case BootloaderServiceType.NATIVE_BOOTLOADER_SERVICE:
                        if (SupportsFastBootloading)
                        {
                            errResult = WriteDataForFastBootloading(data);
                            return errResult;
                        }
                        else
                        {
                            // A plain write is used when the data fits in the negotiated MTU minus 3,
                            // otherwise a long write. With an MTU of 23 the limit is 20 bytes, so
                            // 20 bytes go in a plain write and 21 bytes in a long write.
                            writeProcedureType = GetMaxTransferSizeForNegotiatedMtu() >= data.Length ? CyWriteBootloaderCharacteristicInfo.WRITE_CHARACTERISTIC : CyWriteBootloaderCharacteristicInfo.WRITE_LONG_CHARACTERISTIC;
                        }
                        break;
                    case BootloaderServiceType.NONE:
                    default:
                        errResult = new CyErr(GalnoZaResources.BootloaderServiceNotFound);
                        break;
                }

                // The unknown procedure means no write was chosen, and the service-not-found error
                // set above is returned unchanged.
                if (writeProcedureType != CyWriteBootloaderCharacteristicInfo.UNKNWON_WRITE_PROCEDURE)
                {
                    // Perform write operation
                    errResult = m_otaBootloaderServer.WriteBootloaderCharacteristic(new CyWriteBootloaderCharacteristicInfo(writeProcedureType, data));
                }

            }
            catch (Exception e)
            {
                errResult = new CyErr(e.Message);
            }

            return errResult;
        }

        /// <summary>
        /// Implementation of ProgressUpdate to receive progress of bootloading
        /// </summary>
        /// <param name="progressPercentage">Progress completion percentage</param>
        public void ProgressUpdate(int progressPercentage)
        {
            // Progress is not reported while aborting, so ACTION_ABORTING stays current and
            // ActionFinished can report the run as aborted.
            if (CurrentBootloaderStatus != CyBootloaderStatus.ACTION_ABORTING)
            {
                CyBootloaderStatus oldStatus = CurrentBootloaderStatus;
                // The first progress call moves the status to ACTION_IN_PROGRESS, which
                // HandleAbort uses to leave the abort to the bootloader.
                CurrentBootloaderStatus = CyBootloaderStatus.ACTION_IN_PROGRESS;
                m_cb.OnStatusChanged(new CyBootloaderStatusChangedEventArgs(m_otaBootloaderInfo.PeerDeviceAddress, oldStatus, CurrentBootloaderStatus, progressPercentage));
            }
        }

        /// <summary>
        /// Implementation of ActionFinished to receive bootloading done notification
        /// </summary>
        /// <param name="errorCode">Error code as per the BOOT_ERR_* enum</param>
        public void ActionFinished(int errorCode, long elapsedTimeInMilliSeconds)
        {
            CyErr errResult = CyErr.OK;
            CyBootloaderStatus oldStatus = CurrentBootloaderStatus;

            // Update bootloader status base on the bootloading outcome
            if (errorCode == 0)
            {
                CurrentBootloaderStatus = CyBootloaderStatus.ACTION_COMPLETED;
            }
            else if (IsConnectionLost)
            {
                CurrentBootloaderStatus = CyBootloaderStatus.PEER_DEVICE_CONNECTION_LOST;
                errResult = new CyErr(GalnoZaResources.BootloaderErrorPeerDeviceDisconnected);
            }
            else
            {
                // The status current at failure tells which step broke. Each step in
                // ChannelConnect announces its status before running, and a failure leaves that
                // status in place, so it is mapped here to the matching failed status and message.
                // Reordering those steps or their statuses changes the reported error.
                switch (oldStatus)
                {
                    case CyBootloaderStatus.AUTHENTICATION_INITIATED:
                        CurrentBootloaderStatus = CyBootloaderStatus.AUTHENTICATION_FAILED;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorAuthenticationFailed);
                        break;
                    case CyBootloaderStatus.DISCOVERING_BOOTLOADER_SERIVCE_ATTRIBUTES:
                        CurrentBootloaderStatus = CyBootloaderStatus.DISCOVER_BOOTLOADER_SERVICE_FAILED;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorServiceDiscoveryFailed);
                        break;
                    case CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION:
                        CurrentBootloaderStatus = CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION_FAILED;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorServiceNotificationEnableFailed);
                        break;
                    case CyBootloaderStatus.ESTABLISHING_CONNECTION:
                        CurrentBootloaderStatus = CyBootloaderStatus.CONNECTION_ESTABLISH_FAILED;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorFailedEstablishConnection);
                        break;
                    case CyBootloaderStatus.CHECKING_FOR_BOOTLOADER_SERVICE:
                        CurrentBootloaderStatus = CyBootloaderStatus.BOOTLOADER_SERVICE_NOT_FOUND;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorBootloaderServiceNotFound);
                        break;
                    case CyBootloaderStatus.CHECKING_FOR_GATT_MTU_SIZE_REQUIREMENTS:
                        CurrentBootloaderStatus = CyBootloaderStatus.INSUFFICIENT_GATT_MTU_SIZE;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorInsufficientGattMtuSize);
                        break;
                    case CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE:
                        CurrentBootloaderStatus = CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE_FAILED;
                        errResult = new CyErr(GalnoZaResources.BootloaderErrorExchangeGattMtuFailed);
                        break;
                    // Only a failure during image transfer gets the detailed message derived from
                    // the bootloader error code.
                    case CyBootloaderStatus.ACTION_IN_PROGRESS:
                        // Encountered error in the middle! Inform detailed error description message to client
                        CurrentBootloaderStatus = CyBootloaderStatus.ACTION_FAILED;
                        errResult = new CyErr(GalnoZaUtils.GetErrorMessage(errorCode));
                        break;
                    case CyBootloaderStatus.ACTION_ABORTING:
                        CurrentBootloaderStatus = CyBootloaderStatus.ACTION_ABORTED;
                        errResult = new CyErr(GalnoZaResources.BootloaderAborted);
                        break;
                    default:
                        // Above given failure cases should be handled earlier. Other failure cases go here.
                        errResult = new CyErr(GalnoZaUtils.GetErrorMessage(errorCode));
                        CurrentBootloaderStatus = CyBootloaderStatus.ACTION_FAILED;
                        break;
                }
            }

            // Notify received event details to client
            m_cb.OnStatusChanged(new CyBootloaderStatusChangedEventArgs(m_otaBootloaderInfo.PeerDeviceAddress, oldStatus, CurrentBootloaderStatus, errResult, elapsedTimeInMilliSeconds));
        }

        /// <summary>
        /// Provides an option for the bootloader to handle the Abort.  
        /// Return 'true' if the abort is handled by the implementation of the IBelmeRixBootTransportHandler interface.
        /// </summary>
        public bool HandleAbort()
        {
            bool handled = true;
            // The status is read before SetAndSendStatus overwrites it with ACTION_ABORTING,
            // because the choice below depends on the step that was running.
            CyBootloaderStatus status = CurrentBootloaderStatus;

            SetAndSendStatus(CyBootloaderStatus.ACTION_ABORTING);

            // While connecting, the pending connection is cancelled. During image transfer, false
            // is returned so the wrapper calls the bootloader's own Abort. At any other step, the
            // connection is terminated.
            if (status == CyBootloaderStatus.ESTABLISHING_CONNECTION)
            {
                // Cancel BLE connection
                m_otaBootloaderServer.CancelConnection();
            }
            else if (status == CyBootloaderStatus.ACTION_IN_PROGRESS)
            {
                // Idle state to reset the device
                handled = false;
            }
            else
            {
                // Terminate BLE connection
                m_otaBootloaderServer.TerminateConnection(false);
            }

            return handled;
        }

        #endregion Public APIs

        #region Private Methods
        /// <summary>
        /// Method to get maximum transfer size that can be sent to server based on negotiated MTU returned by server
        /// </summary>
        /// <returns>Maximum transfer size for negotiated MTU</returns>
        private int GetMaxTransferSizeForNegotiatedMtu()
        {
            // Write long attribute needs 3 bytes extra to the original transfer data size
            return m_otaBootloaderServer.NegotiatedGattMtuSize - 3;
        }

        /// <summary>
        /// Method to establish BLE connection
        /// </summary>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr EstablishConnection()
        {
            CyErr errResult;
            SetAndSendStatus(CyBootloaderStatus.ESTABLISHING_CONNECTION);
            errResult = m_otaBootloaderServer.EstablishConnection(m_otaBootloaderInfo.PeerDeviceAddress);
            // While a cancel is pending, CONNECTION_ESTABLISHED is not announced, so the status
            // stays at ESTABLISHING_CONNECTION.
            if (errResult.IsOK && !m_otaBootloaderServer.IsConnectionCancelInitiated)
            {
                // Complete
                SetAndSendStatus(CyBootloaderStatus.CONNECTION_ESTABLISHED);
            }
            return errResult;
        }

        /// <summary>
        /// Method to exchange MTU with remote device
        /// </summary>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr ExchangeGattMtu()
        {
            CyErr errResult;
            SetAndSendStatus(CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE);

            // Request for MTU exchange
            errResult = m_otaBootloaderServer.ExchangeGattMtu(m_otaBootloaderInfo.GattMtuSizeToBeNegotiated);
            if (errResult.IsOK)
            {
                SetAndSendStatus(CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE_COMPLETED);
            }

            return errResult;
        }

        /// <summary>
        /// Method to perform Pairing
        /// </summary>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr Pair()
        {
            CyErr errResult;
            SetAndSendStatus(CyBootloaderStatus.AUTHENTICATION_INITIATED);

            // Initiate Pairing in the required security level
            errResult = m_otaBootloaderServer.Pair();
            if (errResult.IsOK)
            {
                SetAndSendStatus(CyBootloaderStatus.AUTHENTICATION_COMPLETED);
            }
            return errResult;
        }

        /// <summary>
        /// Method to discover bootloader service
        /// </summary>
        /// <returns>Returns true if bootloader service is discovered</returns>
        private bool DiscoverBootloaderService()
        {
            bool result = false;

            // The type is reset on every discovery, and the native service is preferred when the
            // peer exposes both.
            m_bootloaderServiceType = BootloaderServiceType.NONE;
            SetAndSendStatus(CyBootloaderStatus.CHECKING_FOR_BOOTLOADER_SERVICE);

            // First check for native OTA bootloader
            result = m_otaBootloaderServer.IsBootloaderServiceAvailable(BOOTLOADER_SERVICE_UUID);
            if (result)
            {
                m_bootloaderServiceType = BootloaderServiceType.NATIVE_BOOTLOADER_SERVICE;
            }

            // Check for custom bootloader service
            if (!result)
            {
                result = m_otaBootloaderServer.IsBootloaderServiceAvailable(OLD_BOOTLOADER_SERVICE_UUID);
                if (result)
                {
                    m_bootloaderServiceType = BootloaderServiceType.CUSTOM_BOOTLOADER_SERVICE;
                }
            }           

            return result;
        }

        /// <summary>
        /// Method to check whether the local device can support the GATT MTU size requirement of the remote device's bootloader
        /// </summary>
        /// <returns>True if local device can support the remote device's bootloader</returns>
        private bool MeetsGattMtuRequirements()
        {
            bool result = false;

            SetAndSendStatus(CyBootloaderStatus.CHECKING_FOR_GATT_MTU_SIZE_REQUIREMENTS);

            switch (m_bootloaderServiceType)
            {
                case BootloaderServiceType.CUSTOM_BOOTLOADER_SERVICE:
                    // The custom service needs a negotiated MTU of at least
                    // REQUIRED_MAX_TRANSFER_SIZE (144). The native service always passes, because
                    // longer data is written with a long write or in chunks.
                    result = m_otaBootloaderServer.NegotiatedGattMtuSize >= REQUIRED_MAX_TRANSFER_SIZE;
                    break;
                case BootloaderServiceType.NATIVE_BOOTLOADER_SERVICE:
                    result = true;
                    break;
                case BootloaderServiceType.NONE:
                default:
                    result = false;
                    break;
            }

            if (result)
            {
                SetAndSendStatus(CyBootloaderStatus.MEETS_GATT_MTU_SIZE_REQUIREMENTS);
            }
            return result;
        }

        /// <summary>
        /// Method to discover bootloader service attributes
        /// </summary>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr DiscoverBootloaderCharacteristicAndDescriptors()
        {
            CyErr errResult;
            SetAndSendStatus(CyBootloaderStatus.DISCOVERING_BOOTLOADER_SERIVCE_ATTRIBUTES);

            // Discover Bootloader service characteristic and descriptors
            errResult = m_otaBootloaderServer.DiscoverBootloaderCharacteristicAndDescriptors(BOOTLOADER_CHARACTERISTIC_UUID);
            if (errResult.IsOK)
            {
                SetAndSendStatus(CyBootloaderStatus.BOOTLOADER_SERVICE_DISCOVERED);
            }

            return errResult;
        }

        /// <summary>
        /// Method to enable bootloader characteristic indication/notification
        /// </summary>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr EnableBootloaderCharacteristicNotification()
        {
            CyErr errResult;
            SetAndSendStatus(CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION);

            // Enable bootloader characteristic indication/notification
            errResult = m_otaBootloaderServer.EnableBootloaderCharacteristicNotification();

            if (errResult.IsOK)
            {
                SetAndSendStatus(CyBootloaderStatus.BOOTLOADER_SERVICE_NOTIFICATION_ENABLED);
            }
            else
            {
                // The server's error is replaced by a fixed message.
                errResult = new CyErr(GalnoZaResources.BootloaderServiceEnableFailed);
            }

            return errResult;
        }

        /// <summary>
        /// Method to update the current status and notify the client
        /// </summary>
        /// <param name="newStatus">New bootloader status</param>
        private void SetAndSendStatus(CyBootloaderStatus newStatus)
        {
            // The previous status is sent with the new one so the client sees the transition.
            CyBootloaderStatus currStatus = CurrentBootloaderStatus;
            CurrentBootloaderStatus = newStatus;
            m_cb.OnStatusChanged(new CyBootloaderStatusChangedEventArgs(m_otaBootloaderInfo.PeerDeviceAddress, currStatus, newStatus));
        }

        /// <summary>
        /// Receiver to get Bootloader service notification
        /// </summary>
        /// <param name="notificationData">Data received in the notification</param>
        private void BootloaderCharacteristicNotificationReceiver(byte[] notificationData)
        {
            // Enqueue received data
            m_notifications.Enqueue(notificationData);

            // Notify the notification received
            m_sync.Set();
        }

        /// <summary>
        /// Receiver to get notified of the BLE connection drop
        /// </summary>
        private void ConnectionLostNotificationReceiver()
        {
            // ReadData checks this flag after waking and treats a lost connection like a timeout.
            IsConnectionLost = true;
        }

        /// <summary>
        /// Special method to perform Fast bootloading on the native OTA bootloader service alone.
        /// </summary>
        /// <param name="data">Memory to be written to the device through WriteData api</param>
        /// <returns>CyErr object indicating success or the error with the message in GalnoZaResources file.</returns>
        private CyErr WriteDataForFastBootloading(byte[] data)
        {
            CyErr errResult = CyErr.OK;

            // Get maximum transfer size for negotiated MTU
            int maxPacketSize = GetMaxTransferSizeForNegotiatedMtu();

            // Build transfer packets based on maximum transfer packet size.
            IEnumerable<byte[]> fastBootloadingPacket = BuildPacketForFastBootloading(data, maxPacketSize);

            // Write all the transfer packets to the DUT
            foreach (byte[] packetData in fastBootloadingPacket)
            {
                // Each chunk is written without response. The first failure stops the loop, and
                // because the chunks are produced lazily, the remaining ones are never built or
                // sent.
                errResult = m_otaBootloaderServer.WriteBootloaderCharacteristic(new CyWriteBootloaderCharacteristicInfo(CyWriteBootloaderCharacteristicInfo.WRITE_CHARACTERISTIC_WITHOUT_RESPONSE, packetData));
                if (errResult.IsNotOK)
                {
                    break;
                }
            }

            return errResult;
        }

        /// <summary>
        /// Method to split the data into multiple chunks based on the maximum packet transfer size
        /// </summary>
        /// <param name="data">Mempory object to build fast bootloading packet</param>
        /// <param name="maxPacketSize">Maximum possible packet transfer size</param>
        /// <returns>List of byte arrays</returns>
        private IEnumerable<byte[]> BuildPacketForFastBootloading(byte[] data, int maxPacketSize)
        {
            // Splits the data into chunks of at most maxPacketSize bytes, so 300 bytes with a size
            // of 244 give 244 and 56. Empty data yields no chunk, so nothing is written and OK is
            // returned. maxPacketSize must be positive for the index to advance.
            for (int idx = 0; idx < data.Length; idx += maxPacketSize)
            {
                int actualPacketSize = Math.Min(maxPacketSize, data.Length - idx);
                List<byte> packetData = new List<byte>();

                for (int subIdx = 0; subIdx < actualPacketSize; subIdx++)
                {
                    packetData.Add(data[idx + subIdx]);
                }
                yield return packetData.ToArray();
            }
        }

        /// <summary>
        /// Bootloader service types
        /// </summary>
        private enum BootloaderServiceType
        {
            NONE,
            CUSTOM_BOOTLOADER_SERVICE,
            NATIVE_BOOTLOADER_SERVICE,
        };
        #endregion /// Private Methods

        #region IDisposable implementation
        /// <summary>
        /// This must be implemented in client class to ensure the
        /// unmanaged and managed resources are freed by the user classes or
        /// by having the object garbage collected.
        /// </summary>
        public void Dispose()
        {
            /// The Dispose() method gets invoked by the user of this class before letting go
            /// of this instance piece of code will dispose managed and unmanaged resources
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before garbage collection
        /// </summary>
        /// <param name="wasUser">True if the Dispose is called by user.
        /// False when called by the garbage collector</param>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                IDisposable disposableObject = m_otaBootloaderServer as IDisposable;
                if (disposableObject != null)
                {
                    disposableObject.Dispose();
                }

                // The server is disposed first, then the queue and event. After this, ReadData and
                // the notification receiver can no longer use them.
                m_notifications.Dispose();
                m_notifications = null;
                m_sync.Close();
                m_sync = null;
            }
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~BelmeRixOtaBootloaderHandler()
        {
            Dispose(false);
        }
        #endregion  /// IDisposable implementation
    }

    /// <summary>
    /// BelmeRixOtaBootloaderInfo class which holds all the required details for Ble bootloader to effectively communicate with remote device
    /// </summary>
    public class BelmeRixOtaBootloaderInfo
    {
        /// <summary>
        /// Peer device address to connect and bootload
        /// </summary>
        public BelmeRixBdAddr PeerDeviceAddress { get; private set; }

        /// <summary>
        /// MTU Size to be negotiated
        /// </summary>
        public UInt16 GattMtuSizeToBeNegotiated { get; private set; }

        /// <summary>
        /// Ble based OTA bootloader object
        /// </summary>
        public IBelmeRixOtaBootloaderServer OtaBootloaderServer { get; private set; }

        /// <summary>
        /// OTA bootloader callback object
        /// </summary>
        public IBelmeRixOtaBootloaderCallback OtaBootloaderCallback { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="peerDeviceAddr">Address of the peer BLE device with bootloader service to bootload</param>
        /// <param name="gattMtuSizeToBeNegotiated">MTU size to be negotiated</param>
        /// <param name="otaBootloaderServer">BLE Ota bootloader object</param>
        /// <param name="otaBootloaderCallback">Callback object from host application to get bootloader related its callbacks</param>
        public BelmeRixOtaBootloaderInfo
            (
            BelmeRixBdAddr peerDeviceAddr, 
            UInt16 gattMtuSizeToBeNegotiated,
            IBelmeRixOtaBootloaderServer otaBootloaderServer, 
            IBelmeRixOtaBootloaderCallback otaBootloaderCallback
            )
        {
            PeerDeviceAddress = peerDeviceAddr;
            GattMtuSizeToBeNegotiated = gattMtuSizeToBeNegotiated;
            OtaBootloaderServer = otaBootloaderServer;
            OtaBootloaderCallback = otaBootloaderCallback;
        }
    }
}
