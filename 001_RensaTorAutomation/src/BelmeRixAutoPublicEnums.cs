using System;

namespace RensaTor.Automation
{
	public enum BelmeRixAutoAddrResolutionControl : byte
	{
		DISABLE = 0x00, ENABLE = 0x01
	}

	/// <summary>
	/// Lower four bits are initiator keys and upper four bits responder keys; for example 0x11
	/// requests encryption information from both sides.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoAuthenticationKeyFlag : byte
	{
		NONE = 0x00,
		
		INITIATOR_ENCRYPTION_INFORMATION = 0x01,
		INITIATOR_IDENTITY_INFORMATION = 0x02,
		INITIATOR_SIGNATURE_KEY = 0x04,
		INITIATOR_RESERVED = 0x08,

		RESPONDER_ENCRYPTION_INFORMATION = 0x10,
		RESPONDER_IDENTITY_INFORMATION = 0x20,
		RESPONDER_SIGNATURE_KEY = 0x40,
		RESPONDER_RESERVED = 0x80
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

		EXTENDED_PROPERTIES = 0x80
	}

    public enum BelmeRixAutoBondingModes : byte
	{
		NON_BONDABLE = 0x00, BONDABLE = 0x01
	}

	public enum BelmeRixAutoChannelGroupId : byte
	{
		ADV_CHANNEL = 0x00, CONNECTION_CHANNEL = 0x01
	}

	public enum BelmeRixAutoDeviceIoCapabilities : byte
	{
		DISPLAY_ONLY = 0x00, DISPLAY_YES_NO = 0x01,
		KEYBOARD_ONLY = 0x02, NO_INPUT_AND_NO_OUTPUT = 0x03,
		KEYBOARD_AND_DISPLAY = 0x04
	}

	/// <summary>
	/// Flags, so one value can pick several lists, such as 0x03 for whitelist and bond list.
	/// </summary>
	[Flags]
	public enum BelmeRixAutoDeviceListType
	{
		NONE = 0x00,
		WHITELIST = 0x01,
		BOND_LIST = 0x02,
		RESOLVING_LIST = 0x04
	}

	public enum BelmeRixAutoDiscoveryType : byte
	{
		OBSERVATION_PROCEDURE = 0x00,
		LIMITED_DISCOVERY = 0x01,
		GENERAL_DISCOVERY = 0x02
	}

	/// <summary>
	/// Members are numbered from 0 in order and their names serve as command strings, so inserting
	/// or renaming a member changes both.
	/// </summary>
	public enum BelmeRixAutoGattClientCommand
	{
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
        READ_LONG_CHARACTERISTIC_DESCRIPTOR,
        WRITE_CHARACTERISTIC_DESCRIPTOR,
        WRITE_LONG_CHARACTERISTIC_DESCRIPTOR
	}

	public enum BelmeRixAutoKeyPressNotification : byte
	{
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
        RANDOM_NON_RESOLVABLE = 0x00,
        RANDOM_RESOLVABLE = 0x01,
        PUBLIC = 0x02,
        RANDOM_STATIC = 0x03
    }

    public enum BelmeRixAutoNotificationType
	{
		NOTIFICATION, 
		INDICATION
	}

	public enum BelmeRixAutoOOBFlag : byte
	{
		DISABLE = 0x00, ENABLE = 0x01
	}

	public enum BelmeRixAutoOwnBdAddrType : byte
	{
		PUBLIC = 0x00, RANDOM = 0x01,RPA_OR_PUBLIC = 0x02,
		RPA_OR_RANDOM = 0x03
	}

	[Flags]
	public enum BelmeRixAutoPairingProperties : byte
	{
		NONE = 0x00, 
		USE_MITM = 0x01, 
		USE_KEYPRESS_NOTIFICATION = 0x02
	}

	public enum BelmeRixAutoPasskeyRequestResponseStatus : byte
	{
		REJECT = 0x00, ACCEPT = 0x01
	}

	public enum BelmeRixAutoPhyType : byte
	{
        PHY_1MBPS = 0x00, UNKNOWN = 0xFF
	}

	/// <summary>
	/// Numbered from 0x01 upwards in order; the Description text is what is shown for each level.
	/// </summary>
	public enum BelmeRixAutoPowerLevel : byte
	{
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
		PWR_LEVEL_MAX
	}

	public enum BelmeRixAutoPrepareWriteResponse : byte
	{
		ABORT = 0x00, EXECUTE = 0x01
	}

	public enum BelmeRixAutoScanDuplicateFilterPolicy : byte
	{
		DISABLE_DUPLICATE_FILTERING = 0x00,
		ENABLE_DUPLICATE_FILTERING = 0x01
	}

	public enum BelmeRixAutoScanInitiatorFilterPolicy : byte
	{
		ACCEPT_ALL_ADV = 0x00,
		ACCEPT_ADV_FROM_WHITELIST = 0x01,
		ACCEPT_DIRECTED_RPA_ADV = 0x02,
		ACCEPT_WHITELIST_DIRECTED_RPA_ADV = 0x03
	}

	public enum BelmeRixAutoConnectionInitiatorFilterPolicy : byte
	{
		USE_PEER_DEVICE_ADDRESS = 0x00,
		USE_WHITE_LIST = 0x01
	}

	public enum BelmeRixAutoScanType : byte
	{
		PASSIVE_SCAN = 0x00, ACTIVE_SCAN = 0x01
	}

    public enum BelmeRixAutoSecurityLevel : byte
    {
        NO_SECURITY = 0x00, UNAUTHENTICATED_WITH_ENCRYPTION = 0x01,
        AUTHENTICATED_WITH_ENCRYPTION = 0x02, SECURE_CONNECTION = 0x03
    }

    /// <summary>
    /// Values are 0x10 and 0x20, not 1 and 2.
    /// </summary>
    public enum BelmeRixAutoSecurityMode : byte
	{
		MODE_1 = 0x10, MODE_2 = 0x20
    }

    public enum BelmeRixAutoUpdateConnectionParametersResponse : ushort
	{
		ACCEPT = 0x0000, REJECT = 0x0001
	}

	public enum BelmeRixDirectedAdvAddrType : byte
	{
		PUBLIC_ADDR = 0x00, RESOLVABLE_PRIVATE_ADDR,
		PUBLIC_IDENTITY_ADDR, RANDOM_STATIC_IDENTITY_ADDR
	}
}
