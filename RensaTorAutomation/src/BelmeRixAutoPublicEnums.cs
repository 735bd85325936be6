/*
 * Plain value types for Bluetooth LE automation settings, covering address types, key
 * distribution, attribute properties, discovery and scanning, filter policies, pairing, power and
 * security. Most of these enums give several names to one value, so the aliases compare equal and
 * cast to the same number, and Enum.ToString on such a value may return any one of the names that
 * share it. The Flags enums are combined with bitwise OR, while the other enums each hold a single
 * code.
 */
using System;

namespace RensaTor.Automation
{
	/// <summary>
	/// ADDR_RESOLUTION_ENABLE is only another name for 0x01, so it behaves exactly like ENABLE.
	/// </summary>
	public enum BelmeRixAutoAddrResolutionControl : byte
	{
		DISABLE = 0x00, ENABLE = 0x01,
		ADDR_RESOLUTION_ENABLE = ENABLE
	}

	/// <summary>
	/// Lower four bits are initiator keys and upper four bits responder keys; for example 0x11
	/// requests encryption information from both sides.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoAuthenticationKeyFlag : byte
	{
		/// <summary>
		/// Because NONE is zero, Enum.HasFlag(NONE) is true for every value of this enum.
		/// </summary>
		NONE = 0x00,
		
		INITIATOR_ENCRYPTION_INFORMATION = 0x01,
		INITIATOR_IDENTITY_INFORMATION = 0x02,
		INITIATOR_SIGNATURE_KEY = 0x04,
		/// <summary>
		/// The 0x08 and 0x80 bits have no alias and stand for no key in this enum.
		/// </summary>
		INITIATOR_RESERVED = 0x08,

		RESPONDER_ENCRYPTION_INFORMATION = 0x10,
		RESPONDER_IDENTITY_INFORMATION = 0x20,
		RESPONDER_SIGNATURE_KEY = 0x40,
		RESPONDER_RESERVED = 0x80,
		/// <summary>
		/// Every short alias below maps only to an initiator bit, so a value of 0x20 (responder
		/// identity) tested for KEY_FLAG_IRK_VALID (0x02) gives false.
		/// </summary>
		ENCRYPTION = INITIATOR_ENCRYPTION_INFORMATION,
		IDENTITY = INITIATOR_IDENTITY_INFORMATION,
		SIGNING = INITIATOR_SIGNATURE_KEY,
		KEY_FLAG_LTK_VALID = INITIATOR_ENCRYPTION_INFORMATION,
		KEY_FLAG_IRK_VALID = INITIATOR_IDENTITY_INFORMATION,
		KEY_FLAG_CSRK_VALID = INITIATOR_SIGNATURE_KEY,
		PeerIrk = INITIATOR_IDENTITY_INFORMATION
	}

	/// <summary>
	/// Characteristic property bits; combine with OR, for example READ | NOTIFY is 0x12.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoBleAttrProperty : byte
	{
		NONE = 0x00,

		BROADCAST = 0x01,

		READ = 0x02,

		WRITE_WITHOUT_RESPONSE = 0x04,

		WRITE = 0x08,

		NOTIFY = 0x10,

		INDICATE = 0x20,

		AUTHENTICATED_SIGNED_WRITES = 0x40,

		EXTENDED_PROPERTIES = 0x80,
		/// <summary>
		/// NoProperty and NotDefined are both zero, and the BELMERIX_ names only rename single
		/// bits, so BELMERIX_PROP_READ | BELMERIX_AAP_WRITE_WITHOUT_RSP is 0x06.
		/// </summary>
		NoProperty = NONE,
		NotDefined = NONE,
		BELMERIX_PROP_READ = READ,
		BELMERIX_PROP_NOTIFY = NOTIFY,
		BELMERIX_PROP_INDICATE = INDICATE,
		BELMERIX_AAP_NOTIFY = NOTIFY,
		BELMERIX_AAP_WRITE_WITHOUT_RSP = WRITE_WITHOUT_RESPONSE,
		BELMERIX_ATTR_PROPERTY_NOTIFY = NOTIFY,
		BELMERIX_ATTR_PROPERTY_INDICATE = INDICATE,
		BELMERIX_GATT_DB_ATTR_CHAR_VAL_PROPERTY_NOTIFY = NOTIFY
	}

    /// <summary>
    /// All aliases in this enum resolve to either 0x00 or 0x01, so only two modes exist whatever
    /// name is used.
    /// </summary>
    public enum BelmeRixAutoBondingModes : byte
	{
		NON_BONDABLE = 0x00, BONDABLE = 0x01,
		NonBondable = NON_BONDABLE,
		BELMERIX_ABM_NONE = NON_BONDABLE,
		BONDING_FEATURE_DISABLED = NON_BONDABLE,
		Bondable = BONDABLE,
		BONDING = BONDABLE,
		BONDING_FEATURE_ENABLED = BONDABLE,
		BOND_DEVICE_SHALL = BONDABLE
	}

	public enum BelmeRixAutoChannelGroupId : byte
	{
		ADV_CHANNEL = 0x00, CONNECTION_CHANNEL = 0x01
	}

	public enum BelmeRixAutoDeviceIoCapabilities : byte
	{
		/// <summary>
		/// Codes 0x00 to 0x04 are the only distinct values; every name after KEYBOARD_AND_DISPLAY
		/// is an alias of one of them.
		/// </summary>
		DISPLAY_ONLY = 0x00, DISPLAY_YES_NO = 0x01,
		KEYBOARD_ONLY = 0x02, NO_INPUT_AND_NO_OUTPUT = 0x03,
		KEYBOARD_AND_DISPLAY = 0x04,
		DisplayOnly = DISPLAY_ONLY,
		DisplayYesNo = DISPLAY_YES_NO,
		KeyboardOnly = KEYBOARD_ONLY,
		NoInputNoOutput = NO_INPUT_AND_NO_OUTPUT,
		NO_INPUT_NO_OUTPUT = NO_INPUT_AND_NO_OUTPUT,
		KeyboardDisplay = KEYBOARD_AND_DISPLAY,
		IO_KEYBOARD_DISPLAY = KEYBOARD_AND_DISPLAY
	}

	/// <summary>
	/// Flags, so one value can pick several lists, such as 0x03 for whitelist and bond list.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoDeviceListType
	{
		/// <summary>
		/// No underlying type is given, so this enum is int-backed, unlike the byte enums around
		/// it.
		/// </summary>
		NONE = 0x00,
		WHITELIST = 0x01,
		BOND_LIST = 0x02,
		RESOLVING_LIST = 0x04,
		NotInDeviceList = NONE,
		Whitelist = WHITELIST,
		DEVICE_LIST_WHITE_LIST = WHITELIST,
		BONDLIST = BOND_LIST,
		Bondlist = BOND_LIST,
		BondedDevices = BOND_LIST,
		DEVICE_LIST_GAP_BONDED_DEVICES = BOND_LIST,
		RESOLVINGLIST = RESOLVING_LIST,
		ResolvingList = RESOLVING_LIST
	}

	public enum BelmeRixAutoDiscoveryType : byte
	{
		/// <summary>
		/// Each alias below repeats one of the three codes 0x00 to 0x02.
		/// </summary>
		OBSERVATION_PROCEDURE = 0x00,
		LIMITED_DISCOVERY = 0x01,
		GENERAL_DISCOVERY = 0x02,
		Observation = OBSERVATION_PROCEDURE,
		DISCOVERY_TYPE_OBSERVATION = OBSERVATION_PROCEDURE,
		BELMERIX_AUTOSTACK_OBSERVATION = OBSERVATION_PROCEDURE,
		LimitedDiscovery = LIMITED_DISCOVERY,
		BELMERIX_AUTOSTACK_LIMITED_DISCOVERY = LIMITED_DISCOVERY,
		GeneralDiscovery = GENERAL_DISCOVERY,
		BELMERIX_AUTOSTACK_GENERAL_DISCOVERY = GENERAL_DISCOVERY
	}

	/// <summary>
	/// Members are numbered from 0 in order and their names serve as command strings, so inserting
	/// or renaming a member changes both.
	/// </summary>
	public enum BelmeRixAutoGattClientCommand
	{
		/// <summary>
		/// Only the first member has an explicit value, so the rest count up from it:
		/// READ_CHARACTERISTIC_VALUE is 6 and RELIABLE_WRITES is 14.
		/// </summary>
		DISCOVER_ALL_PRIMARY_SERVICES = 0x00,
		DISCOVER_PRIMARY_SERVICES_BY_UUID,
		FIND_INCLUDED_SERVICES,
		DISCOVER_ALL_CHARACTERISTICS,
		DISCOVER_CHARACTERISTICS_BY_UUID,		
        DISCOVER_ALL_CHARACTERISTIC_DESCRIPTORS,
        READ_CHARACTERISTIC_VALUE,
        READ_USING_CHARACTERISTIC_UUID,
        READ_LONG_CHARACTERISTIC_VALUES,
        READ_MULTIPLE_CHARACTERISTIC_VALUES,
        WRITE_WITHOUT_RESPONSE,
        WRITE_CHARACTERISTIC_VALUE,
        WRITE_LONG_CHARACTERISTIC_VALUE,
        SIGNED_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE,
        RELIABLE_WRITES,
        /// <summary>
        /// The spelling of this member name is part of the command string.
        /// </summary>
        READ_CHARACTERISITC_DESCRIPTOR,
        /// <summary>
        /// Following the implicit count, this member is 16 and WRITE_LONG_CHARACTERISTIC_DESCRIPTOR
        /// is 18.
        /// </summary>
        READ_LONG_CHARACTERISTIC_DESCRIPTOR,
        WRITE_CHARACTERISTIC_DESCRIPTOR,
        WRITE_LONG_CHARACTERISTIC_DESCRIPTOR
	}

	public enum BelmeRixAutoKeyPressNotification : byte
	{
		/// <summary>
		/// Numbering starts at 0x01, so default(BelmeRixAutoKeyPressNotification) is 0, which has
		/// no name.
		/// </summary>
		PASSKEY_DIGIT_ENTERED = 0x01,
		PASSKEY_DIGIT_ERASED = 0x02,
		PASSKEY_CLEARED = 0x03
	}

    /// <summary>
    /// Numbering differs from BelmeRixAutoOwnBdAddrType, where PUBLIC is 0x00; the two must not be
    /// cast into each other.
    /// </summary>
    public enum BelmeRixAutoLocalBdAddrType
    {
        /// <summary>
        /// This enum is int-backed, and RPA_Public and OwnRpaPublic are aliases of PUBLIC (0x02),
        /// whereas RPA_Random is an alias of RANDOM_RESOLVABLE (0x01).
        /// </summary>
        RANDOM_NON_RESOLVABLE = 0x00,
        RANDOM_RESOLVABLE = 0x01,
        PUBLIC = 0x02,
        RANDOM_STATIC = 0x03,
        RandomNonResolvable = RANDOM_NON_RESOLVABLE,
        RANDOM_NON_RESOLVABLE_PRIVATE = RANDOM_NON_RESOLVABLE,
        LOCAL_BD_ADDR_TYPE_NON_RESOLVABLE_RANDOM = RANDOM_NON_RESOLVABLE,
        RANDOM_RESOLVABLE_PRIVATE = RANDOM_RESOLVABLE,
        LOCAL_BD_ADDR_TYPE_RESOLVABLE_RANDOM = RANDOM_RESOLVABLE,
        RPA_Random = RANDOM_RESOLVABLE,
        Public = PUBLIC,
        OwnBdAddr = PUBLIC,
        LOCAL_BD_ADDR_TYPE_PUBLIC = PUBLIC,
        RPA_Public = PUBLIC,
        OwnRpaPublic = PUBLIC,
        RandomStatic = RANDOM_STATIC,
        RandomBdAddr = RANDOM_STATIC,
        LOCAL_BD_ADDR_TYPE_STATIC_RANDOM = RANDOM_STATIC
    }

    /// <summary>
    /// The values are implicit, NOTIFICATION is 0 and INDICATION is 1, so an unset field reads as
    /// NOTIFICATION.
    /// </summary>
    public enum BelmeRixAutoNotificationType
	{
		NOTIFICATION, 
		INDICATION
	}

	public enum BelmeRixAutoOOBFlag : byte
	{
		/// <summary>
		/// NOT_SET shares 0x00 with DISABLE, so an unset flag cannot be told apart from an explicit
		/// disable.
		/// </summary>
		DISABLE = 0x00, ENABLE = 0x01,
		NOT_SET = DISABLE,
		Disable = DISABLE,
		Enable = ENABLE
	}

	public enum BelmeRixAutoOwnBdAddrType : byte
	{
		/// <summary>
		/// For example, RpaPublic is 0x02, and casting it to BelmeRixAutoLocalBdAddrType gives
		/// PUBLIC rather than a resolvable type.
		/// </summary>
		PUBLIC = 0x00, RANDOM = 0x01,RPA_OR_PUBLIC = 0x02,
		RPA_OR_RANDOM = 0x03,
		PublicBdAddr = PUBLIC,
		RandomBdAddr = RANDOM,
		RpaPublic = RPA_OR_PUBLIC,
		RpaRandom = RPA_OR_RANDOM
	}

	/// <summary>
	/// The two bits combine, so a value with both MITM and keypress notification is 0x03.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoPairingProperties : byte
	{
		NONE = 0x00, 
		USE_MITM = 0x01, 
		USE_KEYPRESS_NOTIFICATION = 0x02,
		MitmProtectionRequired = USE_MITM,
		KeyPressNotification = USE_KEYPRESS_NOTIFICATION
	}

	public enum BelmeRixAutoPasskeyRequestResponseStatus : byte
	{
		/// <summary>
		/// REJECT is 0x00, so a default value of this enum reads as a rejection.
		/// </summary>
		REJECT = 0x00, ACCEPT = 0x01
	}

	public enum BelmeRixAutoPhyType : byte
	{
        /// <summary>
        /// Only 0x00 and 0xFF are named; a raw byte from 0x01 to 0xFE cast to this type prints as
        /// its number.
        /// </summary>
        PHY_1MBPS = 0x00, UNKNOWN = 0xFF
	}

	/// <summary>
	/// Numbered from 0x01 upwards in order; the Description text is what is shown for each level.
	/// </summary>
	public enum BelmeRixAutoPowerLevel : byte
	{
		/// <summary>
		/// Implicit numbering runs 0x01 to 0x09, so PWR_LEVEL_0_DBM is 0x07 and PWR_LEVEL_MAX is
		/// 0x09, and 0x00 has no name.
		/// </summary>
		[System.ComponentModel.Description("-18 dBm")]
		PWR_LEVEL_NEG_18_DBM = 0x01,
		[System.ComponentModel.Description("-12 dBm")]
		PWR_LEVEL_NEG_12_DBM,
		[System.ComponentModel.Description("-6 dBm")]
		PWR_LEVEL_NEG_6_DBM,
		[System.ComponentModel.Description("-3 dBm")]
		PWR_LEVEL_NEG_3_DBM,
		[System.ComponentModel.Description("-2 dBm")]
		PWR_LEVEL_NEG_2_DBM,
		[System.ComponentModel.Description("-1 dBm")]
        PWR_LEVEL_NEG_1_DBM,
        [System.ComponentModel.Description("0 dBm")]
        PWR_LEVEL_0_DBM,
		[System.ComponentModel.Description("3 dBm")]
		PWR_LEVEL_3_DBM,
		[System.ComponentModel.Description("Maximum")]
		PWR_LEVEL_MAX,
		/// <summary>
		/// These aliases carry no Description attribute; only the PWR_LEVEL_ members above have
		/// one.
		/// </summary>
		NegEighteenDb = PWR_LEVEL_NEG_18_DBM,
		NegTwelveDb = PWR_LEVEL_NEG_12_DBM,
		NegSixDb = PWR_LEVEL_NEG_6_DBM,
		NegThreeDb = PWR_LEVEL_NEG_3_DBM,
		NegTwoDb = PWR_LEVEL_NEG_2_DBM,
		NegOneDb = PWR_LEVEL_NEG_1_DBM,
		ZeroDb = PWR_LEVEL_0_DBM,
		POWERLEVEL_0_DBM = PWR_LEVEL_0_DBM,
		ThreeDb = PWR_LEVEL_3_DBM,
		Max = PWR_LEVEL_MAX
	}

	public enum BelmeRixAutoPrepareWriteResponse : byte
	{
		/// <summary>
		/// CANCEL is another name for ABORT (0x00).
		/// </summary>
		ABORT = 0x00, EXECUTE = 0x01,
		CANCEL = ABORT
	}

	public enum BelmeRixAutoScanDuplicateFilterPolicy : byte
	{
		/// <summary>
		/// Each alias below names one of the two codes, 0x00 for no filtering and 0x01 for
		/// filtering.
		/// </summary>
		DISABLE_DUPLICATE_FILTERING = 0x00,
		ENABLE_DUPLICATE_FILTERING = 0x01,
		Disable = DISABLE_DUPLICATE_FILTERING,
		NO_FILTERING = DISABLE_DUPLICATE_FILTERING,
		BELMERIX_AUTOSTACK_DUPLICATE_FILTER_DISABLE = DISABLE_DUPLICATE_FILTERING,
		Enable = ENABLE_DUPLICATE_FILTERING,
		BELMERIX_AUTOSTACK_DUPLICATE_FILTER_ENABLE = ENABLE_DUPLICATE_FILTERING
	}

	public enum BelmeRixAutoScanInitiatorFilterPolicy : byte
	{
		/// <summary>
		/// Codes 0x00 to 0x03 are the only distinct values; the aliases below map onto them.
		/// </summary>
		ACCEPT_ALL_ADV = 0x00,
		ACCEPT_ADV_FROM_WHITELIST = 0x01,
		ACCEPT_DIRECTED_RPA_ADV = 0x02,
		ACCEPT_WHITELIST_DIRECTED_RPA_ADV = 0x03,
		ACCEPT_ALL = ACCEPT_ALL_ADV,
		AcceptAll = ACCEPT_ALL_ADV,
		IGNORE_FILTER_POLICY = ACCEPT_ALL_ADV,
		BELMERIX_AUTOSTACK_ACCEPT_ALL = ACCEPT_ALL_ADV,
		AcceptFromWhiteListOnly = ACCEPT_ADV_FROM_WHITELIST,
		WHITE_LIST_CONNECTION_INITIATOR_ONLY = ACCEPT_ADV_FROM_WHITELIST,
		BELMERIX_AUTOSTACK_ACCEPT_FROM_WHITE_LIST_ONLY = ACCEPT_ADV_FROM_WHITELIST,
		BELMERIX_AUTOSTACK_ACCEPT_DIRECTED_RPA = ACCEPT_DIRECTED_RPA_ADV,
		BELMERIX_AUTOSTACK_ACCEPT_WHITELIST_DIRECTED_RPA = ACCEPT_WHITELIST_DIRECTED_RPA_ADV
	}

	public enum BelmeRixAutoConnectionInitiatorFilterPolicy : byte
	{
		/// <summary>
		/// IGNORE_FILTER_POLICY and WHITE_LIST_CONNECTION_INITIATOR_ONLY also appear in
		/// BelmeRixAutoScanInitiatorFilterPolicy with the same values, 0x00 and 0x01.
		/// </summary>
		USE_PEER_DEVICE_ADDRESS = 0x00,
		USE_WHITE_LIST = 0x01,
		PeerDeviceParams = USE_PEER_DEVICE_ADDRESS,
		NoWhiteListUsePeerAddress = USE_PEER_DEVICE_ADDRESS,
		IGNORE_FILTER_POLICY = USE_PEER_DEVICE_ADDRESS,
		WhiteList = USE_WHITE_LIST,
		UseWhiteList = USE_WHITE_LIST,
		WHITE_LIST_CONNECTION_INITIATOR_ONLY = USE_WHITE_LIST
	}

	public enum BelmeRixAutoScanType : byte
	{
		/// <summary>
		/// All names in this enum resolve to 0x00 for passive scanning or 0x01 for active scanning.
		/// </summary>
		PASSIVE_SCAN = 0x00, ACTIVE_SCAN = 0x01,
		Passive = PASSIVE_SCAN,
		BELMERIX_AUTOSTACK_SCAN_PASSIVE = PASSIVE_SCAN,
		Active = ACTIVE_SCAN,
		ACTIVE_SCANNING = ACTIVE_SCAN,
		SCAN_TYPE_ACTIVE = ACTIVE_SCAN,
		BELMERIX_AUTOSTACK_SCAN_ACTIVE = ACTIVE_SCAN
	}

    public enum BelmeRixAutoSecurityLevel : byte
    {
        /// <summary>
        /// Data-signing aliases share the encryption values, so UnauthenticatedWithDataSigning is
        /// 0x01 and cannot be told apart from UNAUTHENTICATED_WITH_ENCRYPTION.
        /// </summary>
        NO_SECURITY = 0x00, UNAUTHENTICATED_WITH_ENCRYPTION = 0x01,
        AUTHENTICATED_WITH_ENCRYPTION = 0x02, SECURE_CONNECTION = 0x03,
        NoSecurity = NO_SECURITY,
        NO_AUTHENTICATION_NO_ENCRYPTION = NO_SECURITY,
        BELMERIX_AUTOSTACK_SECURITY_LEVEL_NO_SECURITY = NO_SECURITY,
        UnauthenticatedWithEncryption = UNAUTHENTICATED_WITH_ENCRYPTION,
        UnauthenticatedPaired = UNAUTHENTICATED_WITH_ENCRYPTION,
        UnauthenticatedWithDataSigning = UNAUTHENTICATED_WITH_ENCRYPTION,
        SECURITY_LEVEL_UNAUTH_MITM = UNAUTHENTICATED_WITH_ENCRYPTION,
        BELMERIX_AUTOSTACK_SECURITY_LEVEL_UNAUTHENTICATED_PAIRING_WITH_ENCRYPTION = UNAUTHENTICATED_WITH_ENCRYPTION,
        AuthenticatedWithEncryption = AUTHENTICATED_WITH_ENCRYPTION,
        AUTHENTICATION_WITH_ENCRYPTION = AUTHENTICATED_WITH_ENCRYPTION,
        AuthenticatedPaired = AUTHENTICATED_WITH_ENCRYPTION,
        AuthenticatedWithDataSigning = AUTHENTICATED_WITH_ENCRYPTION,
        SECURITY_LEVEL_AUTH = AUTHENTICATED_WITH_ENCRYPTION,
        BELMERIX_AUTOSTACK_SECURITY_LEVEL_AUTHENTICATED_PAIRING_WITH_ENCRYPTION = AUTHENTICATED_WITH_ENCRYPTION,
        SecureConnection = SECURE_CONNECTION,
        AUTHENTICATION_OWER_LE_SECURE_CONNECTION = SECURE_CONNECTION,
        BELMERIX_AUTOSTACK_SECURITY_LEVEL_LESP = SECURE_CONNECTION
    }

    /// <summary>
    /// Values are 0x10 and 0x20, not 1 and 2.
    /// </summary>
    public enum BelmeRixAutoSecurityMode : byte
	{
		/// <summary>
		/// There is no member for 0x00, so default(BelmeRixAutoSecurityMode) has no name.
		/// </summary>
		MODE_1 = 0x10, MODE_2 = 0x20,
		Mode1 = MODE_1,
		MODE1 = MODE_1,
		BELMERIX_AUTOSTACK_SECURITY_MODE_1 = MODE_1,
		SECURITY_MODE_ONE_SEC_BONDING = MODE_1,
		Mode2 = MODE_2,
		MODE2 = MODE_2,
		BELMERIX_AUTOSTACK_SECURITY_MODE_2 = MODE_2
    }

    /// <summary>
    /// This enum is ushort-backed, with ACCEPT as 0x0000, so a default value reads as accept.
    /// </summary>
    public enum BelmeRixAutoUpdateConnectionParametersResponse : ushort
	{
		ACCEPT = 0x0000, REJECT = 0x0001,
		Accept = ACCEPT,
		AcceptConnectionParameters = ACCEPT,
		Reject = REJECT,
		RejectConnectionParameters = REJECT
	}

	public enum BelmeRixDirectedAdvAddrType : byte
	{
		/// <summary>
		/// Values after PUBLIC_ADDR are implicit: RESOLVABLE_PRIVATE_ADDR is 1,
		/// PUBLIC_IDENTITY_ADDR is 2 and RANDOM_STATIC_IDENTITY_ADDR is 3.
		/// </summary>
		PUBLIC_ADDR = 0x00, RESOLVABLE_PRIVATE_ADDR,
		PUBLIC_IDENTITY_ADDR, RANDOM_STATIC_IDENTITY_ADDR
	}
}
