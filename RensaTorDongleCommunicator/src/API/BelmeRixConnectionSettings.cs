/*
 * Holds the parameters for opening a connection: the connection interval range, slave latency,
 * supervision timeout, initiator filter policy and address type, the CE length range, and the scan
 * interval and window used while connecting. The parameterless constructor forwards every DEFAULT_
 * constant to the full constructor. The full constructor copies each argument into a property with
 * a private setter, so an instance cannot change after it is built. No value is checked or
 * adjusted on the way in.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class BelmeRixConnectionSettings
    {
        #region constants
        /// <summary>
        /// Default minimum connection interval
        /// </summary>
        public const ushort DEFAULT_MINIMUM_CONNECTION_INTERVAL = 0x0006;

        /// <summary>
        /// Default maximum connection interval
        /// </summary>
        public const ushort DEFAULT_MAXIMUM_CONNECTION_INTERVAL = 0x0006;

        /// <summary>
        /// Default slave latency
        /// </summary>
        public const ushort DEFAULT_SLAVE_LATENCY = 0x0000;

        /// <summary>
        /// Default supervision timeout
        /// </summary>
        public const ushort DEFAULT_SUPERVISION_TIMEOUT = 0x000A;

        public const CyConnectionInitiatorFilterPolicy DEFAULT_INITIATOR_FILTER_POLICY =
            CyConnectionInitiatorFilterPolicy.USE_PEER_DEVICE_ADDRESS;

        /// <summary>
        /// Default connection initiator address type
        /// </summary>
        public const CyInitiatorAddrType DEFAULT_INITIATOR_ADDRESS_TYPE = CyInitiatorAddrType.PUBLIC;

        /// <summary>
        /// The default minimum and maximum CE lengths are both zero, so they form an equal pair,
        /// just as both default connection interval bounds are 0x0006.
        /// </summary>
        public const ushort DEFAULT_MINIMUM_CE_LENGTH = 0x0000;

        public const ushort DEFAULT_MAXIMUM_CE_LENGTH = 0x0000;

        /// <summary>
        /// Default connection scan interval
        /// </summary>
        public const ushort DEFAULT_SCAN_INTERVAL = 0x0010;

        /// <summary>
        /// Default connection scan window
        /// </summary>
        public const ushort DEFAULT_SCAN_WINDOW = 0x0010;
        #endregion constants

        #region properties
        public ushort MinimumConnectionInterval { get; private set; }

        public ushort MaximumConnectionInterval { get; private set; }

        public ushort SlaveLatency { get; private set; }

        public ushort ConnectionSupervisionTimeout { get; private set; }

        public CyConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy { get; private set; }

        public CyInitiatorAddrType ConnectionInitiatorBdAddrType { get; private set; }

        public ushort MinimumCeLength { get; private set; }

        public ushort MaximumCeLength { get; private set; }

        public ushort ConnectionScanInterval { get; private set; }

        public ushort ConnectionScanWindow { get; private set; }
        #endregion properties

        #region constructors
        /// <summary>
        /// Initializes the object with default settings.
        /// </summary> 
        public BelmeRixConnectionSettings() :
            this(DEFAULT_MINIMUM_CONNECTION_INTERVAL,
                 DEFAULT_MAXIMUM_CONNECTION_INTERVAL,
                 DEFAULT_MINIMUM_CE_LENGTH,
                 DEFAULT_MAXIMUM_CE_LENGTH,
                 DEFAULT_INITIATOR_FILTER_POLICY,
                 DEFAULT_INITIATOR_ADDRESS_TYPE,
                 DEFAULT_SLAVE_LATENCY,
                 DEFAULT_SUPERVISION_TIMEOUT,
                 DEFAULT_SCAN_INTERVAL,
                 DEFAULT_SCAN_WINDOW)
        { }

        /// <summary>
        /// The argument order differs from the property order. CE lengths come third and fourth,
        /// then filter policy and address type, then slave latency and supervision timeout.
        /// Positional callers must follow this list, not the property layout.
        /// </summary>
        public BelmeRixConnectionSettings(ushort minConnectionInterval,
                ushort maxConnectionInterval,
                ushort minCeLength,
                ushort maxCeLength,
                CyConnectionInitiatorFilterPolicy connectionInitiatorFilterPolicy,
                CyInitiatorAddrType connectionOwnBdAddrType,
                ushort slaveLatency,
                ushort connectionSuperVisionTimeout,
                ushort connectionScanInterval,
                ushort connectionScanWindow)
        {
            // Every argument is stored exactly as passed, with no range check and no check that a
            // minimum stays at or below its maximum.
            MinimumConnectionInterval = minConnectionInterval;
            MaximumConnectionInterval = maxConnectionInterval;
            MinimumCeLength = minCeLength;
            MaximumCeLength = maxCeLength;
            ConnectionInitiatorFilterPolicy = connectionInitiatorFilterPolicy;
            // The argument named for the own address type lands in ConnectionInitiatorBdAddrType.
            // The parameterless constructor fills it with DEFAULT_INITIATOR_ADDRESS_TYPE, which is
            // PUBLIC.
            ConnectionInitiatorBdAddrType = connectionOwnBdAddrType;
            SlaveLatency = slaveLatency;
            ConnectionSupervisionTimeout = connectionSuperVisionTimeout;
            ConnectionScanInterval = connectionScanInterval;
            ConnectionScanWindow = connectionScanWindow;
        }
        #endregion constructors
    }
}
