/*
 * Defines the codes that dongle events carry and the role, pairing and device kinds the hardware
 * layer uses. MelreLinBaseUtils turns the status enums into request statuses by building a status
 * name from the member's name. A member's spelling is therefore part of that mapping, and renaming
 * one changes or loses its status. GapRole and GattRole are bit sets that combine with |; each of
 * the other enums holds one value.
 */
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Event code of a misc event notification.
    /// </summary>
    public enum BelmeRixMiscEventStatusCode : ushort
    {
        /// <summary>
        /// The underlying type is ushort, so a raw 16-bit code casts straight in. A code with no
        /// name here survives the cast as its number.
        /// </summary>
        EVENT_DEVICE_BUSY_STATUS = 0x0001,
        EVENT_DEVICE_ENCRYPTION_CHANGE = 0x0002,
        L2CAP_COMMAND_REJECT = 0x0003,
        ATT_MTU_EXCHANGE_FAILED = 0x0004,
        CONN_PARAM_UPDATE_FAILED = 0x0005,
        PAIRING_FAILED = 0x0006
    }

    /// <summary>
    /// Reason of an L2CAP command reject (standard L2CAP values).
    /// </summary>
    public enum BelmeRixL2CapCommandRejectReason : ushort
    {
        NOT_UNDERSTOOD = 0x0000,
        BUFFER_LENGTH_EXCEEDED = 0x0001,
        COMMAND_UNKNOWN = 0x0002
    }

    /// <summary>
    /// Status of an authentication (pairing) procedure: the SMP pairing-failed reasons, then the
    /// timeout and disconnection the dongle reports itself.
    /// </summary>
    public enum BelmeRixGapAuthenticationErrorCode : byte
    {
        /// <summary>
        /// MelreLinBaseUtils maps this zero value to GAP_AUTH_ERROR_NONE directly. Every other
        /// member maps to "GAP_AUTH_ERROR_" plus its name, e.g. PASSKEY_ENTRY_FAILED to
        /// GAP_AUTH_ERROR_PASSKEY_ENTRY_FAILED, or to UNKNOWN_ERROR when no status has that name.
        /// </summary>
        INVALID_ZERO_VALUE = 0x00,
        PASSKEY_ENTRY_FAILED = 0x01,
        OOB_DATA_NOT_AVAILABLE = 0x02,
        AUTHENTICATION_REQ_NOT_MET = 0x03,
        CONFIRM_VALUE_NOT_MATCH = 0x04,
        PAIRING_NOT_SUPPORTED = 0x05,
        INSUFFICIENT_ENCRYPTION_KEY_SIZE = 0x06,
        COMMAND_NOT_SUPPORTED = 0x07,
        UNSPECIFIED_REASON = 0x08,
        REPEATED_ATTEMTS = 0x09,
        INVALID_PARAMETERS = 0x0A,
        DH_KEY_CHECK_FAILED = 0x0B,
        NUMERIC_COMPARISON_FAILED = 0x0C,
        CROSS_TRANSPORT_KEY_GEN_DIS_NOT_ALLOWED = 0x0E,
        AUTHENTICATION_TIMEOUT = 0x0F,
        LINK_DISCONNECTED = 0x10
    }

    /// <summary>
    /// HCI status (standard HCI error codes).
    /// </summary>
    public enum BelmeRixHciStatusCode : byte
    {
        /// <summary>
        /// HCI_SUCCESS maps to NO_ERROR, and every other member maps to "BLE_ERROR_" plus its name,
        /// e.g. HCI_CONNECTION_TIMEOUT to BLE_ERROR_HCI_CONNECTION_TIMEOUT. A byte the enum does
        /// not name formats as its decimal number, e.g. 0x50 builds BLE_ERROR_80, which falls to
        /// UNKNOWN_ERROR unless some status bears that name.
        /// </summary>
        HCI_SUCCESS = 0x00,
        HCI_UNKNOWN_HCI_COMMAND = 0x01,
        HCI_UNKNOWN_CONNECTION_IDENTIFIER = 0x02,
        HCI_HARDWRE_FAILURE = 0x03,
        HCI_PAGE_TIMEOUT = 0x04,
        HCI_AUTHENTICATION_FAILURE = 0x05,
        HCI_PIN_OR_KEY_MISSING = 0x06,
        HCI_MEMORY_CAPACITY_EXCEEDED = 0x07,
        HCI_CONNECTION_TIMEOUT = 0x08,
        HCI_CONNECTION_LIMIT_EXCEEDED = 0x09,
        HCI_SYNCHRONOUS_CONNECTION_LIMIT_TO_A_DEVICE_EXCEEDED = 0x0A,
        HCI_ACL_CONNECTION_ALREADY_EXISTS = 0x0B,
        HCI_COMMAND_DISALLOWED = 0x0C,
        HCI_CONNECTION_REJECTED_DUE_TO_LIMITED_RESOURCES = 0x0D,
        HCI_CONNECTION_REJECTED_DUE_TO_SECURITY_REASONS = 0x0E,
        HCI_CONNECTION_REJECTED_DUE_TO_UNACCEPTABLE_BD_ADDR = 0x0F,
        HCI_CONNECTION_ACCEPT_TIMEOUT_EXCEEDED = 0x10,
        HCI_UNSUPPORTED_FEATURE_OR_PARAMETER_VALUE = 0x11,
        HCI_INVALID_HCI_COMMAND_PARAMETERS = 0x12,
        HCI_REMOTE_USER_TERMINATED_CONNECTION = 0x13,
        HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_LOW_RESOURCES = 0x14,
        HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_POWER_OFF = 0x15,
        HCI_CONNECTION_TERMINATED_BY_LOCAL_HOST = 0x16,
        HCI_REPEATED_ATTEMPTS = 0x17,
        HCI_PAIRING_NOT_ALLOWED = 0x18,
        HCI_UNKNOWN_LMP_PDU = 0x19,
        HCI_UNSUPPORTED_REMOTE_FEATURE = 0x1A,
        HCI_SCO_OFFSET_REJECTED = 0x1B,
        HCI_SCO_INTERVAL_REJECTED = 0x1C,
        HCI_SCO_AIR_MODE_REJECTED = 0x1D,
        HCI_INVALID_LL_PARAMETERS = 0x1E,
        HCI_UNSPECIFIED_ERROR = 0x1F,
        HCI_UNSUPPORTED_LL_PARAMETER_VALUE = 0x20,
        HCI_ROLE_CHANGE_NOT_ALLOWED = 0x21,
        HCI_LL_RESPONSE_TIMEOUT = 0x22,
        HCI_LMP_ERROR_TRANSACTION_COLLISION = 0x23,
        HCI_LMP_PDU_NOT_ALLOWED = 0x24,
        HCI_ENCRYPTION_MODE_NOT_ACCEPTABLE = 0x25,
        HCI_LINK_KEY_CANNOT_BE_CHANGED = 0x26,
        HCI_REQUESTED_QoS_NOT_SUPPORTED = 0x27,
        HCI_INSTANT_PASSED = 0x28,
        HCI_PAIRING_WITH_UNIT_KEY_NOT_SUPPORTED = 0x29,
        HCI_DIFFERENT_TRANSACTION_COLLISION = 0x2A,
        HCI_QoS_UNACCEPTABLE_PARAMETER = 0x2C,
        HCI_QoS_REJECTED = 0x2D,
        HCI_CHANNEL_CLASSIFICATION_NOT_SUPPORTED = 0x2E,
        HCI_INSUFFICIENT_SECURITY = 0x2F,
        HCI_PARAMETER_OUT_OF_MANDATORY_RANGE = 0x30,
        HCI_ROLE_SWITCH_PENDING = 0x32,
        HCI_RESERVED_SLOT_VIOLATION = 0x34,
        HCI_ROLE_SWITCH_FAILED = 0x35,
        HCI_EXTENDED_INQUIRY_RESPONSE_TOO_LARGE = 0x36,
        HCI_SECURE_SIMPLE_PAIRING_NOT_SUPPORTED_BY_HOST = 0x37,
        HCI_HOST_BUSY_PAIRING = 0x38,
        HCI_CONNECTION_REJECTED_DUE_TO_NO_SUITABLE_CHANNEL_FOUND = 0x39,
        HCI_CONTROLLER_BUSY = 0x3A,
        HCI_UNACCEPTABLE_CONNECTION_PARAMETERS = 0x3B,
        HCI_DIRECTED_ADVERTISING_TIMEOUT = 0x3C,
        HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE = 0x3D,
        HCI_CONNECTION_FAILED_TO_BE_ESTABLISHED = 0x3E,
        HCI_MAC_CONNECTION_FAILED = 0x3F,
        HCI_COARSE_CLOCK_ADJUSTMENT_REJECTED = 0x40
    }

    /// <summary>
    /// ATT error code of a GATT error notification (standard ATT values).
    /// </summary>
    public enum BelmeRixGattErrorCode : byte
    {
        /// <summary>
        /// Each member maps to "BLE_ERROR_GATT_" plus its name, e.g. INVALID_HANDLE to
        /// BLE_ERROR_GATT_INVALID_HANDLE, or else to UNKNOWN_ERROR. There is no zero member, so a
        /// zero byte has no name here.
        /// </summary>
        INVALID_HANDLE = 0x01,
        READ_NOT_PERMITTED = 0x02,
        WRITE_NOT_PERMITTED = 0x03,
        INVALID_PDU = 0x04,
        INSUFFICIENT_AUTHENTICATION = 0x05,
        REQUEST_NOT_SUPPORTED = 0x06,
        INVALID_OFFSET = 0x07,
        INSUFFICIENT_AUTHORIZATION = 0x08,
        PREPARE_WRITE_QUEUE_FULL = 0x09,
        ATTRIBUTE_NOT_FOUND = 0x0A,
        ATTRIBUTE_NOT_LONG = 0x0B,
        INSUFFICIENT_ENC_KEY_SIZE = 0x0C,
        INVALID_ATTRIBUTE_LEN = 0x0D,
        UNLIKELY_ERROR = 0x0E,
        INSUFFICIENT_ENCRYPTION = 0x0F,
        UNSUPPORTED_GROUP_TYPE = 0x10,
        INSUFFICIENT_RESOURCE = 0x11,
        /// <summary>
        /// From here up, the values lie in the ATT ranges set aside for application and common
        /// profile errors rather than among the core codes above.
        /// </summary>
        HRS_CPT_NOT_SUPPORTED = 0x80,
        CCD_IMPROPERLY_CONFIGURED = 0xFD,
        PROCEDURE_ALREADY_IN_PROGRESS = 0xFE,
        OUT_OF_RANGE = 0xFF
    }

    /// <summary>
    /// GAP roles, one bit each.
    /// </summary>
    [System.Flags]
    public enum BelmeRixGapRole : byte
    {
        /// <summary>
        /// Roles combine bitwise: PERIPHERAL | CENTRAL is 0x03, which ToString shows as
        /// "PERIPHERAL, CENTRAL". Test for one role with a mask or HasFlag, not with ==.
        /// </summary>
        NONE = 0x00,
        PERIPHERAL = 0x01,
        CENTRAL = 0x02,
        BROADCASTER = 0x04,
        OBSERVER = 0x08
    }

    /// <summary>
    /// GATT roles, one bit each.
    /// </summary>
    [System.Flags]
    public enum BelmeRixGattRole : byte
    {
        NONE = 0x00,
        SERVER = 0x01,
        CLIENT = 0x02
    }

    /// <summary>
    /// The input a pairing procedure asks of the user.
    /// </summary>
    public enum BelmeRixPairingRequestType
    {
        /// <summary>
        /// These members have no explicit values, so they are 0, 1 and 2 in declaration order.
        /// Inserting or reordering members changes their numbers.
        /// </summary>
        BelmeRixPasskeyEntry,
        BelmeRixPasskeyDisplay,
        BelmeRixNumericComparison
    }

    /// <summary>
    /// Dongle kinds by the id they report: 1 is the BLE 4.1 dongle, 2 the BLE 4.2 dongle.
    /// </summary>
    public enum BelmeRixDeviceId : uint
    {
        NotSpecified = 0,
        BelmeRixB5xxF64Spi = 1,
        BelmeRixB5xxF64I2c = 2,

        /// <summary>
        /// These aliases share the values above. Enum.Parse accepts either name, but ToString of a
        /// value with two names may return either one, so don't compare these names as text.
        /// </summary>
        PSOC_41 = BelmeRixB5xxF64Spi,
        PSOC_4200BL = BelmeRixB5xxF64I2c
    }
}
