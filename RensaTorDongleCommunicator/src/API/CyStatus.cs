namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Codes are grouped by range. 0x0001 to 0x00FF are host stack codes, 0x80xx carries an HCI
    /// code in the low byte, 0xFExx holds GATT, GAP pairing and L2CAP codes, and 0xFFxx is raised
    /// by this tool.
    /// </summary>
    public enum CyStatus : ushort
    {
        BLE_STATUS_OK = 0,                       //No Error
        BLE_ERROR_INVALID_PARAMETER = 0x0001,    //The request dis not contain valid parameters.
        BLE_ERROR_INVALID_OPERATION = 0x0002,    //The service/profile does not support the specific request.
        BLE_ERROR_MEMORY_ALLOCATION_FAILED = 0x0003,  //No memory on heap for the request.
        BLE_ERROR_INSUFFICIENT_RESOURCES = 0x0004,    //No more timers etc. available in the system to service a new or parallel request.
        BLE_ERROR_OOB_NOT_AVAILABLE = 0x0005,         //The request needed OOB data which is not present.
        BLE_ERROR_NO_CONNECTION = 0x0006,             //The request needed an ACL Connection which is not present.
        BLE_ERROR_NO_DEVICE_ENTITY = 0x0007,          //The request needed a device where there is no ACL to.
        BLE_ERROR_REPEATED_ATTEMTS = 0x0008,          //The remote device is sending too many requests. Throttling it. 
        BLE_ERROR_GAP_ROLE = 0x0009,                  //The GAP role confliced with the request
        BLE_ERROR_TX_POWER_READ = 0x000A,             //Transmit Power cannot be read.
        BLE_ERROR_BT_ON_NOT_COMPLETED = 0x000B,       //The stack has not started
        BLE_ERROR_SECURITY_FAILED = 0x000C,           //The security pre-processing of the request has failed.

        /// <summary>
        /// The L2CAP host codes continue from 0x000D to 0x0012, then the numbering jumps to 0x0027.
        /// </summary>
        BLE_ERROR_L2CAP_PSM_WRONG_ENCODING = 0x000D,
        BLE_ERROR_L2CAP_PSM_ALREADY_REGISTERED = 0x000E,
        BLE_ERROR_L2CAP_PSM_NOT_REGISTERED = 0x000F,
        BLE_ERROR_L2CAP_CONNECTION_ENTITY_NOT_FOUND = 0x0010,
        BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND = 0x0011,
        BLE_ERROR_L2CAP_PSM_NOT_IN_RANGE = 0x0012,
        BLE_ERROR_DEVICE_ALREADY_EXISTS = 0x0027,
        BLE_ERROR_FLASH_WRITE_NOT_PERMITTED = 0x0028,
        BLE_ERROR_MIC_AUTH_FAILED = 0x0029,
        BLE_ERROR_HARDWARE_FAILURE = 0x002A,

        BLE_ERROR_UNSUPPORTED_FEATURE_OR_PARAMETER_VALUE = 0x002B,
        BLE_ERROR_FLASH_WRITE = 0x002C,

        BLE_ERROR_CONTROLLER_BUSY = 0x00FE,    //The controller is busy doing a transition (transmit to transmit, scan to scan etc.)
        /// <summary>
        /// A marker that sets the upper limit of the host stack codes, not a real error.
        /// </summary>
        BLE_ERROR_MAX_FOR_HOST_STACK = 0x00FF, //This demarcates the error limits for host stack.
        BLE_ERROR_NOTIFICATION_DISABLED = 0x0100,      //The notification for this attribute is not set.
        BLE_ERROR_INDICATION_DISABLED = 0x0101,        //The indication for this attribute is not set.
        BLE_ERROR_INVALID_STATE = 0x0103,         //The device is not in the right connection state to be doing this procedure.

        /// <summary>
        /// The HCI group uses 0x8000 plus the controller code, so 0x8013 is controller code 0x13.
        /// </summary>
        BLE_ERROR_HCI_UNKNOWN_HCI_COMMAND = 0x8001,
        BLE_ERROR_HCI_UNKNOWN_CONNECTION_IDENTIFIER = 0x8002,
        BLE_ERROR_HCI_HARDWRE_FAILURE = 0x8003,
        BLE_ERROR_HCI_PAGE_TIMEOUT = 0x8004,
        BLE_ERROR_HCI_AUTHENTICATION_FAILURE = 0x8005,
        BLE_ERROR_HCI_PIN_OR_KEY_MISSING = 0x8006,
        BLE_ERROR_HCI_MEMORY_CAPACITY_EXCEEDED = 0x8007,
        BLE_ERROR_HCI_CONNECTION_TIMEOUT = 0x8008,
        BLE_ERROR_HCI_CONNECTION_LIMIT_EXCEEDED = 0x8009,
        BLE_ERROR_HCI_SYNCHRONOUS_CONNECTION_LIMIT_TO_A_DEVICE_EXCEEDED = 0x800A,
        BLE_ERROR_HCI_ACL_CONNECTION_ALREADY_EXISTS = 0x800B,
        BLE_ERROR_HCI_COMMAND_DISALLOWED = 0x800C,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_LIMITED_RESOURCES = 0x800D,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_SECURITY_REASONS = 0x800E,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_UNACCEPTABLE_BD_ADDR = 0x800F,
        BLE_ERROR_HCI_CONNECTION_ACCEPT_TIMEOUT_EXCEEDED = 0x8010,
        BLE_ERROR_HCI_UNSUPPORTED_FEATURE_OR_PARAMETER_VALUE = 0x8011,
        BLE_ERROR_HCI_INVALID_HCI_COMMAND_PARAMETERS = 0x8012,
        BLE_ERROR_HCI_REMOTE_USER_TERMINATED_CONNECTION = 0x8013,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_LOW_RESOURCES = 0x8014,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_POWER_OFF = 0x8015,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_BY_LOCAL_HOST = 0x8016,
        BLE_ERROR_HCI_REPEATED_ATTEMPTS = 0x8017,
        BLE_ERROR_HCI_PAIRING_NOT_ALLOWED = 0x8018,
        BLE_ERROR_HCI_UNKNOWN_LMP_PDU = 0x8019,
        BLE_ERROR_HCI_UNSUPPORTED_REMOTE_FEATURE = 0x801A,
        BLE_ERROR_HCI_SCO_OFFSET_REJECTED = 0x801B,
        BLE_ERROR_HCI_SCO_INTERVAL_REJECTED = 0x801C,
        BLE_ERROR_HCI_SCO_AIR_MODE_REJECTED = 0x801D,
        BLE_ERROR_HCI_INVALID_LL_PARAMETERS = 0x801E,
        BLE_ERROR_HCI_UNSPECIFIED_ERROR = 0x801F,
        BLE_ERROR_HCI_UNSUPPORTED_LL_PARAMETER_VALUE = 0x8020,
        BLE_ERROR_HCI_ROLE_CHANGE_NOT_ALLOWED = 0x8021,
        BLE_ERROR_HCI_LL_RESPONSE_TIMEOUT = 0x8022,
        BLE_ERROR_HCI_LMP_ERROR_TRANSACTION_COLLISION = 0x8023,
        BLE_ERROR_HCI_LMP_PDU_NOT_ALLOWED = 0x8024,
        BLE_ERROR_HCI_ENCRYPTION_MODE_NOT_ACCEPTABLE = 0x8025,
        BLE_ERROR_HCI_LINK_KEY_CANNOT_BE_CHANGED = 0x8026,
        BLE_ERROR_HCI_REQUESTED_QoS_NOT_SUPPORTED = 0x8027,
        BLE_ERROR_HCI_INSTANT_PASSED = 0x8028,
        BLE_ERROR_HCI_PAIRING_WITH_UNIT_KEY_NOT_SUPPORTED = 0x8029,
        BLE_ERROR_HCI_DIFFERENT_TRANSACTION_COLLISION = 0x802A,
        BLE_ERROR_HCI_QoS_UNACCEPTABLE_PARAMETER = 0x802C,
        BLE_ERROR_HCI_QoS_REJECTED = 0x802D,
        BLE_ERROR_HCI_CHANNEL_CLASSIFICATION_NOT_SUPPORTED = 0x802E,
        BLE_ERROR_HCI_INSUFFICIENT_SECURITY = 0x802F,
        BLE_ERROR_HCI_PARAMETER_OUT_OF_MANDATORY_RANGE = 0x8030,
        BLE_ERROR_HCI_ROLE_SWITCH_PENDING = 0x8032,
        BLE_ERROR_HCI_RESERVED_SLOT_VIOLATION = 0x8034,
        BLE_ERROR_HCI_ROLE_SWITCH_FAILED = 0x8035,
        BLE_ERROR_HCI_EXTENDED_INQUIRY_RESPONSE_TOO_LARGE = 0x8036,
        BLE_ERROR_HCI_SECURE_SIMPLE_PAIRING_NOT_SUPPORTED_BY_HOST = 0x8037,
        BLE_ERROR_HCI_HOST_BUSY_PAIRING = 0x8038,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_NO_SUITABLE_CHANNEL_FOUND = 0x8039,
        BLE_ERROR_HCI_CONTROLLER_BUSY = 0x803A,
        BLE_ERROR_HCI_UNACCEPTABLE_CONNECTION_PARAMETERS = 0x803B,
        BLE_ERROR_HCI_DIRECTED_ADVERTISING_TIMEOUT = 0x803C,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE = 0x803D,
        BLE_ERROR_HCI_CONNECTION_FAILED_TO_BE_ESTABLISHED = 0x803E,
        BLE_ERROR_HCI_MAC_CONNECTION_FAILED = 0x803F,
        BLE_ERROR_HCI_COARSE_CLOCK_ADJUSTMENT_REJECTED = 0x8040,

        /// <summary>
        /// The only code in the 0xFDxx range.
        /// </summary>
        FW_ERROR_INSUFFICIENT_RESOURCES = 0xFD00,

        /// <summary>
        /// The GATT codes are numbered one after another from 0xFE00 to 0xFE16.
        /// </summary>
        BLE_ERROR_GATT_INVALID_HANDLE = 0xFE00,                 //The handle is outside the scope of the server.
        BLE_ERROR_GATT_READ_NOT_PERMITTED = 0xFE01,             //The attribute cannot be read, because of permissions.
        BLE_ERROR_GATT_WRITE_NOT_PERMITTED = 0xFE02,            //The attribute cannot be written, because of permissions.
        BLE_ERROR_GATT_INVALID_PDU = 0xFE03,                    // Some problem with the packet.
        BLE_ERROR_GATT_INSUFFICIENT_AUTHENTICATION = 0xFE04,    //The client cannot access the information becuase insufficient authentication.
        BLE_ERROR_GATT_REQUEST_NOT_SUPPORTED = 0xFE05,          //Some requests are not supported. So discovery requests will be rejected.
        BLE_ERROR_GATT_INVALID_OFFSET = 0xFE06,                 //Attempts to use the wrong offset while reading blob or prepare writing.
        BLE_ERROR_GATT_INSUFFICIENT_AUTHORIZATION = 0xFE07,     //Attempts to access data where the client is not authorized.
        BLE_ERROR_GATT_PREPARE_WRITE_QUEUE_FULL = 0xFE08,       //Queue is full for prepare writes.
        BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND = 0xFE09,            //No such attribute.
        BLE_ERROR_GATT_ATTRIBUTE_NOT_LONG = 0xFE0A,             //Attribute cannot be read with blob. The attribute is not long.
        BLE_ERROR_GATT_INSUFFICIENT_ENC_KEY_SIZE = 0xFE0B,      //Encryption key size is insufficient.
        BLE_ERROR_GATT_INVALID_ATTRIBUTE_LEN = 0xFE0C,          //Illegal length given for a request.
        BLE_ERROR_GATT_UNLIKELY_ERROR = 0xFE0D,                 //An error which cannot be anticipated.
        BLE_ERROR_GATT_INSUFFICIENT_ENCRYPTION = 0xFE0E,        //Accessing the attribute without encryption is inadequate.
        BLE_ERROR_GATT_UNSUPPORTED_GROUP_TYPE = 0xFE0F,         //The type of service cannot be found with group search.
        BLE_ERROR_GATT_INSUFFICIENT_RESOURCE = 0xFE10,          //Data requested could not be sent in the response packet.
        BLE_ERROR_GATT_HRS_CPT_NOT_SUPPORTED = 0xFE11,          //Control point attribute is not supported in Heartrate Service.
        BLE_ERROR_GATT_CCD_IMPROPERLY_CONFIGURED = 0xFE12,      //Error raised for any modification of the Client Characteristic Configuration descriptor (CCCD).
        BLE_ERROR_GATT_PROCEDURE_ALREADY_IN_PROGRESS = 0xFE13,  //Error raised to denote that a GATT procedure is already in progress.
        BLE_ERROR_GATT_OUT_OF_RANGE = 0xFE14,                   //General invalid parameter error.
        BLE_ERROR_GATT_OPERATION_TIMEOUT = 0xFE15,              //Timeout for GATT operation (transmission or response).
        BLE_ERROR_OPERATION_CANCELLED = 0xFE16,                 //The procedure has been cancelled.

        /// <summary>
        /// This is a success code even though it sits inside the 0xFExx error range, so a status
        /// other than zero is not always a failure.
        /// </summary>
        BLE_STATUS_GAP_AUTH_OK = 0xFE17,                        //Pairing successful
        BLE_ERROR_GAP_AUTH_PASSKEY_ENTRY_FAILED = 0xFE18,                //Pairing failed because of lack of passkey entry
        BLE_ERROR_GAP_AUTH_ERROR_OOB_DATA_NOT_AVAILABLE = 0xFE19,       //OOB Data is not available
        BLE_ERROR_GAP_AUTH_AUTHENTICATION_REQ_NOT_MET = 0xFE1A,          //Pairing failed because of insufficient authentication
        BLE_ERROR_GAP_AUTH_CONFIRM_VALUE_MISMATCH = 0xFE1B,              //confirm value mismatch
        BLE_ERROR_GAP_AUTH_PAIRING_NOT_SUPPORTED = 0xFE1C,               //Pairing not supported
        BLE_ERROR_GAP_AUTH_INSUFFICIENT_ENCRYPTION_KEY_SIZE = 0xFE1D,   //Encryption size insufficient
        BLE_ERROR_GAP_AUTH_COMMAND_NOT_SUPPORTED = 0xFE1E,               //Command not supported
        BLE_ERROR_GAP_AUTH_UNSPECIFIED_REASON = 0xFE1F,                  //unspecified reason
        BLE_ERROR_GAP_AUTH_REPEATED_ATTEMTS = 0xFE20,                    //Too many attempts
        BLE_ERROR_GAP_AUTH_INVALID_PARAMETERS = 0xFE21,                  //Command format is correct but its parameters are not
        BLE_ERROR_GAP_AUTH_DHKEY_CHECK_FAILED = 0xFE22,                  //Diffie-Hellman check failed
        BLE_ERROR_GAP_AUTH_NUMERIC_COMPARISON_FAILED = 0xFE23,           //Numeric comparison failed
        BLE_ERROR_GAP_AUTH_BR_EDR_PAIRING_IN_PROGRESS = 0xFE24,          //BR-EDR pairing ongoing
        BLE_ERROR_GAP_AUTH_CROSS_TRANSPORT_KEY_GEN_DER_NOT_ALLOWED = 0xFE25,  // Cross transportation key generation not possible
        BLE_ERROR_GAP_AUTH_AUTHENTICATION_TIMEOUT = 0xFE26,                 //Authentication timeout
        BLE_ERROR_GAP_AUTH_LINK_DISCONNECTED = 0xFE27,                   //Disconnected

        BLE_ERROR_STACK_BUSY = 0xFE28,                                  //Stack is busy
        HARDWARE_ERROR = 0xFE29,                                        //Hardware error, an example of hardware error is 32kHz oscillator start up failure this is a hardware error.

        /// <summary>
        /// The L2CAP refusal codes 0xFE2D to 0xFE31 follow the same order as
        /// CyL2CapConnectionResponseCode values 0x02 and 0x04 to 0x07.
        /// </summary>
        BLE_ERROR_L2CAP_COMMAND_NOT_UNDERSTOOD = 0xFE2A,
        BLE_ERROR_L2CAP_SIGNALLING_MTU_EXCEEDED = 0xFE2B,
        BLE_ERROR_L2CAP_INVALID_CID_IN_REQUEST = 0xFE2C,
        BLE_ERROR_L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED = 0xFE2D,
        BLE_ERROR_L2CAP_CONNECTION_REFUSED_NO_RESOURCE = 0xFE2E,
        BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_AUTHENTICATION = 0xFE2F,
        BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION = 0xFE30,
        BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_ENCRYPTION_KEY_SIZE = 0xFE31,
        BLE_ERROR_L2CAP_COMMAND_TIMEOUT = 0xFE32,
        /// <summary>
        /// The codes 0xFE32 to 0xFE36 correspond in order to the CyL2CapResultCode error values.
        /// </summary>
        BLE_ERROR_L2CAP_INCORRECT_SDU_LENGTH = 0xFE33,                //An incorrect length of the SDU was passed
        BLE_ERROR_L2CAP_NOT_ENOUGH_CREDITS = 0xFE34,                  //There are not enough credits to send the packets.
        BLE_ERROR_L2CAP_CREDIT_OVERFLOW = 0xFE35,
        BLE_ERROR_L2CAP_UNACCEPTABLE_CREDIT_VALUE = 0xFE36,

        /// <summary>
        /// These two codes are produced by this tool and not by the dongle.
        /// </summary>
        BLE_ERROR_TOOL_REQUEST_TIMEDOUT = 0xFF00,
        BLE_ERROR_TOOL_INVALID_RESPONSE_FORMAT = 0xFF01,


        /// <summary>
        /// The largest value a ushort can hold, used as an upper bound.
        /// </summary>
        BLE_ERROR_MAX = 0xFFFF
    }
}
