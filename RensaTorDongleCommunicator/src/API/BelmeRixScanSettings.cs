/*
 * Bundles the options for a scan: scan type, interval, window, own address type, filter policy,
 * discovery procedure, timeout and duplicate filtering. The parameterless constructor passes every
 * DEFAULT_ constant to the full constructor. The full constructor copies each argument into a
 * property with a private setter, so the settings are fixed once built.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class BelmeRixScanSettings
	{
        #region constants 
        /// <summary>
        /// Default scan type
        /// </summary>
        public const CyScanType DEFAULT_SCAN_TYPE = CyScanType.ACTIVE_SCAN;

        /// <summary>
        /// Default scan interval
        /// </summary>
        public const ushort DEFAULT_SCAN_INTERVAL = 0x0010;

        /// <summary>
        /// Default scan window
        /// </summary>
        public const ushort DEFAULT_SCAN_WINDOW = 0x0010;

        /// <summary>
        /// Default scan own address type
        /// </summary>
        public const CyInitiatorAddrType DEFAULT_SCAN_OWN_ADDRESS_TYPE = CyInitiatorAddrType.PUBLIC;

        /// <summary>
        /// Default initiator filter policy
        /// </summary>
        public const CyScanInitiatorFilterPolicy DEFAULT_INITIATOR_FILTER_POLICY = 
            CyScanInitiatorFilterPolicy.ACCEPT_ALL_ADV;

        /// <summary>
        /// Default discovery procedure
        /// </summary>
        public const CyDiscoveryType DEFAULT_DISCOVERY_TYPE = CyDiscoveryType.OBSERVATION_PROCEDURE;

        /// <summary>
        /// Default scan timeout
        /// </summary>
        public const ushort DEFAULT_SCAN_TIMEOUT = 0x0000;

        /// <summary>
        /// Default scan duplicate filter policy
        /// </summary>
        public const CyScanDuplicateFilterPolicy DEFAULT_DUPLICATE_FILTER_POLICY = 
            CyScanDuplicateFilterPolicy.ENABLE_DUPLICATE_FILTERING;
        #endregion constants

        #region properties
        public CyScanType ScanType { get; private set; }

        /// <summary>
        /// ScanInterval and ScanWindow both default to 0x0010, so default settings carry an equal
        /// interval and window.
        /// </summary>
        public ushort ScanInterval { get; private set; }

        public ushort ScanWindow { get; private set; }

        public CyInitiatorAddrType ScanOwnBdAddrType { get; private set; }

        /// <summary>
        /// Filled from the constructor's scanFilterPolicy argument, which defaults to
        /// ACCEPT_ALL_ADV.
        /// </summary>
        public CyScanInitiatorFilterPolicy InitiatorFilterPolicy { get; private set; }

        /// <summary>
        /// Filled from scanProcedureType, which defaults to OBSERVATION_PROCEDURE.
        /// </summary>
        public CyDiscoveryType ScanProcedureType { get; private set; }

        /// <summary>
        /// Defaults to zero through DEFAULT_SCAN_TIMEOUT and is passed through unchanged.
        /// </summary>
        public ushort ScanTimeout { get; private set; }

        /// <summary>
        /// Defaults to ENABLE_DUPLICATE_FILTERING.
        /// </summary>
        public CyScanDuplicateFilterPolicy DuplicateFilterPolicy { get; private set; }
	    #endregion properties

        #region constructors
        /// <summary>
        /// Initializes the object with default settings.
        /// </summary>
	    public BelmeRixScanSettings() :
            this(DEFAULT_SCAN_TYPE, 
                 DEFAULT_SCAN_INTERVAL, 
                 DEFAULT_SCAN_WINDOW, 
                 DEFAULT_SCAN_OWN_ADDRESS_TYPE, 
                 DEFAULT_INITIATOR_FILTER_POLICY,
                 DEFAULT_DISCOVERY_TYPE,
                 DEFAULT_SCAN_TIMEOUT,
                 DEFAULT_DUPLICATE_FILTER_POLICY)
	    {}

        /// <summary>
        /// Arguments follow the same order as the properties above. Nothing is validated or clamped
        /// before it is stored.
        /// </summary>
        public BelmeRixScanSettings(CyScanType scanType, 
                ushort scanInterval, 
                ushort scanWindow, 
                CyInitiatorAddrType scanOwnBdAddrType, 
                CyScanInitiatorFilterPolicy scanFilterPolicy,
                CyDiscoveryType scanProcedureType, 
                ushort scanTimeout, 
                CyScanDuplicateFilterPolicy scanDuplicateFilterPolicy)
        {
            ScanType = scanType;
            ScanInterval = scanInterval;
            ScanWindow = scanWindow;
            ScanOwnBdAddrType = scanOwnBdAddrType;
            InitiatorFilterPolicy = scanFilterPolicy;
            ScanProcedureType = scanProcedureType;
            ScanTimeout = scanTimeout;
            DuplicateFilterPolicy = scanDuplicateFilterPolicy;
        }
        #endregion constructors
    }
}
