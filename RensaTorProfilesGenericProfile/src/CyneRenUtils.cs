/*
 * Holds the GenericProfile's shared constants (connection, scan, security, key-size and MTU
 * defaults, plus the page and parameter name strings) and static helpers that turn Bluetooth LE
 * data into display text. Discovered-device naming reads the AD items of the advertisement and
 * scan-response packets. It prefers a name, then appearance text, then a default resource string.
 * FormatAdvDataItem sends each AD item, by type, to a private formatter that appends label, value
 * and absolute-index nodes to a CyTree; types without their own layout fall back to a hex byte
 * list. Three static lookup maps, built once from BelmeRixProfileData by Init, back the
 * appearance, UUID-name and characteristic-format lookups, so Init must run before those are used.
 * Error reporting converts a CyErr to a request status and posts the matching user message to the
 * UI.
 */
namespace RensaTor.Profiles.GenericProfile
{
    using RensaTor.Automation;
    using RensaTor.Common;
    using RensaTor.Common.Base;
    using RensaTor.Common.Compatibility.Net20;
    using RensaTor.Common.Datatypes;
    using RensaTor.Common.Hardware;
    using RensaTor.Framework;
    using RensaTor.Profiles.Common;
    using NorleNo.Common.Base;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This utility class provides shared information across application such as parameter mapping and GenericProfile common constants
    /// This class also provides some utility methods to help build the application.
    /// A Utility class to handle address types and other common tasks it provides
    /// </summary>
    public static class CyneRenUtils
    {
        /// <summary>
        /// Minimum Connection Interval Value is 6.
        /// </summary>
        public const ushort CONNECTION_INTERVAL_MIN_DEFAULT = 6;

        /// <summary>
        /// Maximum Connection Interval Value is 8.
        /// </summary>
        public const ushort CONNECTION_INTERVAL_MAX_DEFAULT = 8;

        /// <summary>
        /// Connection Latency Value in Number of Connection Events is 0.
        /// </summary>
        public const ushort CONNECTION_LATENCY_DEFAULT = 0;

        /// <summary>
        /// Connection Supervision Timeout.  Value is in 10 milliseconds.
        /// </summary>
        public const ushort CONNECTION_SUPERVISION_TIMEOUT_DEFAULT = 10;

        /// <summary>
        /// Minimum connection event duration for the LE link. The Minimum_CE_Length is
        /// specified in milliseconds and shall be less or equal to the Maximum_CE_Length.
        /// Higher values will limit the master's ability to schedule additional Piconet
        /// activities (for example, another slave connection).
        /// </summary>
        public const ushort CONNECTION_MIN_CE_LENGTH_DEFAULT = 0;

        /// <summary>
        /// Maximum connection event duration for the LE link. The Maximum_CE_Length is
        /// specified in milliseconds. Higher values will limit the master's
        /// ability to schedule additional Piconet activities (for example, another slave
        /// connection)
        /// </summary>
        public const ushort CONNECTION_MAX_CE_LENGTH_DEFAULT = 0;

        /// <summary>
        /// Default initiator filter policy for connections, set to the IGNORE_FILTER_POLICY member
        /// like the scan filter default below. As a const, the enum value is copied into every
        /// assembly compiled against this class, so a change here reaches those callers only after
        /// they are rebuilt.
        /// </summary>
        public const BelmeRixAutoConnectionInitiatorFilterPolicy CONNECTION_INITIATOR_FILTER_POLICY = BelmeRixAutoConnectionInitiatorFilterPolicy.IGNORE_FILTER_POLICY;

        /// <summary>
        /// Ignore the response code in authentication request event.
        /// </summary>
        public const BelmeRixGapAuthenticationErrorCode IGNORED_AUTHENTICATION_RESPONSE_CODE = BelmeRixGapAuthenticationErrorCode.INVALID_ZERO_VALUE;

        /// <summary>
        /// A 48-bit Bluetooth device address for the local GAP peripheral role.
        /// </summary>
        public const ulong LOCAL_BD_ADDR_DEFAULT = 688542204704;  // (ulong)0x00A050504320

        /// <summary>
        /// The amount of time between the start of two consecutive scan windows.
        /// Range - 0x0004 to 0x4000, Time - 2.5 ms to 10.24 s, Default 16 (0x0010) (10 ms)
        /// </summary>
        public const ushort SCAN_INTERVAL_DEFAULT = 16;

        /// <summary>
        /// The duration of a scan window.
        /// Range - 0x0004 to 0x4000, Time - 2.5 ms to 10.24 s, Default 16 (0x0010) (10 ms)
        /// </summary>
        public const ushort SCAN_WINDOW_DEFAULT = 16;

        /// <summary>
        /// Determines the duration of the device discovery state.  Value is in seconds.
        /// </summary>
        public const ushort SCAN_TIMEOUT_DEFAULT = 0;

        /// <summary>
        /// Default scan type.
        /// </summary>
        public const BelmeRixAutoScanType SCAN_TYPE_DEFAULT = BelmeRixAutoScanType.SCAN_TYPE_ACTIVE;

        /// <summary>
        /// Default scan procedure.
        /// </summary>
        public const BelmeRixAutoDiscoveryType SCAN_PROCEDRE_TYPE_DEFAULT = BelmeRixAutoDiscoveryType.DISCOVERY_TYPE_OBSERVATION;

        /// <summary>
        /// Default security mode.
        /// </summary>
        public const BelmeRixAutoSecurityMode SECURITY_MODE_DEFAULT = BelmeRixAutoSecurityMode.SECURITY_MODE_ONE_SEC_BONDING;

        /// <summary>
        /// Parameter to keep track of "Security Level" parameter value for Bluetooth v4.1.
        /// </summary>
        public const BelmeRixAutoSecurityLevel SECURITY_LEVEL_DEFAULT_4_1 = BelmeRixAutoSecurityLevel.SECURITY_LEVEL_AUTH;

        /// <summary>
        /// Parameter to keep track of "Security Level" parameter value for Bluetooth v4.2.
        /// </summary>
        public const BelmeRixAutoSecurityLevel SECURITY_LEVEL_DEFAULT_4_2 = BelmeRixAutoSecurityLevel.SECURITY_LEVEL_UNAUTH_MITM;

        /// <summary>
        /// I/O Capabilities of the Device.
        /// </summary>
        public const BelmeRixAutoDeviceIoCapabilities DEVICE_IO_CAPABILITIES_DEFAULT = BelmeRixAutoDeviceIoCapabilities.IO_KEYBOARD_DISPLAY;

        /// <summary>
        /// Allow all advertising packets to pass.
        /// </summary>
        public const BelmeRixAutoScanInitiatorFilterPolicy SCAN_INITIATOR_FILTER_POLICY_DEFAULT = BelmeRixAutoScanInitiatorFilterPolicy.IGNORE_FILTER_POLICY;

        /// <summary>
        /// Bonding is required.
        /// </summary>
        public const BelmeRixAutoBondingModes DEFAULT_BONDING_MODE = BelmeRixAutoBondingModes.BOND_DEVICE_SHALL;

        /// <summary>
        /// Default Value of the attribute.
        /// </summary>
        public const byte DEFAULT_ATTRIBUTE_BYTE_VALUE = 0;
        /// <summary>
        /// Default offset of the value of the attribute.
        /// </summary>
        public const ushort DEFAULT_ATTRIBUTE_VALUE_OFFSET = 0;

        /// <summary>
        /// Default start attribute.
        /// </summary>
        public const ushort DEFAULT_START_HANDLE = 1;

        /// <summary>
        /// Default end attribute.
        /// </summary>
        public const ushort DEFAULT_END_HANDLE = 0xffff;

        /// <summary>
        /// Default size of encryption key.
        /// </summary>
        public const byte DEFAULT_ENCRYPTION_KEY_SIZE = 16;

        /// <summary>
        /// Minimum value for encryption key size.
        /// </summary>
        public const byte ENCRYPTION_KEY_SIZE_MIN = 7;

        /// <summary>
        /// Maximum value for encryption key size.
        /// </summary>
        public const byte ENCRYPTION_KEY_SIZE_MAX = 16;

        /// <summary>
        /// Minimum value of Device Configuration parameter "GATT MTU Size".
        /// </summary>
        public const ushort GATT_MTU_SIZE_MIN = 23;

        /// <summary>
        /// Maximum value of Device Configuration parameter "GATT MTU Size".
        /// </summary>
        public const ushort GATT_MTU_SIZE_MAX = 512;

        /// <summary>
        /// Default value of Device Configuration parameter "GATT MTU Size".
        /// </summary>
        public const ushort DEFAULT_GATT_MTU_SIZE = 512;

        /// <summary>
        /// Used when exchange MTU is disabled (turned off) in Device Config.
        /// </summary>
        public const ushort GATT_MTU_SIZE_NOT_EXCHANGED = 0xFFFF;

        /// <summary>
        /// Minimum Value for the Suggested Max Tx Octets Parameter
        /// item - Packet Data Unit that carries message
        /// </summary>
        public const ushort DLE_OCTET_MIN = 27;

        /// <summary>
        /// Maximum Value for the Suggested Max Tx Octets Parameter
        /// item - Packet Data Unit that carries message
        /// </summary>
        public const ushort DLE_OCTET_MAX = 251;

        /// <summary>
        /// Default value for the Suggested Max Tx Octets Parameter
        /// item -  Packet Data Unit that carries message
        /// </summary>
        public const ushort DLE_OCTET_DEFAULT = 251;

        /// <summary>
        /// Minimum value of the Privacy RPA Interval Parameter.
        /// </summary>
        public const ushort PRIVACY_RPA_INTERVAL_MIN = 1;

        /// <summary>
        /// Maximum Value of the Privacy RPA Interval Parameter.
        /// </summary>
        public const ushort PRIVACY_RPA_INTERVAL_MAX = 41400;

        /// <summary>
        /// Default Value of the Privacy RPA Interval Parameter. 900 seconds = 15 minutes.
        /// </summary>
        public const ushort PRIVACY_RPA_INTERVAL_DEFAULT = 900;

        /// <summary>
        /// Size of OOB key in Bytes. Byte array of 16 elements shall be used to receive OOB key by application layer.
        /// </summary>
        public const int OOB_KEY_SIZE = 16;

        /// <summary>
        /// Size of OOB data in Bytes. Byte array of 16 elements shall be used to receive OOB data by application layer.
        /// </summary>
        public const int OOB_DATA_SIZE = 16;

        /// <summary>
        /// Default value of OOB flag.
        /// </summary>
        public const byte OOB_FLAG_DEFAULT = 0x77;

        /// <summary>
        /// Size of the LTK in Bytes.
        /// </summary>
        public const int LTK_KEY_SIZE = 16;

        /// <summary>
        /// Size of the IRK in Bytes.
        /// </summary>
        public const int IRK_KEY_SIZE = 16;

        /// <summary>
        /// Size of the CSRK in Bytes.
        /// </summary>
        public const int CSRK_KEY_SIZE = 16;

        /// <summary>
        /// Size of the EDIV in Bytes.
        /// </summary>
        public const int EDIV_KEY_SIZE = 2;

        /// <summary>
        /// Size of the RAND in Bytes.
        /// </summary>
        public const int RAND_KEY_SIZE = 8;

        /// <summary>
        /// Size of the Secure Connection in Bytes.
        /// </summary>
        public const int SECURE_CONNECTION_OOB_RAND_SIZE = 16;

        /// <summary>
        /// Random static range: 0xC00000000001 has the two top bits of the 48-bit value set. The
        /// maximum stops one short of 0xFFFFFFFFFFFF, so both the all-ones value and the value with
        /// only the two top bits set lie outside the range.
        /// </summary>
        public const ulong RANDOM_STATIC_ADDR_RANGE_MIN = 0xC00000000001;
        public const ulong RANDOM_STATIC_ADDR_RANGE_MAX = 0xFFFFFFFFFFFE;
        /// <summary>
        /// Non-resolvable range keeps the two top bits clear: 0x3FFFFFFFFFFE is one below all ones
        /// in the lower 46 bits, and the minimum of 1 leaves out zero.
        /// </summary>
        public const ulong RANDOM_NON_RESOLVABLE_ADDR_RANGE_MIN = 0x000000000001;
        public const ulong RANDOM_NON_RESOLVABLE_ADDR_RANGE_MAX = 0x3FFFFFFFFFFE;

        /// <summary>
        /// Define the split character used in list.
        /// Sample list string "1;2;3" when ';' is set, the list should be 1, 2, 3.
        /// 
        /// When the split character is modified, should also modify the DvList property in static and behavioral xml
        /// file to make sure all properties that using DvListEditor to edit works fine.
        /// </summary>
        public const char DEFAULT_LIST_SPLIT_CHAR = ';';

        /// <summary>
        /// Transmit Power: 0 dBm.
        /// </summary>
        public const BelmeRixAutoPowerLevel DEFAULT_POWER_LEVEL = BelmeRixAutoPowerLevel.POWERLEVEL_0_DBM;

        #region Insensitive Constants

        #region Read / Write Request Insensitive String

        // Attribute Table String
        public const string INSENSITIVE_HANDLE_PARAM_NAME = "Handle";
        /// <summary>
        /// Attribute-table column names. Public const strings are inlined into calling assemblies
        /// at compile time, so editing any text in this region only takes effect in those
        /// assemblies after they are recompiled.
        /// </summary>
        public const string INSENSITIVE_END_HANDLE_PARAM_NAME = "End group handle";
        public const string INSENSITIVE_UUID_TYPE_PARAM_NAME = "UUID type";
        public const string INSENSITIVE_UUID_PARAM_NAME = "UUID";

        #endregion

        #region Device Configuration Insensitive String

        /// <summary>
        /// The constants below are grouped as a page-name string followed by the parameter-name
        /// strings listed under it. Any comparison sees the text value, not the constant name, so
        /// renaming a constant is harmless but changing its text is not.
        /// </summary>
        public const string INSENSITIVE_MASTER_CONFIG_PROVIDER_NAME = "Master Configuration"; //used to identify master and device configuration provider
        public const string INSENSITIVE_CONNECTION_PARAMETER_SETTINGS_NAME = "Connection"; // used to idemtify connection parameter provider
        public const string INSENSITIVE_CONNECTION_INTERVAL_MIN_PARAM_NAME = "Connection Interval Minimum"; //min conn int param // used in master emulator, device config properties
        public const string INSENSITIVE_CONNECTION_INTERVAL_MAX_PARAM_NAME = "Connection Interval Maximum"; //max conn int param  // used in device config properties
        public const string INSENSITIVE_CONNECTION_LATENCY_PARAM_NAME = "Connection Latency"; //conn latency param // used in master emulator, device config properties
        public const string INSENSITIVE_CONNECTION_SUPERVISION_TIMEOUT_PARAM_NAME = "Connection Supervision Timeout"; //conn supervision param // used in master emulator, device config properties
        public const string INSENSITIVE_CONNECTION_OWN_BD_ADDR_TYPE_PARAM_NAME = "Connection Own BD Address Type"; //conn own addrs param  // used in device config properties
        public const string INSENSITIVE_CONNECTION_MIN_CE_LENGTH_PARAM_NAME = "Connection Minimum CE Length"; //min conn ce len // used in device config properties
        public const string INSENSITIVE_CONNECTION_MAX_CE_LENGTH_PARAM_NAME = "Connection Maximum CE Length"; //max conn ce len // used in device config properties
        public const string INSENSITIVE_CONNECTION_INITIATOR_FILTER_POLICY_PARAM_NAME = "Connection Initiator Filter Policy"; // used in device config properties

        /// <summary>
        /// Scan page name; the scan parameter names follow it, down to the duplicate filter policy.
        /// </summary>
        public const string INSENSITIVE_SCAN_PARAMETER_PAGE_NAME = "Scan"; // used for identified scan parameter page name
        public const string INSENSITIVE_SCAN_TYPE_PARAM_NAME = "Scan Type"; // scan type param //used in master emulator, device config properties
        public const string INSENSITIVE_SCAN_INTERVAL_PARAM_NAME = "Scan Interval"; // scan interval param // used in device config properties
        public const string INSENSITIVE_SCAN_WINDOW_PARAM_NAME = "Scan Window"; // scan window param // used in device config properties
        public const string INSENSITIVE_SCAN_OWN_BD_ADDR_TYPE_PARAM_NAME = "Scan Own BD Address Type"; // scan own addr type // used in device config properties
        public const string INSENSITIVE_SCAN_FILTER_POLICY_PARAM_NAME = "Scan Filter Policy"; // scan filter policy //used in master emulator, device config properties
        public const string INSENSITIVE_SCAN_TIMEOUT_PARAM_NAME = "Scan Timeout"; // scan timeout param // used in device config properties
        public const string INSENSITIVE_SCAN_PROCEDURE_PARAM_NAME = "Scan Procedure"; // scan procedure param // used in device config properties
        /// <summary>
        /// Unlike the other scan entries, this text carries no "Scan" prefix, so a search for names
        /// beginning with "Scan" would miss it.
        /// </summary>
        public const string INSENSITIVE_SCAN_DUPLICATE_FILTER_POLICY_PARAM_NAME = "Duplicate Filter Policy"; // used in device config properties

        /// <summary>
        /// Security page name; the security-mode, level, key-size, bonding, OOB, MITM and keypress
        /// parameter names follow it.
        /// </summary>
        public const string INSENSITIVE_SECURITY_PARAMETERS_PAGE_NAME = "Security"; //used for identified security parameter page

        public const string INSENSITIVE_SECURITY_MODE_PARAM_NAME = "Security Mode"; // security mode param // used in device config properties
        public const string INSENSITIVE_SECURITY_LEVEL_PARAM_NAME = "Security Level"; // security level param // used in master emulator, device config properties
        public const string INSENSITIVE_SECURITY_ENCRYPTION_KEY_SIZE = "Encryption Key Size"; // used in device config properties
        public const string INSENSITIVE_SECURITY_BONDING_PARAM_NAME = "Bonding"; // bonding mode param
        public const string INSENSITIVE_SECURITY_OOB_FLAG_PARAM_NAME = "OOB Flag"; // used in device config properties
        public const string INSENSITIVE_SECURITY_OOB_KEY_PARAM_NAME = "OOB Key";
        public const string INSENSITIVE_SECURITY_OOB_DATA_PARAM_NAME = "OOB Data";
        public const string INSENSITIVE_SECURITY_GENERATE_KEY_MODE_PARAM_NAME = "Generate Authentication Keys"; // used in device config properties
        public const string INSENSITIVE_SECURITY_SECURE_CONNECTION_ONLY_MODE_PARAM_NAME = "Secure Connection Only Mode"; // used in device config properties
        public const string INSENSITIVE_SECURITY_USE_MITM_PARAM_NAME = "Use MITM"; // security level param > bit 1 // used in device config properties
        public const string INSENSITIVE_SECURITY_USE_KEYPRESS_NOTIFICATION_PARAM_NAME = "Use Keypress Notification";

        /// <summary>
        /// Device configuration page name, followed by the address and IO capability parameter
        /// names.
        /// </summary>
        public const string INSENSITIVE_DEVICE_CONFIG_PAGE_NAME = "Device Configuration"; // Used for indentified device configuration page name
        public const string INSENSITIVE_DEVICE_RANDOM_ADDR_TYPE_PARAM_NAME = "Random Address type"; // device random addr type
        public const string INSENSITIVE_DEVICE_RANDOM_ADDR_PARAM_NAME = "Random Address"; // device random addr param
        public const string INSENSITIVE_DEVICE_PUBLIC_ADDR_PARAM_NAME = "Public Address"; // device public addr
        public const string INSENSITIVE_IDENTITY_ADDR_PARAM_NAME = "Identity Address"; // device identity addr
        public const string INSENSITIVE_DEVICE_IO_CAPABILITIES_PARAM_NAME = "Device IO Capabilites"; //device capabilities

        public const string INSENSITIVE_OTHERS_PAGE_NAME = "Others"; //used for indentifying others parameter page name
        public const string INSENSITIVE_GATT_MTU_SIZE_PARAM_NAME = "GATT MTU Size"; //gatt mtu size
        public const string INSENSITIVE_EXCHANGE_GATT_MTU_SIZE_PARAM_NAME = "Exchange GATT MTU Size"; //gatt mtu exchange
        public const string INSENSITIVE_NEGOTIATED_GATT_MTU_SIZE_PARAM_NAME = "Negotiated GATT MTU Size"; //gatt negotiate mtu size
        public const string INSENSITIVE_ENABLE_CONNECTION_PARAMETER_UPDATE_RESPONSE_PARAM_NAME = "Enable Connection Parameter Update Response"; // used in device config properties
        public const string INSENSITIVE_CONNECTION_PARAMETER_UPDATE_RESPONSE_PARAM_NAME = "Connection Parameter Update Response"; // used in device config properties
        public const string INSENSITIVE_AUTOMATICALLY_READ_DEVICE_NAME_ATTRIBUTE_PARAM_NAME = "Automatically Read Device Name Attribute"; // used in device config properties
        public const string INSENSITIVE_ADV_CHANNEL_POWER_PARAM_NAME = "Adv Channel Power"; //channel power
        public const string INSENSITIVE_CONNECTION_CHANNEL_POWER_PARAM_NAME = "Connection Channel Power"; // tx power level conn ch //used in master emulator, device config properties

        /// <summary>
        /// DLE page name; the six entries after it pair suggested, supported Tx and supported Rx
        /// with octet and time.
        /// </summary>
        public const string INSENSITIVE_DLE_PAGE_NAME = "DLE"; //Used for indentiyfing DLE page
        public const string INSENSITIVE_DLE_SUGGESTED_MAX_TX_OCTET_PARAM_NAME = "Suggested Max Tx Octet"; //for Suggested Max Tx Octets param // used in device config properties
        public const string INSENSITIVE_DLE_SUGGESTED_MAX_TX_TIME_PARAM_NAME = "Suggested Max Tx Time"; // used in device config properties
        public const string INSENSITIVE_DLE_SUPPORTED_MAX_TX_OCTET_PARAM_NAME = "Supported Max Tx Octet"; // used in device config properties
        public const string INSENSITIVE_DLE_SUPPORTED_MAX_TX_TIME_PARAM_NAME = "Supported Max Tx Time"; //for Supported Max Tx Time param // used in device config properties
        public const string INSENSITIVE_DLE_SUPPORTED_MAX_RX_OCTET_PARAM_NAME = "Supported Max Rx Octet"; // used in device config properties
        public const string INSENSITIVE_DLE_SUPPORTED_MAX_RX_TIME_PARAM_NAME = "Supported Max Rx Time"; //for Supported Max Rx Time param // used in device config properties

        public const string INSENSITIVE_PRIVACY_PAGE_NAME = "Privacy 1.2"; //used for identifying Privacy page name
        public const string INSENSITIVE_ADDRESS_RESOLUTION_PARAM_NAME = "Address Resolution"; //used for Privacy Address Resolution parameter // used in device config properties
        public const string INSENSITIVE_RPA_INTERVAL_PARAM_NAME = "RPA Interval"; //used for Privacy RPA Interval param

        /// <summary>
        /// Keys page name, followed by the five key parameter names.
        /// </summary>
        public const string INSENSITIVE_KEYS_PAGE_NAME = "Keys"; //used for identifying Keys parameter page name

        /// <summary>
        /// Key parameter names; the size constants above give LTK 16, EDIV 2, RAND 8, IRK 16 and
        /// CSRK 16 bytes.
        /// </summary>
        public const string INSENSITIVE_SECURITY_LTK_PARAM_NAME = "LTK"; // ltk param
        public const string INSENSITIVE_SECURITY_EDIV_PARAM_NAME = "EDIV"; // ediv param
        public const string INSENSITIVE_SECURITY_RAND_PARAM_NAME = "RAND"; // rand param
        public const string INSENSITIVE_SECURITY_IRK_PARAM_NAME = "IRK"; // irk param
        public const string INSENSITIVE_SECURITY_CSRK_PARAM_NAME = "CSRK"; // csrk param

        public const string INSENSITIVE_SECURE_CONNECTION_PAGE_NAME = "Secure Connection"; // Used for indientifying Secure Connection Page name
        /// <summary>
        /// Shares its subject with SECURE_CONNECTION_OOB_RAND_SIZE, 16 bytes.
        /// </summary>
        public const string INSENSITIVE_SECURE_CONNECTION_OOB_RAND_PARAM_NAME = "Secure Connection OOB Rand";

        #endregion

        #endregion

        /// <summary>
        /// Maps a 16-bit appearance value to its display text. Null until BuildAppearanceMap runs;
        /// after that it is filled once, and nothing in this class clears or rebuilds it.
        /// </summary>
        private static Dictionary<ushort, string> m_appearanceValueMap;
        /// <summary>
        /// Maps a UUID to the name of the first profile object carrying it, plus four declaration
        /// names. Null until BuildUUIDNameMap runs.
        /// </summary>
        private static Dictionary<BelmeRixUUID, string> m_uuidNameMap;
        /// <summary>
        /// Maps a characteristic or descriptor UUID to its value format. Null until
        /// BuildCharacteristicUuidFormatMap runs.
        /// </summary>
        private static Dictionary<BelmeRixUUID, CyEFormats> m_characUuidToFormatMap;

        #region Public Methods

        /// <summary>
        /// Get the short name of the device from advertisement data.
        /// </summary>
        /// <param name="advData"></param>
        /// <returns></returns>
        public static string GetShortDeviceNameFromAdvData(IBelmeRixAdvertisementData advData)
        {
            // Empty is returned for a null advData, for data with no short-name item, and for any
            // exception while reading the items.
            string deviceName = string.Empty;

            if (advData != null)
            {
                try
                {
                    // Every item is visited with no early exit, so if several short-name items are
                    // present, the last one's text is returned.
                    foreach (IBelmeRixAdvertisementDataItem dataItem in advData.AdvertisementDataItems)
                    {
                        if (dataItem.DataItemType == (byte) BelmeRixADType.DEVICE_NAME_SHORT)
                        {
                            // The item data is copied into a list and then an array, so the
                            // converter receives a fresh array rather than the item's own
                            // sequence.
                            deviceName =
                                MelreLinUtils.ConvertBytesToAsciiString(new List<byte>(dataItem.Data).ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure during enumeration or conversion discards any name found earlier
                    // in the loop, not just the failing item.
                    deviceName = string.Empty;
                }
            }

            return deviceName;
        }

        /// <summary>
        /// Get the complete name of the device from advertisement data.
        /// </summary>
        /// <param name="advData"></param>
        /// <returns></returns>
        public static string GetCompleteDeviceNameFromAdvData(IBelmeRixAdvertisementData advData)
        {
            // Same walk as the short-name lookup, matched on the complete-name AD type instead.
            var deviceName = string.Empty;

            if (advData != null)
            {
                try
                {
                    foreach (IBelmeRixAdvertisementDataItem dataItem in advData.AdvertisementDataItems)
                    {
                        // When more than one complete-name item is present, the last one wins.
                        if (dataItem.DataItemType == (byte) BelmeRixADType.DEVICE_NAME_COMPLETE)
                        {
                            deviceName =
                                MelreLinUtils.ConvertBytesToAsciiString(new List<byte>(dataItem.Data).ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception anywhere in the loop yields an empty name, which callers read
                    // as "no complete name".
                    deviceName = string.Empty;
                }
            }

            return deviceName;
        }

        /// <summary>
        /// Get the device name from advertisement data.
        /// If complete name is not available, short name will be extracted
        /// </summary>
        /// <param name="advData">Advertisement data</param>
        /// <param name="longName">Instersts whether the device name obtained has complete name or short name</param>
        /// <returns></returns>
        public static string GetDeviceNameFromAdvData(IBelmeRixAdvertisementData advData, out bool longName)
        {
            // longName is cleared first, so it is false on every path where no complete name is
            // found, including a null advData.
            longName = false;
            // The complete name is tried first. A non-empty result sets longName and skips the
            // short-name lookup, so a packet carrying both kinds of name reports the complete one.
            var deviceName = GetCompleteDeviceNameFromAdvData(advData);

            if (!string.IsNullOrEmpty(deviceName))
            {
                longName = true;
            }
            else
            {
                // Fallback when no complete name exists. The result may still be empty, and
                // longName stays false either way.
                deviceName = GetShortDeviceNameFromAdvData(advData);
            }

            return deviceName;
        }

        /// <summary>
        /// Turns the appearance AD item into display text through m_appearanceValueMap, so Init
        /// must have built that map first. If the map was never built, the lookup throws and the
        /// catch below returns an empty string.
        /// </summary>
        public static string GetAppearanceFromAdvData(IBelmeRixAdvertisementData advData)
        {
            var appearance = string.Empty;

            if (advData != null)
            {
                try
                {
                    foreach (IBelmeRixAdvertisementDataItem dataItem in advData.AdvertisementDataItems)
                    {
                        // Only the last appearance item counts, since each match overwrites the
                        // result of an earlier one.
                        if (dataItem.DataItemType == (byte) BelmeRixADType.APPEARANCE)
                        {
                            var input = new List<byte>(dataItem.Data);
                            // The first two data bytes are read as a little-endian ushort on a
                            // little-endian host: bytes 0x40 0x00 give 64. Fewer than two bytes
                            // make BitConverter throw, which the catch turns into an empty result.
                            var appearanceValue = BitConverter.ToUInt16(input.ToArray(), 0);
                            // On a miss TryGetValue writes null into appearance, so an unknown
                            // value returns null rather than an empty string; callers testing with
                            // string.IsNullOrEmpty treat both alike.
                            m_appearanceValueMap.TryGetValue(appearanceValue, out appearance);
                        }
                    }
                }
                catch (Exception)
                {
                    // Covers short data, a missing map and any enumeration failure alike.
                    appearance = string.Empty;
                }
            }

            return appearance;
        }

        /// <summary>
        /// Get the display format rssi value
        /// </summary>
        /// <param name="rssiValue"></param>
        /// <returns></returns>
        public static string GetRssiValueDisplay(byte rssiValue)
        {
            // The NA resource text is the result for the value 255.
            string rssiDisplay = CyneRenResource.NAText;

            // 255 is kept as the not-available marker and never converted to a signed number.
            if (rssiValue != 255)
            {
                // Reinterprets the byte as two's complement: 0xC4 (196) becomes -60, which is then
                // placed into the RSSI display format resource.
                var rssiConvert = unchecked((sbyte) rssiValue);
                rssiDisplay = string.Format(CyneRenResource.RssiDisplayFormat, rssiConvert);
            }

            return rssiDisplay;
        }

        /// <summary>
        /// Enum representing display format for BD Address
        /// </summary>
        public enum BelmeRixBdAddrDisplayFormat
        {
            /// <summary>
            /// Display BD_ADDR as Hex Format with prefix 0x
            /// </summary>
            HEX_FORMAT,
            /// <summary>
            /// Display BD_ADDR as Hex Format split into two halves with a ":"
            /// </summary>
            SPLIT_FORMAT,
            /// <summary>
            /// Display BD_ADDR as Hex bytes separated by ":"
            /// </summary>
            RAW_HEX_FORMAT,
            /// <summary>
            /// Alias with HEX_FORMAT's underlying value, so a caller passing it gets the HEX_FORMAT
            /// branch in GetFormattedBdAddress; a separate case for it could not be added to that
            /// switch.
            /// </summary>
            HexPrefixedListAllOctets = HEX_FORMAT
        };

        /// <summary>
        /// Returns the bd address hexadecimal string in the specified format with the specified specifier.
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string GetFormattedBdAddress(IBelmeRixAutoBDAddr addr, BelmeRixBdAddrDisplayFormat format)
        {
            // A null address, or a format value with no case below, returns an empty string.
            var result = string.Empty;

            if (addr != null)
            {
                switch (format)
                {
                    case BelmeRixBdAddrDisplayFormat.HEX_FORMAT:
                        // X12 pads to twelve upper-case hex digits: 0x112233445566 prints as
                        // 0x112233445566, and 0xA1 as 0x0000000000A1.
                        result = "0x" + addr.BluetoothDeviceAddress.ToString("X12");
                        break;

                    //lower 3 bytes
                    case BelmeRixBdAddrDisplayFormat.SPLIT_FORMAT:
                        // GetBytes yields eight bytes in host order; on a little-endian host
                        // 0x112233445566 gives 66 55 44 33 22 11 00 00, so index 0 is the least
                        // significant byte.
                        var temp = BitConverter.GetBytes(addr.BluetoothDeviceAddress);
                        // A fresh zeroed four-byte buffer receives three bytes, leaving the top
                        // byte zero so the uint holds exactly 24 bits.
                        var partName = BitConverter.GetBytes((uint) 0);
                        var offset = 0;
                        Array.Copy(temp, offset, partName, 0, 3);
                        // Lower half of the example: bytes 66 55 44 read back as 0x445566.
                        var lowerNameIndex = BitConverter.ToUInt32(partName, 0);

                        offset = offset + 3;
                        // The buffer is re-created so no byte of the lower half can remain in the
                        // upper one.
                        partName = BitConverter.GetBytes((uint) 0);
                        Array.Copy(temp, offset, partName, 0, 3);
                        // Upper half: bytes 33 22 11 give 0x112233. The two padding bytes at
                        // indexes 6 and 7 are never read.
                        var upperNameIndex = BitConverter.ToUInt32(partName, 0);

                        // The upper half is passed first, so the example yields 112233 and then
                        // 445566 through BdAddrSplitFormat, each padded to six hex digits.
                        result = string.Format(CyneRenResource.BdAddrSplitFormat, upperNameIndex.ToString("X6"), lowerNameIndex.ToString("X6"));
                        break;

                    case BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT:
                        // temp is reused from the split case's declaration; it is reassigned here,
                        // so nothing carries over between cases.
                        temp = BitConverter.GetBytes(addr.BluetoothDeviceAddress);
                        var tempBuffer = new System.Text.StringBuilder();
                        // Walks from byte 5 down to byte 0 so the most significant byte comes
                        // first: 11, 22, 33, 44, 55, 66 for the example address.
                        for (var index = 5; index >=0 ; index--)
                        {
                            tempBuffer.AppendFormat(CyneRenResource.BdAddrRawHexFormat, temp[index].ToString("X2"));
                        }
                        // Trailing colons are trimmed, so a per-byte format that appends a
                        // separator leaves none after the last byte.
                        result = tempBuffer.ToString().TrimEnd( new char[] {':'} );
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Convert the bd address type to a readable format.
        /// </summary>
        /// <param name="addrType"></param>
        /// <returns></returns>
        public static string GetBdAddrTypeDisplay(BelmeRixAutoBdAddrType addrType)
        {
            // Address types without a case here return an empty string.
            var result = string.Empty;

            switch (addrType)
            {
                case BelmeRixAutoBdAddrType.PUBLIC:
                    result = CyneRenResource.PublicBdAddrTypeText;
                    break;

                case BelmeRixAutoBdAddrType.RANDOM:
                    result = CyneRenResource.RandomAddressEnumText;
                    break;

                case BelmeRixAutoBdAddrType.PUBLIC_ID:
                    result = CyneRenResource.PublicIdAddrTypeText;
                    break;

                case BelmeRixAutoBdAddrType.RANDOM_STATIC_ID:
                    result = CyneRenResource.RandomStaticIdAddrTypeText;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get discovered device display name from discovered device info.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static string GetDiscoveredDeviceDisplayName(IBelmeRixDiscoveredDevice device)
        {
            // Always returns non-empty text in the end: a name, an appearance, or the default
            // display name resource.
            var displayName = string.Empty;

            try
            {
                // A null device skips all lookups and ends with the default display name.
                if (device != null)
                {
                    var longName = false;
                    // First choice is a name in the advertisement packet; longName reports whether
                    // it was the complete name.
                    displayName = GetDeviceNameFromAdvData(device.AdvertisementData, out longName);
                    var tempDisplayName = string.Empty;

                    // The scan response is consulted when the advertisement gave no name or only a
                    // short one.
                    if (string.IsNullOrEmpty(displayName) || !longName)
                    {
                        // longName is overwritten here, so from this point it describes the scan
                        // response, not the advertisement.
                        tempDisplayName = GetDeviceNameFromAdvData(device.ScanResponseData, out longName);

                        if (longName || !string.IsNullOrEmpty(tempDisplayName))
                        {
                            // Length decides, not completeness: a short name "Therm" (5) against a
                            // complete name "Thermostat" (10) picks the latter. A shorter complete
                            // name loses to a longer short name, and a tie keeps the
                            // advertisement's name.
                            displayName = (tempDisplayName.Length > displayName.Length) ? tempDisplayName : displayName;
                        }
                    }

                    if (string.IsNullOrEmpty(displayName))
                    {
                        // With no name in either packet, the appearance text is tried,
                        // advertisement first, then scan response; a null appearance counts as
                        // empty.
                        displayName = GetAppearanceFromAdvData(device.AdvertisementData);

                        if (string.IsNullOrEmpty(displayName))
                        {
                            displayName = GetAppearanceFromAdvData(device.ScanResponseData);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception discards partial results, so the default name is used.
                displayName = string.Empty;
            }

            if (string.IsNullOrEmpty(displayName))
            {
                // Reached for a null device, for packets with no name or known appearance, and
                // after an exception.
                displayName = CyneRenResource.DefaultDiscoveredDeviceDisplayName;
            }

            return displayName;
        }

        #endregion
        #region Formatting API's for UUIDs for display

        /// <summary>
        /// Builds the UUID-to-name map once; a later call sees a non-null map and returns at once.
        /// </summary>
        private static void BuildUUIDNameMap()
        {
            if (m_uuidNameMap == null)
            {
                m_uuidNameMap = new Dictionary<BelmeRixUUID, string>();

                BelmeRixUUID uuid = null;
                bool isUUID = false;

                // Draws on every BLE object in the profile-data singleton, whatever its kind.
                foreach (ICyBaseBleObject addBleObject in
                    BelmeRixProfileData.GetInstance().BleObjects.Values)
                {
                    isUUID = MelreLinUtils.TryConvertStringToUUID(addBleObject.uuid, out uuid);
                    // Objects whose uuid string does not parse are skipped. For a UUID seen twice,
                    // the first object's name is kept.
                    if (isUUID && !m_uuidNameMap.ContainsKey(uuid))
                    {
                        m_uuidNameMap.Add(uuid, addBleObject.name);
                    }
                }

                //
                // Fixes the incorrect UUID name displayed for Client Characteristic Configuration UUID in write request:
                // Add the 4 uuid and service names which are not defined in the generic profile.
                //
                m_uuidNameMap.Add(new BelmeRixUUID(MelreLinUtils.UUID_PRIMARY_SERVICE), CyneRenResource.PrimaryServiceDeclaration);
                m_uuidNameMap.Add(new BelmeRixUUID(MelreLinUtils.UUID_SECONDARY_SERVICE), CyneRenResource.SecondaryServiceDeclaration);
                m_uuidNameMap.Add(new BelmeRixUUID(MelreLinUtils.UUID_INCLUDE), CyneRenResource.IncludedServiceDeclaration);
                m_uuidNameMap.Add(new BelmeRixUUID(MelreLinUtils.UUID_CHARACTERISTIC), CyneRenResource.CharacteristicDeclaration);
            }
        }

        private static void BuildAppearanceMap()
        {
            if (m_appearanceValueMap == null)
            {
                // Assigned before it is filled, so from here on the null check in any later call
                // treats the map as built.
                m_appearanceValueMap = new Dictionary<ushort, string>();

                var db = BelmeRixProfileData.GetInstance();

                // With no profile data the map stays empty but non-null, so appearance lookups
                // miss instead of triggering a rebuild.
                if (db != null)
                {
                    // The appearance text comes from the appearance characteristic: its first
                    // value's second item holds the enumeration of named values.
                    var appearanceCharac = db.BleObjects[BelmeRixObjectID.APPEARANCE_CHARACTERISTIC] as CyCharacteristic;
                    var appearanceValueMapping = appearanceCharac.Value[0].Items[1] as CyEnumerationWithReserved;
 
                    foreach(CyEnumeration enumeration in appearanceValueMapping.Enumeration)
                    {
                        // ushort.Parse reads keys as decimal, so a key "64" becomes 64. A key that
                        // is not a decimal number from 0 to 65535 throws.
                        var enumKey  = ushort.Parse(enumeration.key);
                        // Add throws on a repeated key, so every key in the enumeration must be
                        // distinct.
                        m_appearanceValueMap.Add(enumKey, enumeration.value);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one UUID-to-format map covering both characteristics and descriptors, once.
        /// </summary>
        private static void BuildCharacteristicUuidFormatMap()
        {
            if (m_characUuidToFormatMap == null)
            {
                m_characUuidToFormatMap = new Dictionary<BelmeRixUUID, CyEFormats>();

                var db = BelmeRixProfileData.GetInstance();

                if (db != null)
                {
                    BelmeRixUUID uuid = null;
                    bool isUUID = false;

                    // Characteristics are scanned before descriptors, so when both share a UUID
                    // the characteristic's format is the one kept.
                    foreach (var bleObject in db.GetBleObjectsByType(CyEBleOblectType.E_BLE_OBJECT_TYPE_CHARACTERISTIC))
                    {
                        var characObject = bleObject as CyCharacteristic;
                        var charFormat = CyEFormats.E_BOOLEAN;      // default value- just random, since this will be overwritten below
                        // Only the first value's first item is inspected; an object whose first
                        // item is not a format choice gets no entry.
                        CyEItemsChoiceType choiceType = characObject.Value[0].ItemsElementName[0];
                        if (choiceType == CyEItemsChoiceType.format)
                        {
                            // Items[0] is cast straight to CyEFormats, replacing the placeholder
                            // set above.
                            charFormat = (CyEFormats)characObject.Value[0].Items[0];
                            isUUID = MelreLinUtils.TryConvertStringToUUID(bleObject.uuid, out uuid);
                            if (isUUID && !m_characUuidToFormatMap.ContainsKey(uuid))
                            {
                                m_characUuidToFormatMap.Add(uuid, charFormat);
                            }
                        }
                    }

                    // Descriptors go through the same steps; a UUID already added by a
                    // characteristic is skipped.
                    foreach (var bleObject in db.GetBleObjectsByType(CyEBleOblectType.E_BLE_OBJECT_TYPE_DESCRIPTOR))
                    {
                        var descriptorObject = bleObject as CyDescriptor;
                        var charFormat = CyEFormats.E_BOOLEAN;      // default value- just random, since this will be overwritten below
                        CyEItemsChoiceType choiceType = descriptorObject.Value[0].ItemsElementName[0];
                        if (choiceType == CyEItemsChoiceType.format)
                        {
                            charFormat = (CyEFormats)descriptorObject.Value[0].Items[0];
                            isUUID = MelreLinUtils.TryConvertStringToUUID(bleObject.uuid, out uuid);
                            if (isUUID && !m_characUuidToFormatMap.ContainsKey(uuid))
                            {
                                m_characUuidToFormatMap.Add(uuid, charFormat);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Perform any other varibale initialization here.
        /// </summary>
        internal static void Init()
        {
            // Each builder returns at once when its map exists, so a second Init does no extra
            // work. It must run before GetAppearanceFromAdvData, GetUUIDName,
            // GetCharacteristicFormatFromUUID, GetAttributeDescription and the appearance and UUID
            // formatters.
            BuildAppearanceMap();
            BuildUUIDNameMap();
            BuildCharacteristicUuidFormatMap();
        }

        /// <summary>
        /// Get the uuid description if uuid can find a corresponding characteristic object in profile data.
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public static string GetUUIDName(IBelmeRixAutoUUID uuid)
        {
            var description = string.Empty;

            if (uuid != null)
            {
                // The incoming uuid is wrapped in a BelmeRixUUID to match the key type. On a miss
                // TryGetValue leaves null, so an unknown UUID returns null rather than empty; a
                // null uuid returns empty.
                m_uuidNameMap.TryGetValue(new BelmeRixUUID(uuid), out description);
            }

            return description;
        }

        /// <summary>
        /// get the data format of Characteristic depending on its UUID
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public static bool GetCharacteristicFormatFromUUID(IBelmeRixAutoUUID uuid, out CyEFormats format)
        {
            // Returns false with the default CyEFormats when the UUID has no entry. The map must
            // already exist, since there is no null check here.
            return m_characUuidToFormatMap.TryGetValue(new BelmeRixUUID(uuid), out format);
        }

        /// <summary>
        /// Get the description of the attribue
        /// </summary>
        /// <param name="attr"></param>
        /// <returns></returns>
        public static string GetAttributeDescription(IBelmeRixAutoBleAttr attr)
        {
            var description = string.Empty;

            if (attr != null)
            {
                // The description is only the UUID name, so attributes sharing a UUID share a
                // description, and an unknown UUID gives null.
                description = GetUUIDName(attr.UUID);
            }

            return description;
        }

        #endregion

        #region Advertisement data format
        private static int GetIndexOfAdvDataItemDataField(IBelmeRixAdvertisementDataItem advDataItem)
        {
            var index = -1;

            if (advDataItem != null)
            {
                // AD structures are laid out as length byte, type byte, then data, so the data
                // begins two bytes after StartIndex: StartIndex 3 gives 5. A null item yields -1.
                index = advDataItem.StartIndex + 2;
            }

            return index;
        }

        private static bool FormatFlag(IBelmeRixAdvertisementDataItem advDataItem,
                                       ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                // data[0] throws on an empty item before anything is added, so the method returns
                // false with the tree unchanged.
                var data = new List<byte>(advDataItem.Data);
                var adDataType = string.Format(CyneRenResource.AdvTypeFlagDataFormat,
                                               string.Format(CyneRenResource.AdvDataValueDisplayFormat,
                                                             data[0]));
                // One parent node carries the whole flags byte in both label and value, along with
                // its absolute index.
                var typeNode = root.addChild(
                    new BelmeRixAutoFormattedAdvDataItem(adDataType, string.Format(CyneRenResource.AdvDataValueDisplayFormat, data[0]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, GetIndexOfAdvDataItemDataField(advDataItem))));

                // Each member of BelmeRixFlagType gets a child marked on or off, so the child
                // count equals the enum's member count whatever the byte holds.
                foreach (var flagType in (BelmeRixFlagType[]) Enum.GetValues(typeof (BelmeRixFlagType)))
                {
                    // A member is on when any of its bits is set in the byte: with 0x06, members
                    // valued 0x02 and 0x04 are on and one valued 0x01 is off.
                    if ((((byte) (flagType)) & data[0]) != 0)
                    {
                        typeNode.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(MelreLinUtils.GetEnumValueDescription(flagType), CyneRenResource.AdvDataTypeFlagOn, string.Empty));
                    }
                    else
                    {
                        typeNode.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(MelreLinUtils.GetEnumValueDescription(flagType), CyneRenResource.AdvDataTypeFlagOff, string.Empty));
                    }
                }

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatUUIDTypeParameter(IBelmeRixAdvertisementDataItem advDataItem,
                                                    BelmeRixAutoUUIDType uuidType,
                                                    ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            var bSuccess = false;

            try
            {
                // UUID width in bytes for the given type; the data is read in chunks of that
                // width.
                var uuidSize = BelmeRixUUID.GetUuidLengthInBytes(uuidType);
                var uuidData = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                // Data whose length is not a whole multiple of the width, or a non-positive width,
                // adds nothing and still returns true; empty data likewise adds nothing.
                if ((uuidSize > 0) && ((uuidData.Count % uuidSize) == 0))
                {
                    // One buffer is reused for every UUID; it is converted before the next chunk
                    // overwrites it.
                    var uuidArrayData = new byte[uuidSize];
                    var i = 0;
                    while (i < uuidData.Count)
                    {
                        for (int j = 0; j < uuidSize; j++)
                        {
                            // Bytes are copied in received order, leaving byte order to
                            // ConvertBytesToUUID.
                            uuidArrayData[j] = uuidData[i + j];
                        }

                        // The name comes from m_uuidNameMap; an unknown UUID gives null, which
                        // string.Format prints as empty.
                        var uuidDescription = GetUUIDName(MelreLinUtils.ConvertBytesToUUID(uuidArrayData));
                        var uuidNode =
                            root.addChild(
                                new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeServiceNameFormat,uuidDescription), string.Empty, string.Empty));

                        // Each byte child shows its position within the UUID and its absolute
                        // index: in a 4-byte 16-bit list, the second UUID's bytes 0 and 1 sit at
                        // indexOffset+2 and +3.
                        for (int j = 0; j < uuidSize; j++)
                        {
                            uuidNode.addChild(
                                new BelmeRixAutoFormattedAdvDataItem(
                                    string.Format(CyneRenResource.AdvDataIndexDisplayFormat, j),
                                    string.Format(CyneRenResource.AdvDataValueDisplayFormat, uuidArrayData[j]),
                                    string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                                  (indexOffset + i + j))));
                        }
                        // Advances by a whole UUID; the multiple-of-width check guarantees i + j
                        // never runs past the data.
                        i = i + uuidSize;
                    }
                }

                bSuccess = true;
            }
            catch (Exception e)
            {
                bSuccess = false;
                object.ReferenceEquals(e, e);
            }

            return bSuccess;
        }

        private static bool FormatServiceData(IBelmeRixAdvertisementDataItem advDataItem,
                                                    BelmeRixAutoUUIDType uuidType,
                                                    ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            var bSuccess = false;

            try
            {
                var uuidSize = BelmeRixUUID.GetUuidLengthInBytes(uuidType);
                var advData = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                // The first uuidSize bytes are the UUID and the rest are service data. Data
                // shorter than the UUID adds nothing and still returns true.
                if ((uuidSize > 0) && (advData.Count >= uuidSize))
                {
                    var uuidArrayData = new byte[uuidSize];
                    for (int j = 0; j < uuidSize; j++)
                    {
                        uuidArrayData[j] = advData[j];
                    }

                    var uuidDescription = GetUUIDName(MelreLinUtils.ConvertBytesToUUID(uuidArrayData));
                    var uuidNode =
                        root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeServiceNameFormat,uuidDescription), string.Empty, string.Empty));

                    // UUID bytes keep indexes relative to the data start, matching the list
                    // formatter.
                    for (int j = 0; j < uuidSize; j++)
                    {
                        uuidNode.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat, (j)),
                                string.Format(CyneRenResource.AdvDataValueDisplayFormat, uuidArrayData[j]),
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                              (indexOffset + j))));
                    }

                    // A sibling "Data" node under the same root holds the bytes after the UUID;
                    // its label is a literal rather than a resource string.
                    var serviceDataNode =
                           root.addChild(
                               new BelmeRixAutoFormattedAdvDataItem("Data", string.Empty, string.Empty));

                    // With a 16-bit UUID and five data bytes, bytes 2 to 4 become children at
                    // indexOffset+2 to +4. Exactly uuidSize bytes leaves the Data node empty.
                    for (int j = uuidSize; j < advData.Count; j++)
                    {
                        var valueAsText = string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[j]);
                        serviceDataNode.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(
                                valueAsText,
                                valueAsText,
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                              (indexOffset + j))));
                    }
                }

                bSuccess = true;
            }
            catch (Exception e)
            {
                bSuccess = false;
                object.ReferenceEquals(e, e);
            }

            return bSuccess;
        }

        private static bool FormatStringTypeParameter(IBelmeRixAdvertisementDataItem advDataItem,
                                                      ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                // Each byte is cast straight to char, one character per byte with no multi-byte
                // decoding, and shown beside its hex value. indexOffset is post-incremented, so
                // the first byte gets the data start index.
                foreach (var dataItem in data)
                {
                    root.addChild(
                        new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataCharValueDisplayFormat, (char)dataItem),
                                                string.Format(CyneRenResource.AdvDataValueDisplayFormat, dataItem),
                                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                                              indexOffset++)));
                }

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatPowerLevelType(IBelmeRixAdvertisementDataItem advDataItem,
                                                 ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);

                // Only the first byte is used, read as signed: 0xF4 shows as -12. Extra bytes are
                // ignored, and an empty item throws, so the method returns false.
                root.addChild(
                    new BelmeRixAutoFormattedAdvDataItem(
                        string.Format(CyneRenResource.AdvTypePowerLevelFormat, unchecked((sbyte) data[0])),
                        string.Format(CyneRenResource.AdvDataValueDisplayFormat, data[0]),
                        string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                      GetIndexOfAdvDataItemDataField(advDataItem))));

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        /// <summary>
        /// Also the fallback for any AD type without its own layout. Each byte becomes a node whose
        /// label and value are both its hex text.
        /// </summary>
        private static bool FormatToByteStream(IBelmeRixAdvertisementDataItem advDataItem,
                                               ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            var bSuccess = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                foreach (var dataItem in data)
                {
                    var valueAsText = string.Format(CyneRenResource.AdvDataValueDisplayFormat, dataItem);

                    root.addChild(
                        new BelmeRixAutoFormattedAdvDataItem(valueAsText,
                                                valueAsText,
                                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                                              indexOffset++)));
                }

                bSuccess = true;
            }
            catch (Exception e)
            {
                bSuccess = false;
                object.ReferenceEquals(e, e);
            }

            return bSuccess;
        }

        private static bool FormatToSlaveConnectionInterval(IBelmeRixAdvertisementDataItem advDataItem,
                                                            ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var advData = new List<byte>(advDataItem.Data);
                var advDataIndex = 0;
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);
                // The minimum interval is the little-endian ushort in bytes 0 and 1; advDataIndex
                // then moves to 2 for the maximum in bytes 2 and 3.
                var minValue = BitConverter.ToUInt16(advData.ToArray(), advDataIndex);
                advDataIndex = advDataIndex + 2;

                CyTree<BelmeRixAutoFormattedAdvDataItem> typeNode = null;

                // Values 6 to 3200 are scaled by 1.25, so 6 shows as 7.5 and 3200 as 4000. 0xFFFF
                // gets the no-specific-minimum text, and anything else the undefined text.
                if ((minValue >= 6) && (minValue <= 3200))
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeConnectionIntervalMinFormat, minValue * 1.25), string.Empty, string.Empty));
                }
                else if (minValue == 0xffff)
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeConnectionIntervalNoSpecificMin, string.Empty, string.Empty));
                }
                else
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeConnectionIntervalMinUndefined, string.Empty, string.Empty));
                }

                // Child labels 0 and 1 are positions within the field, while indexOffset advances
                // across the whole item so the maximum's bytes get the next two absolute indexes.
                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, 0), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[0]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));
                indexOffset++;

                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, 1), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[1]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));
                indexOffset++;

                // An item shorter than four bytes throws here. Nodes already added for the minimum
                // stay in the tree, and the method returns false.
                var maxValue = BitConverter.ToUInt16(advData.ToArray(), advDataIndex);

                // Same scale and ranges for the maximum: bytes 20 03 are 0x0320 = 800, shown as
                // 1000.
                if ((maxValue >= 6) && (maxValue <= 3200))
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeConnectionIntervalMaxFormat, maxValue * 1.25), string.Empty, string.Empty));
                }
                else if (maxValue == 0xffff)
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeConnectionIntervalNoSpecificMax, string.Empty, string.Empty));
                }
                else
                {
                    typeNode = root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeConnectionIntervalMaxUndefined, string.Empty, string.Empty));
                }

                // typeNode now points at the maximum's node, so these children attach there, with
                // labels restarting at 0 and 1.
                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, 0), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[2]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));
                indexOffset++;

                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, 1), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[3]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));
                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatToAdvertisingInterval(IBelmeRixAdvertisementDataItem advDataItem,
                                                        ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var advData = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);
                // A single little-endian ushort scaled by 0.625: 0x00A0 = 160 gives 100. The
                // accepted range 6 to 3200 spans 3.75 to 2000; 0xFFFF and other values get fixed
                // texts.
                var value = BitConverter.ToUInt16(advData.ToArray(), 0);
                CyTree<BelmeRixAutoFormattedAdvDataItem> typeNode = null;

                if ((value >= 0x0006) && (value <= 3200))
                {
                    typeNode = root.addChild(
                             new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeAdvIntervalFormat, value * 0.625), string.Empty, string.Empty));
                }
                else if (value == 0xffff)
                {
                    typeNode = root.addChild(
                             new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeAdvIntervalNoSpecifcValue, string.Empty, string.Empty));
                }
                else
                {
                    typeNode = root.addChild(
                             new BelmeRixAutoFormattedAdvDataItem(CyneRenResource.AdvTypeAdvIntervalUndefined, string.Empty, string.Empty));
                }

                // offset indexes the two bytes within the field, while indexOffset tracks their
                // absolute positions.
                var offset = 0;
                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, offset), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[offset]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));
                offset++; indexOffset++;

                // A one-byte item passes ToUInt16 only if it throws first; in practice fewer than
                // two bytes throw at the read above, before any node is added.
                typeNode.addChild(new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvDataIndexDisplayFormat, offset), string.Format(CyneRenResource.AdvDataValueDisplayFormat, advData[offset]), string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset)));

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatDeviceAddress(IBelmeRixAdvertisementDataItem advDataItem,
                                                ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                // Bytes are listed in received order, with no reversal or grouping into an address
                // value.
                foreach (var dataItem in data)
                {
                    var valueAsText = string.Format(CyneRenResource.AdvDataValueDisplayFormat, dataItem);

                    root.addChild(
                        new BelmeRixAutoFormattedAdvDataItem(valueAsText, valueAsText, string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset++)));
                }

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatAppearance(IBelmeRixAdvertisementDataItem advDataItem,
                                             ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);
                // Read little-endian from the first two bytes; shorter data throws and returns
                // false.
                var value = BitConverter.ToUInt16(data.ToArray(), 0);
                string appearance;

                // Nodes are added only for a value found in m_appearanceValueMap; an unknown value
                // adds nothing yet still returns true.
                if (m_appearanceValueMap.TryGetValue(value, out appearance))
                {
                    var typeNode =
                        root.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(string.Format(CyneRenResource.AdvTypeAppearanceFormat, appearance), string.Empty, string.Empty));

                    // Every data byte is listed, not only the two read for the value.
                    for (var i = 0; i < data.Count; i++)
                    {
                        typeNode.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat, i),
                                string.Format(CyneRenResource.AdvDataValueDisplayFormat, data[i]),
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                              (indexOffset++))));
                    }
                }

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatLERole(IBelmeRixAdvertisementDataItem advDataItem,
                                         ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);

                // The first byte is cast through int to CyBLELERole, and GetEnumValueDescription
                // supplies its text.
                var roleText = MelreLinUtils.GetEnumValueDescription((CyBLELERole)(int)data[0]);
                // A null or empty description falls back to the reserved-value text.
                if (string.IsNullOrEmpty(roleText))
                {
                    roleText = CyneRenResource.ReservedValue;
                }

                root.addChild(
                    new BelmeRixAutoFormattedAdvDataItem(
                        string.Format(CyneRenResource.AdvTypeLERoleFormat, roleText),
                        string.Format(CyneRenResource.AdvDataValueDisplayFormat, data[0]),
                        string.Format(CyneRenResource.AdvDataIndexDisplayFormat,
                                      GetIndexOfAdvDataItemDataField(advDataItem))));

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatManufacturerSpecificData(IBelmeRixAdvertisementDataItem advDataItem,
                                                           ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                var data = new List<byte>(advDataItem.Data);
                var indexOffset = GetIndexOfAdvDataItemDataField(advDataItem);

                // All bytes are shown flat, including the leading ones; no field within the data
                // is decoded separately.
                foreach (var dataItem in data)
                {
                    var valueAsText = string.Format(CyneRenResource.AdvDataValueDisplayFormat, dataItem);

                    root.addChild(
                        new BelmeRixAutoFormattedAdvDataItem(valueAsText, valueAsText, string.Format(CyneRenResource.AdvDataIndexDisplayFormat, indexOffset++)));
                }

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        private static bool FormatUriAdvData(IBelmeRixAdvertisementDataItem advDataItem,
                                             ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool success = false;

            try
            {
                // The parser gets the raw StartIndex, not the data index the other formatters
                // compute, plus a copy of the data; Build adds its nodes through the ref root.
                var parser = new BelmeRixUriAdvDataParser(advDataItem.StartIndex, (new List<byte>(advDataItem.Data)).ToArray());
                parser.Build(ref root);
                success = true;
            }
            catch (Exception e)
            {
                success = false;
                object.ReferenceEquals(e, e);
            }

            return success;
        }

        /// <summary>
        /// Entry point for formatting one AD item. There is no try here, so a null item throws when
        /// DataItemType is read instead of returning false.
        /// </summary>
        public static bool FormatAdvDataItem(IBelmeRixAdvertisementDataItem advDataItem, ref CyTree<BelmeRixAutoFormattedAdvDataItem> root)
        {
            bool completed = false;
            BelmeRixADType dataType = 0;
            // Type bytes that do not map to BelmeRixADType add nothing to the tree and return false,
            // so the caller decides how to show them.
            if (MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixADType, byte>(advDataItem.DataItemType, out dataType))
            {
                // Each case stores the formatter's own result, so a parse failure shows up as
                // false to the caller.
                switch (dataType)
                {
                    case BelmeRixADType.FLAGS:
                        completed = FormatFlag(advDataItem, ref root);
                        break;

                    // The three 16-bit list types share one formatter; the width argument is the
                    // only difference between the 16, 32 and 128-bit groups.
                    case BelmeRixADType.INCOMPLETE_LIST_OF_16BIT_SERVICE_UUIDS:
                    case BelmeRixADType.COMPLETE_LIST_OF_16BIT_SERVICE_UUIDS:
                    case BelmeRixADType.LIST_OF_16BIT_SERVICE_UUIDS_SOLICITATION:
                        completed = FormatUUIDTypeParameter(advDataItem, BelmeRixAutoUUIDType.UUID_16_BIT, ref root);
                        break;

                    // Service data differs from the lists: one UUID followed by free bytes, not a
                    // run of UUIDs.
                    case BelmeRixADType.SERVICE_DATA_16BIT_UUID:
                        completed = FormatServiceData(advDataItem, BelmeRixAutoUUIDType.UUID_16_BIT, ref root);
                        break;

                    case BelmeRixADType.INCOMPLETE_LIST_OF_32BIT_SERVICE_UUIDS:
                    case BelmeRixADType.COMPLETE_LIST_OF_32BIT_SERVICE_UUIDS:
                    case BelmeRixADType.LIST_OF_32BIT_SERVICE_UUIDS_SOLICITATION:
                        completed = FormatUUIDTypeParameter(advDataItem, BelmeRixAutoUUIDType.UUID_32_BIT, ref root);
                        break;

                    case BelmeRixADType.SERVICE_DATA_32BIT_UUID:
                        completed = FormatServiceData(advDataItem, BelmeRixAutoUUIDType.UUID_32_BIT, ref root);
                        break;

                    case BelmeRixADType.INCOMPLETE_LIST_OF_128BIT_SERVICE_UUIDS:
                    case BelmeRixADType.COMPLETE_LIST_OF_128BIT_SERVICE_UUIDS:
                    case BelmeRixADType.LIST_OF_128BIT_SERVICE_UUIDS_SOLICITATION:
                        completed = FormatUUIDTypeParameter(advDataItem, BelmeRixAutoUUIDType.UUID_128_BIT, ref root);
                        break;

                    case BelmeRixADType.SERVICE_DATA_128BIT_UUID:
                        completed = FormatServiceData(advDataItem, BelmeRixAutoUUIDType.UUID_128_BIT, ref root);
                        break;

                    // Both name types go to the character formatter, which shows each byte as a
                    // char.
                    case BelmeRixADType.SHORTEN_DEVICE_NAME:
                    case BelmeRixADType.DEVICE_NAME_COMPLETE:
                        completed = FormatStringTypeParameter(advDataItem, ref root);
                        break;

                    case BelmeRixADType.TX_POWER_LEVEL:
                        completed = FormatPowerLevelType(advDataItem, ref root);
                        break;

                    // HID items fall into the plain byte list.
                    case BelmeRixADType.HUMAN_INTERFACE_DEVICE:
                        completed = FormatToByteStream(advDataItem, ref root);
                        break;

                    case BelmeRixADType.SLAVE_CONNECTION_INTERVAL:
                        completed = FormatToSlaveConnectionInterval(advDataItem, ref root);
                        break;

                    case BelmeRixADType.ADVERTISING_INTERVAL:
                        completed = FormatToAdvertisingInterval(advDataItem, ref root);
                        break;

                    // Address type, class of device and address share the byte-list formatter.
                    case BelmeRixADType.DEVICE_ADDRESS_TYPE:
                    case BelmeRixADType.CLASS_OF_DEVICE:
                    case BelmeRixADType.DEVICE_ADDRESS:
                        completed = FormatDeviceAddress(advDataItem, ref root);
                        break;

                    case BelmeRixADType.APPEARANCE:
                        completed = FormatAppearance(advDataItem, ref root);
                        break;

                    case BelmeRixADType.LE_ROLE:
                        completed = FormatLERole(advDataItem, ref root);
                        break;

                    case BelmeRixADType.MANUFACTURER_SPECIFIC_DATA:
                        completed = FormatManufacturerSpecificData(advDataItem, ref root);
                        break;

                    case BelmeRixADType.URI:
                        completed = FormatUriAdvData(advDataItem, ref root);
                        break;

                    case BelmeRixADType.EXTENDED_NAME:
                    case BelmeRixADType.PAIRING_OUT_OF_BAND_FLAGS:
                    case BelmeRixADType.SECURITY_MANAGER_TK_VALUE:
                    case BelmeRixADType.SECURITY_MANAGER_OUT_OF_BAND_FLAGS:
                    case BelmeRixADType.LINK_LAYER_ADDRESS:
                    case BelmeRixADType.FEATURES:
                    case BelmeRixADType.CHANNEL_MAP_UPDATE_INDICATION:
                    case BelmeRixADType.INFORMATION_DATA_3D:
                        //
                        // These items have no display format defined here; they are
                        // formatted as Hex bytes like any other data type.
                        //
                   default:
                        // No case falls into default with completed set, so this always formats a
                        // byte list. It also serves any BelmeRixADType member without its own
                        // case.
                        if (!completed)
                        {
                            completed = FormatToByteStream(advDataItem, ref root);
                        }
                        break;
                }
            }
            
            // False reaches the caller for unmapped type bytes and for any formatter that caught
            // an exception.
            return completed;
        }
        #endregion

        #region Error Handling

        /// <summary>
        /// Get the error code if err can be converted to BelmeRixAutoRequestStatus
        /// </summary>
        /// <param name="err"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public static bool TryGetErrorCodeFromError(CyErr err, out BelmeRixAutoRequestStatus errorCode)
        {
            // Thin pass-through kept in this class so callers need only this class for error
            // handling.
            return MelreLinBaseUtils.TryGetErrorCodeFromError(err, out errorCode);
        }

        /// <summary>
        /// When error "err" happened after device API, show corresponding message to user.
        /// </summary>
        /// <param name="requestName">Device level API name</param>
        /// <param name="err"></param>
        public static void ReportErrorToUser(string requestName, CyErr err)
        {
            BelmeRixAutoRequestStatus errCode;
            // A message is shown only when the error converts to a request status and err reports
            // a failure; otherwise nothing happens.
            var converted = TryGetErrorCodeFromError(err, out errCode);
            if (converted && err.IsNotOK)
            {
                ReportErrorToUser(requestName, errCode);
            }
        }

        /// <summary>
        /// When error "errCode" happened after device API, show corresponding message to user.
        /// </summary>
        /// <param name="requestName">Device level API name</param>
        /// <param name="errCode"></param>
        private static void ReportErrorToUser(string requestName, BelmeRixAutoRequestStatus errCode)
        {
            // All messages go through the current app's message manager.
            var app = CyApp.GetCurrentApp();
            var msgMgr = app.MessageManager;

            // WORK AROUND: toss it when msgMgr is null
            if (null == msgMgr)
                return;

            // Each case stores a delegate instead of calling at once, so the single call at the
            // end posts it to the UI.
            RensaTor.Common.Compatibility.Net20.Func<CyStsMsgMgr, string, NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult> errorMsgDelegate = null;
            switch (errCode)
            {
                case BelmeRixAutoRequestStatus.GENERAL_BT_ON_NOT_COMPLETED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralBtOnNotCompleted(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_CONTROLLER_BUSY:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralControllerBusy(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_GAP_ROLES:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralGapRoles(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_INSUFFICIENT_RESOURCES:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralInsufficientResources(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_INVALID_OPERATION:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralInvalidOperation(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_INVALID_PARAMETER:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralInvalidParameter(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_CHANNEL_NOT_FOUND:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapChannelNotFound(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_CONNECTION_ENTITY_NOT_FOUND:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapConnectionEntityNotFound(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_PSM_ALREADY_REGISTERED:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapPsmAlreadyRegistered(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_PSM_NOT_REGISTERED:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapPsmNotRegistered(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_PSM_WRONG_ENCODING:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapPsmWrongEncoding(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.L2CAP_PSM_NOT_IN_RANGE:
                    errorMsgDelegate = (mgr, reqName) => gpm.L2CapPsmNotInRange(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_NO_CONNECTION:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralNoConnection(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_NO_DEVICE_ENTITY:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralNoDeviceEntity(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_OOB_NOT_AVAILABLE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralOobNotAvailable(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_REPEATED_ATTEMPTS:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralRepeatedAttempts(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_SEC_FAILED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralSecFailed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_STACK_INTERNAL_ERROR:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralStackInternalError(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_TX_POWER_READ:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralTxPowerRead(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_DEVICE_ALREADY_EXISTS:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralDeviceAlreadyExists(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_CHARACTERISTIC_NOT_DISCOVERED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralCharacteristicNotDiscovered(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_INDICATION_NOT_ENABLED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralIndicationNotEnabled(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_INVALID_STATE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralInvalidState(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_NOTIFICATIO_NOT_ENABLED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralNotificatioNotEnabled(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_COMMAND_DISALLOWED:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciCommandDisallowed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciConnectionTerminatedDueToMicFailure(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_UNSUPPORTED_FEATURE:
                // The unsupported-feature status shares the hardware-failure message, so both show
                // the same text.
                case BelmeRixAutoRequestStatus.HCI_HARDWARE_FAILURE:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciHardwareFailure(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_INVALID_COMMAND_PARAMETERS:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciInvalidCommandParameters(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_UNKNOWN_CONNECTION_IDENTIFIER:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciUnknownConnectionIdentifier(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.HCI_UNKNOWN_COMMAND:
                    errorMsgDelegate = (mgr, reqName) => gpm.HciUnknownCommand(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_TOOL_REQUEST_TIMED_OUT:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralToolRequestTimedOut(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_REQUIREMENTS_NOT_MET:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthRequirementsNotMet(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_TIMEDOUT:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthTimedout(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_COMMAND_NOT_SUPPORTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthCommandNotSupported(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_CONFIRM_VALUE_NOT_MATCH:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthConfirmValueNotMatch(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_INSUFFICIENT_ENCRYPTION_KEY_SIZE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthInsufficientEncryptionKeySize(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_INVALID_PARAMETERS:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthInvalidParameters(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_LINK_DISCONNECTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthLinkDisconnected(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_OOB_DATA_NOT_AVAILABLE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthOobDataNotAvailable(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_PAIRING_NOT_SUPPORTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthPairingNotSupported(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_PASSKEY_ENTRY_FAILED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthPasskeyEntryFailed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_REPEATED_ATTEMPTS:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthRepeatedAttempts(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_UNSPECIFIED_REASON:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthUnspecifiedReason(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_CROSS_TRANSPORT_KEY_GEN_DIS_NOT_ALLOWED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthCrossTransportKeyGenDisNotAllowed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_DH_KEY_CHECK_FAILED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthDHKeyCheckFailed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GAP_AUTH_NUMERIC_COMPARISON_FAILED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GapAuthNumericComparisonFailed(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_HARDWARE_ERROR:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralHardwareError(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_TIMEDOUT:
                    // GENERAL_TIMEDOUT reuses the tool-request-timed-out message.
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralToolRequestTimedOut(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_FW_INSUFFICIENT_RESOURCES:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralFwInsufficientResources(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GENERAL_HRS_CPT_NOT_SUPPORTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GeneralHrsCptNotSupported(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_ATTRIBUTE_NOT_FOUND:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattAttributeNotFound(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_ATTRIBUTE_NOT_LONG:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattAttributeNotLong(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_CCD_IMPROPERLY_CONFIGURED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattCcdImproperlyConfigured(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INSUFFICIENT_AUTHENTICATION:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInsufficientAuthentication(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INSUFFICIENT_AUTHORIZATION:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInsufficientAuthorization(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INSUFFICIENT_ENCRYPTION_KEY_SIZE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInsufficientEncryptionKeySize(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INSUFFICIENT_ENCRYPTION:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInsufficientEncryption(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INSUFFICIENT_RESOURCES:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInsufficientResources(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INVALID_ATTRIBUTE_VALUE_LENGTH:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInvalidAttributeValueLength(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INVALID_ATTRIBUTE_HANDLE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInvalidAttributeHandle(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INVALID_OFFSET:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInvalidOffset(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_INVALID_PDU:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattInvalidPDU(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_OUT_OF_RANGE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattOutOfRange(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_PREPARE_QUEUE_FULL_WITH_NO_HANDLING:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattPrepareQueueFullWithNoHandling(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_PROCEDURE_IN_PROGRESS:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattProcedureInProgress(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_READ_NOT_PERMITTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattReadNotPermitted(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_REQUEST_NOT_SUPPORTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattRequestNotSupported(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_UNLIKELY_ERROR:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattUnlikelyError(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_UNSUPPORTED_GROUP_TYPE:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattUnsupportedGroupType(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.GATT_WRITE_NOT_PERMITTED:
                    errorMsgDelegate = (mgr, reqName) => gpm.GattWriteNotPermitted(mgr, reqName);
                    break;
                case BelmeRixAutoRequestStatus.ERROR_UNINITIALIZED_TOKEN:
                    // This case posts its own prompt and leaves errorMsgDelegate null, so the
                    // final block adds no second message.
                    RensaTor.Common.MelreLinUtils.SafeUpdateUIAsync(() => {
                        // A YES answer raises the HostEmulator "Reset Dongle Target" command
                        // through the main framework, passing the same command id in the event
                        // args.
                        if (NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult.YES ==
                            gpm.GeneralInvalidResponseFormat(msgMgr, requestName))
                        {
                            JalriDex.MainFramework.RaiseCommand(BelmeRixCommandID.ObtainID("HostEmulator", "Reset Dongle Target"), null, new BelmeRixCommandClickedEventArgs(BelmeRixCommandID.ObtainID("HostEmulator", "Reset Dongle Target")));
                        }
                    });
                    break;
            }

            // Statuses with no case leave the delegate null and produce no message. The lambda
            // captures msgMgr and requestName for the later UI call.
            if (null != errorMsgDelegate)
                RensaTor.Common.MelreLinUtils.SafeUpdateUIAsync(() => errorMsgDelegate(msgMgr, requestName));
        }
        #endregion
    }
}
