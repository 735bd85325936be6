using System;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents Bootloader Status Changed EventArgs
    /// </summary>
    public class CyBootloaderStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Represents peer device Bluetooth device address
        /// </summary>
        public BelmeRixBdAddr PeerDeviceBdAddr { get; private set; }

        /// <summary>
        /// Represents previous Bootloader status
        /// </summary>
        public CyBootloaderStatus PreviousStatus { get; private set; }

        /// <summary>
        /// Represents new Bootloader status
        /// </summary>
        public CyBootloaderStatus NewStatus { get; private set; }

        /// <summary>
        /// Represents error if any
        /// </summary>
        public CyErr Error { get; private set; }

        /// <summary>
        /// Represents progress in percentage
        /// </summary>
        public int ProgressPercentage { get; private set; }

        /// <summary>
        /// Represents complete over-the-air update duration in milliseconds
        /// </summary>
        public long OtaUpdateDurationInMilliSeconds { get; private set; }

        /// <summary>
        /// Represents is Bootloader action is completed, failed, aborted
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                // Terminal states end an update run: success, abort and every failure status. The
                // in-progress and intermediate success statuses are excluded, and
                // PEER_DEVICE_CONNECTION_LOST counts as terminal. A new failure status added to
                // the enum stays non-terminal until it is listed here.
                return (this.NewStatus == CyBootloaderStatus.ACTION_COMPLETED || 
                    this.NewStatus == CyBootloaderStatus.ACTION_FAILED || 
                    this.NewStatus == CyBootloaderStatus.AUTHENTICATION_FAILED || 
                    this.NewStatus == CyBootloaderStatus.CONNECTION_ESTABLISH_FAILED || 
                    this.NewStatus == CyBootloaderStatus.ACTION_ABORTED || 
                    this.NewStatus == CyBootloaderStatus.BOOTLOADER_SERVICE_NOT_FOUND || 
                    this.NewStatus == CyBootloaderStatus.DISCOVER_BOOTLOADER_SERVICE_FAILED || 
                    this.NewStatus == CyBootloaderStatus.ENABLE_BOOTLOADER_SERVICE_NOTIFICATION_FAILED || 
                    this.NewStatus == CyBootloaderStatus.EXCHANGE_GATT_MTU_SIZE_FAILED || 
                    this.NewStatus == CyBootloaderStatus.PEER_DEVICE_CONNECTION_LOST || 
                    this.NewStatus == CyBootloaderStatus.INSUFFICIENT_GATT_MTU_SIZE);
            }
        }

        /// <summary>
        /// Plain status transition with no error, progress or duration attached.
        /// </summary>
        internal CyBootloaderStatusChangedEventArgs(BelmeRixBdAddr peerDeviceAddr, CyBootloaderStatus prevStatus, CyBootloaderStatus newStatus)
            :
            this(peerDeviceAddr, prevStatus, newStatus, CyErr.OK, 0, 0)
        {

        }

        /// <summary>
        /// Used for progress reports: no error and zero duration.
        /// </summary>
        internal CyBootloaderStatusChangedEventArgs(BelmeRixBdAddr peerDeviceAddr, CyBootloaderStatus prevStatus,
            CyBootloaderStatus newStatus, int progressPercentage)
            :
            this(peerDeviceAddr, prevStatus, newStatus, CyErr.OK, progressPercentage, 0)
        {

        }

        /// <summary>
        /// Used for final reports: progress is left at zero, so callers read the duration and error
        /// rather than the percentage.
        /// </summary>
        internal CyBootloaderStatusChangedEventArgs(BelmeRixBdAddr peerDeviceAddr, CyBootloaderStatus prevStatus,
            CyBootloaderStatus newStatus, CyErr err, long otaUpdateDurationInMilliSeconds)
            :
            this(peerDeviceAddr, prevStatus, newStatus, err, 0, otaUpdateDurationInMilliSeconds)
        {

        }

        /// <summary>
        /// All other constructors chain here, so fields they do not take default to CyErr.OK, zero
        /// progress and zero duration.
        /// </summary>
        internal CyBootloaderStatusChangedEventArgs(BelmeRixBdAddr peerDeviceAddr, CyBootloaderStatus prevStatus,
            CyBootloaderStatus newStatus, CyErr err, int progressPercentage, long otaUpdateDurationInMilliSeconds)
        {
            this.PeerDeviceBdAddr = peerDeviceAddr;
            this.PreviousStatus = prevStatus;
            this.NewStatus = newStatus;
            this.ProgressPercentage = progressPercentage;
            this.OtaUpdateDurationInMilliSeconds = otaUpdateDurationInMilliSeconds;
            this.Error = err;
        }
    }

    /// <summary>
    /// Represents Bootloader Write Characteristic Info class
    /// </summary>
    public class CyWriteBootloaderCharacteristicInfo
    {
        /// <summary>
        /// Kept as a plain int so the values match the public constants below rather than an enum.
        /// </summary>
        private int _writeProcedureType;

        /// <summary>
        /// Represents data bytes to be transmitted
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Represents write procedure to be adopted
        /// </summary>
        public BelmeRixOtaBootloader.BelmeRixWriteProcedure WriteProcedureType
        {
            get { return (BelmeRixOtaBootloader.BelmeRixWriteProcedure)_writeProcedureType; }
            private set { this._writeProcedureType = (int)value; }
        }

        /// <summary>
        /// Voluminous constructor
        /// </summary>
        /// <param name="writeProcedureType">Write procedure type - 0, 1, 2 or 3</param>
        /// <param name="data">Array of Data bytes to be transmitted to the bootloader server</param>
        public CyWriteBootloaderCharacteristicInfo(int writeProcedureType, params byte[] data)
        {
            // The type is stored as given without checking it against the four constants below,
            // and Data keeps the caller's array rather than a copy.
            this._writeProcedureType = writeProcedureType;
            Data = data;
        }

        /// <summary>
        /// Represents unkown write procedure hence device shall select appropriate procedure to transmit information
        /// </summary>
        public const int UNKNWON_WRITE_PROCEDURE = 0;

        /// <summary>
        /// Represents write characteristic without response procedure
        /// </summary>
        public const int WRITE_CHARACTERISTIC_WITHOUT_RESPONSE = 1;

        /// <summary>
        /// Represents write characteristic procedure
        /// </summary>
        public const int WRITE_CHARACTERISTIC = 2;

        /// <summary>
        /// Represents write characteristic long procedure
        /// </summary>
        public const int WRITE_LONG_CHARACTERISTIC = 3;
    };
}
