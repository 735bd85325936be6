using RensaTor.Common.Base;
namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Utility class that holds all the constants values corresponding to the 
    /// command names, these constants should be passed in as commandName 
    /// parameters in the methods defined in the CyneRen class
    /// </summary>
    public static class CyneRenCommands
    {
        #region constants

        /// <summary>
        /// Category name passed as the first argument to BelmeRixCommandID.ObtainID for every local
        /// device command in this class. The category string and the command name string are passed
        /// as a pair, so changing either one changes the value handed to ObtainID for every
        /// identifier that uses it. Callers that look up a command by category and name, rather
        /// than through these fields, would then be asking for a different pair. Keep this string
        /// in step with any other place that names the same category.
        /// </summary>
        private const string MASTER_CATEGORY_NAME = "Master";
        /// <summary>
        /// Category name passed to ObtainID for the commands grouped under the peer device region.
        /// These identifiers are obtained under a different category string from the master
        /// commands, so a command name that also appears under the master category still forms a
        /// separate category and name pair. Moving a command between the two regions also changes
        /// the category it is obtained under, not only where it sits in the file. The string should
        /// stay in step with any code that builds the same pair elsewhere.
        /// </summary>
        private const string PEER_DEVICE_CATEGORY_NAME = "Peer Device";

        #endregion

        #region local device commands

        /// <summary>
        /// Command to set connection parameters
        /// </summary>
        public static readonly BelmeRixCommandID SetConnectionParameters = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Connection Parameters");

        /// <summary>
        /// Command to get connection parameters
        /// </summary>
        public static readonly BelmeRixCommandID GetConnectionParameters = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Connection Parameters");

        /// <summary>
        /// Command to set scan parameters
        /// </summary>        
        public static readonly BelmeRixCommandID SetScanParameters = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Scan Parameters");

        /// <summary>
        /// Command to get scan parameters
        /// </summary>        
        public static readonly BelmeRixCommandID GetScanParameters = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Scan Parameters");

        /// <summary>
        /// Command to set device IO capabilities
        /// </summary>
        public static readonly BelmeRixCommandID SetDeviceIoCapabilities = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Device IO Capabilites");

        /// <summary>
        /// Command to get device IO capabilities
        /// </summary>
        public static readonly BelmeRixCommandID GetDeviceIoCapabilities = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Device IO Capabilites");

        /// <summary>
        /// Command to get local device security settings
        /// </summary>
        public static readonly BelmeRixCommandID GetLocalDeviceSecurity = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Local Device Security");

        /// <summary>
        /// Command to set local device security settings
        /// </summary>        
        public static readonly BelmeRixCommandID SetLocalDeviceSecurity = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Local Device Security");

        /// <summary>
        /// Identifier corresponds to command 'Get Local Bluetooth Device Address'
        /// </summary>
        internal static readonly BelmeRixCommandID GetLocalBdAddr = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Local Bluetooth Address");

        /// <summary>
        /// Identifier corresponds to command 'Set Local Bluetooth Device Address'
        /// </summary>
        internal static readonly BelmeRixCommandID SetLocalBdAddr = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Local Bluetooth Address");

        /// <summary>
        /// Identifier corresponds to command 'Get White List'
        /// </summary>
        internal static readonly BelmeRixCommandID GetWhiteList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get White List");

        /// <summary>
        /// Identifier corresponds to command 'Add Device to White List'
        /// </summary>        
        internal static readonly BelmeRixCommandID AddDeviceToWhiteList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Add Device to White List");

        /// <summary>
        /// Command to remove device from white list
        /// </summary>
        internal static readonly BelmeRixCommandID RemoveDeviceFromWhiteList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Remove Device from White List");

        /// <summary>
        /// Command to clear white list
        /// </summary>
        internal static readonly BelmeRixCommandID ClearWhiteList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Clear White List");

        /// <summary>
        /// Command to establish a connection with a peer device
        /// </summary>
        internal static readonly BelmeRixCommandID EstablishConnection = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Establish Connection");

        /// <summary>
        /// Command to terminate a connection with a peer device
        /// </summary>
        internal static readonly BelmeRixCommandID TerminateConnection = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Terminate Connection");

        /// <summary>
        /// Command to cancel a pending request to connect to a peer device
        /// </summary>
        internal static readonly BelmeRixCommandID CancelConnection = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Cancel Connection");

        /// <summary>
        /// Identifier corresponds to command 'Initiate Pairing Request'
        /// </summary>           
        public static readonly BelmeRixCommandID InitiatePairingRequest = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Initiate Pairing Request");

        /// <summary>
        /// Identifier corresponds to command 'Start Scan'
        /// </summary>
        internal static readonly BelmeRixCommandID StartScan = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Start Scan");

        /// <summary>
        /// Identifier corresponds to command 'Stop Scan'
        /// </summary>
        internal static readonly BelmeRixCommandID StopScan = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Stop Scan");

        /// <summary>
        /// Identifier corresponds to command 'Get Advertisement Data'
        /// </summary>
        internal static readonly BelmeRixCommandID GetAdvertisementData = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Advertisement Data");

        /// <summary>
        /// Identifier corresponds to command 'Get Scan Response Data'
        /// </summary>
        internal static readonly BelmeRixCommandID GetScanResponseData = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Scan Response Data");

        /// <summary>
        /// Identifier corresponds to command 'Configure Master Settings'
        /// </summary>
        internal static readonly BelmeRixCommandID ConfigureMasterSettings = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Configure Master Settings");

        /// <summary>
        /// Identifier corresponds to command 'Manage PSMs'
        /// </summary>     
        internal static readonly BelmeRixCommandID ManagePSMs = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Manage PSMs");

        /// <summary>
        /// Identifier corresponds to command 'Register L2CAP PSM'
        /// </summary>
        public static readonly BelmeRixCommandID RegisterPSM = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Register PSM");

        /// <summary>
        /// Identifier corresponds to command 'Unregister L2CAP PSM'
        /// </summary>
        public static readonly BelmeRixCommandID UnregisterPSM = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Unregister PSM");

        /// <summary>
        /// Identifier corresponds to command 'Unregister All PSMs'
        /// </summary>
        public static readonly BelmeRixCommandID UnregisterAllPSMs = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Unregister all registered PSMs");

        /// <summary>
        /// Identifier corresponds to command 'Generate Bluetooth Device Address'
        /// </summary>
        public static readonly BelmeRixCommandID GenerateBdAddr = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Generate BD Address");

        /// <summary>
        /// Identifier corresponds to command 'Set Host Channel Classification'
        /// </summary>
        public static readonly BelmeRixCommandID SetHostChannelClassification = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Host Channel Classification");

        /// <summary>
        /// Identifier corresponds to command 'Get Tx Power'
        /// </summary>
        public static readonly BelmeRixCommandID GetTxPower = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Tx Power");

        /// <summary>
        /// Identifier corresponds to command 'Set Tx Power'
        /// </summary>
        public static readonly BelmeRixCommandID SetTxPower = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Tx Power");

        /// <summary>
        /// Identifier corresponds to command 'Get RSSI'
        /// </summary>
        public static readonly BelmeRixCommandID GetRssi = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get RSSI");
            
        /// <summary>
        /// Identifier corresponds to command 'Exchange GATT MTU'
        /// </summary>
        public static readonly BelmeRixCommandID ExchangeGattMtu = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Exchange GATT MTU");

        /// <summary>
        /// Identifier corresponds to command 'Get Resolving List'
        /// </summary>
        public static readonly BelmeRixCommandID GetResolvingList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Resolving List");

        /// <summary>
        /// Identifier corresponds to command 'Add to Resolving List'
        /// </summary>
        public static readonly BelmeRixCommandID AddToResolvingList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Add to Resolving List");

        /// <summary>
        /// Identifier corresponds to command 'Remove from Resolving List'
        /// </summary>
        public static readonly BelmeRixCommandID RemoveFromResolvingList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Remove from Resolving List");

        /// <summary>
        /// Identifier corresponds to command 'Clear Resolving List'
        /// </summary>
        public static readonly BelmeRixCommandID ClearResolvingList = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Clear Resolving List");

        /// <summary>
        /// Identifier corresponds to command 'Set Default Data Length'
        /// </summary>
        public static readonly BelmeRixCommandID SetDefaultDataLength = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set Default Data Length");
        
        /// <summary>
        /// Identifier corresponds to command 'Get Default Data Length'
        /// </summary>
        public static readonly BelmeRixCommandID GetDefaultDataLength = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Get Default Data Length");

        /// <summary>
        /// Identifier corresponds to command 'Address Resolution Control'
        /// </summary>
        public static readonly BelmeRixCommandID AddressResolutionControl = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Address Resolution Control");

        /// <summary>
        /// Identifier corresponds to command 'Set RPA Timeout Interval'
        /// </summary>
        public static readonly BelmeRixCommandID SetRpaTimeoutInterval = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set RPA Timeout Interval");

        /// <summary>
        /// Identifier corresponds to command 'Generate Security Keys'
        /// </summary>
        public static readonly BelmeRixCommandID GenerateSecurityKeys = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Generate Security Keys");

        /// <summary>
        /// Identifier corresponds to command 'Set OOB Data'
        /// </summary>
        public static readonly BelmeRixCommandID SetOOBData = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Set OOB Data");

        /// <summary>
        /// Identifier corresponds to command 'Generate Secure Connection ECDH Keys'
        /// </summary>
        public static readonly BelmeRixCommandID GenerateSecureConnectionECDHKeys = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Generate Secure Connection ECDH Keys");

        /// <summary>
        /// Identifier corresponds to command 'Generate Secure Connection OOB Data'
        /// </summary>
        public static readonly BelmeRixCommandID GenerateSecureConnectionOOBData = BelmeRixCommandID.ObtainID(MASTER_CATEGORY_NAME, "Generate Secure Connection OOB Data");

        #endregion
        
        #region peer device commands

        /// <summary>
        /// Identifier corresponds to command 'Get Peer Device BD Addr'
        /// </summary>
        internal static readonly BelmeRixCommandID GetPeerDeviceBdAddr = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Get Peer Device BD Addr");

        /// <summary>
        /// Identifier corresponds to command 'Get Peer Device Handle'
        /// </summary>
        internal static readonly BelmeRixCommandID GetPeerDeviceHandle = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Get Peer Device Handle");

        /// <summary>
        /// Identifier corresponds to command 'Get Peer Device Security'
        /// </summary>
        internal static readonly BelmeRixCommandID GetPeerDeviceSecurity = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Get Peer Device Security");

        /// <summary>
        /// Identifier corresponds to command 'Get Peer Device Security Keys'
        /// </summary>
        internal static readonly BelmeRixCommandID GetPeerDeviceSecurityKeys = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Get Peer Device Security Keys");

        /// <summary>
        /// Command to perform a firmware/application bootload on a peer device
        /// </summary>
        internal static readonly BelmeRixCommandID PerformBootload = BelmeRixCommandID.ObtainID(PEER_DEVICE_CATEGORY_NAME, "Perform Bootload");

        #endregion
    }
}
