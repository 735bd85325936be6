namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Stores  info about BLE dongle details.
    /// </summary>
    public class CyDongleInfo
    {
        /// <summary>
        /// The numbers are set explicitly. RensaTorDongleMgr treats any value other than CY5670 and
        /// CY5672 like CY5677.
        /// </summary>
        public enum RensaTorDongleType
        {
            CY5670=0,
            CY5672=1,
            CY5677=2
        }

        /// <summary>
        /// Gets the COM port name.
        /// </summary>
        public string COMPortName { get; private set; }
        /// <summary>
        /// Gets the device type.
        /// </summary>
        public RensaTorDongleType DongleType { get; private set; }
        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        internal ulong DeviceID { get; set; }
        /// <summary>
        /// Gets or sets the BLE stack version.
        /// </summary>
        internal System.Version BleStackVersion { get; set; }
        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        internal System.Version FirmwareVersion { get; set; }
        /// <summary>
        /// Gets or sets the hardware version.
        /// </summary>
        internal System.Version HardwareVersion { get; set; }

        /// <summary>
        /// Initializes a new instance of the CyDongleInfo class with the specified COM port name related to CY5677-based dongle.
        /// </summary>
        /// <param name="comPortName">The name of the COM port to be used with CY5677-based dongle.</param>
        public CyDongleInfo(string comPortName)
            : this(comPortName, RensaTorDongleType.CY5677)
        { }

        /// <summary>
        /// Initializes a new instance of the CyDongleInfo class with the name of the COM port that is used to communicate with
        /// the RensaTor dongle. 
        /// </summary>
        /// <param name="comPortName">The name of the COM port.</param>
        /// <param name="type">The type of the dongle.</param>
        public CyDongleInfo(string comPortName, RensaTorDongleType type)
        {
            COMPortName = comPortName;
            DongleType = type;
        }
    }
}
