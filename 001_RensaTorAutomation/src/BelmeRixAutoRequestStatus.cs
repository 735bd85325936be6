namespace RensaTor.Automation
{
    /// <summary>
    /// Backed by ushort, so every code must fit in 0x0000 to 0xFFFF. The high byte groups the codes
    /// into families: 0x00 for stack results, 0x01 for profile results, 0xFD for firmware, 0xFE for
    /// GATT, GAP authentication and HCI, and 0xFF for the tool itself.
    /// </summary>
    public enum BelmeRixAutoRequestStatus : ushort
    {
        /// <summary>
        /// Zero is the only success value here. Several later names suggest a neutral outcome but
        /// are still non-zero.
        /// </summary>
        BLE_STATUS_OK                                                   = 0x0000,
        BLE_ERROR_INVALID_PARAMETER                                     = 0x0001,
        BLE_ERROR_INVALID_OPERATION                                     = 0x0002,
        BLE_ERROR_STACK_INTERNAL                                        = 0x0003,
        BLE_ERROR_INSUFFICIENT_RESOURCES                                = 0x0004,
        BLE_ERROR_OOB_NOT_AVAILABLE                                     = 0x0005,
        BLE_ERROR_NO_CONNECTION                                         = 0x0006,
        BLE_ERROR_NO_DEVICE_ENTITY                                      = 0x0007,
        BLE_ERROR_REPEATED_ATTEMTS                                      = 0x0008,
        BLE_ERROR_GAP_ROLE                                              = 0x0009,
        BLE_ERROR_TX_POWER_READ                                         = 0x000A,
        BLE_ERROR_BT_ON_NOT_COMPLETED                                   = 0x000B,
        BLE_ERROR_SEC_FAILED                                            = 0x000C,
        BLE_ERROR_L2CAP_PSM_WRONG_ENCODING                              = 0x000D,
        BLE_ERROR_L2CAP_PSM_ALREADY_REGISTERED                          = 0x000E,
        BLE_ERROR_L2CAP_PSM_NOT_REGISTERED                              = 0x000F,
        BLE_ERROR_L2CAP_CONNECTION_ENTITY_NOT_FOUND                     = 0x0010,
        BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND                               = 0x0011,
        BLE_ERROR_L2CAP_PSM_NOT_IN_RANGE                                = 0x0012,
        /// <summary>
        /// The numbering jumps from 0x0012 to 0x0027, so 0x0013 to 0x0026 have no named member.
        /// Casting a raw value from that gap gives an unnamed enum value rather than an exception.
        /// </summary>
        BLE_ERROR_DEVICE_ALREADY_EXISTS                                 = 0x0027,
        BLE_ERROR_FLASH_WRITE_NOT_PERMITTED                             = 0x0028,
        BLE_ERROR_MIC_AUTH_FAILED                                       = 0x0029,
        /// <summary>
        /// Sits at the top of the low-byte range, apart from the 0x00xx stack errors, which end at
        /// 0x0029.
        /// </summary>
        BLE_UNKNOWN                                                     = 0x00FF,
        /// <summary>
        /// The 0x01xx family starts here and runs contiguously from 0x0100 to 0x0106, seven values.
        /// The first three are named as completion statuses rather than errors.
        /// </summary>
        BLE_PROFILE_STATUS_DISC_DONE                                    = 0x0100,
        BLE_PROFILE_STATUS_CHAR_DISC_DONE                               = 0x0101,
        BLE_PROFILE_STATUS_DESCR_DISC_DONE                              = 0x0102,
        BLE_PROFILE_ERROR_NOTIFICATION_DISABLED                         = 0x0103,
        BLE_PROFILE_ERROR_INDICATION_DISABLED                           = 0x0104,
        BLE_PROFILE_ERROR_CHARACTERISTIC_IS_NOT_DISCOVERED              = 0x0105,
        BLE_PROFILE_ERROR_INVALID_STATE                                 = 0x0106,
        /// <summary>
        /// The only member in the 0xFDxx range.
        /// </summary>
        FW_ERROR_INSUFFICIENT_RESOURCES                                 = 0xFD00,
        /// <summary>
        /// The GATT codes run contiguously from 0xFE00 to 0xFE15, which is 0x15 + 1 = 22 values.
        /// BLE_ERROR_OPERATION_CANCELLED follows directly at 0xFE16.
        /// </summary>
        BLE_ERROR_GATT_INVALID_HANDLE                                   = 0xFE00,
        BLE_ERROR_GATT_READ_NOT_PERMITTED                               = 0xFE01,
        BLE_ERROR_GATT_WRITE_NOT_PERMITTED                              = 0xFE02,
        BLE_ERROR_GATT_INVALID_PDU                                      = 0xFE03,
        BLE_ERROR_GATT_INSUFFICIENT_AUTHENTICATION                      = 0xFE04,
        BLE_ERROR_GATT_REQUEST_NOT_SUPPORTED                            = 0xFE05,
        BLE_ERROR_GATT_INVALID_OFFSET                                   = 0xFE06,
        BLE_ERROR_GATT_INSUFFICIENT_AUTHORIZATION                       = 0xFE07,
        BLE_ERROR_GATT_PREPARE_WRITE_QUEUE_FULL                         = 0xFE08,
        BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND                              = 0xFE09,
        BLE_ERROR_GATT_ATTRIBUTE_NOT_LONG                               = 0xFE0A,
        BLE_ERROR_GATT_INSUFFICIENT_ENC_KEY_SIZE                        = 0xFE0B,
        BLE_ERROR_GATT_INVALID_ATTRIBUTE_LEN                            = 0xFE0C,
        BLE_ERROR_GATT_UNLIKELY_ERROR                                   = 0xFE0D,
        BLE_ERROR_GATT_INSUFFICIENT_ENCRYPTION                          = 0xFE0E,
        BLE_ERROR_GATT_UNSUPPORTED_GROUP_TYPE                           = 0xFE0F,
        BLE_ERROR_GATT_INSUFFICIENT_RESOURCE                            = 0xFE10,
        BLE_ERROR_GATT_HRS_CPT_NOT_SUPPORTED                            = 0xFE11,
        BLE_ERROR_GATT_CCD_IMPROPERLY_CONFIGURED                        = 0xFE12,
        BLE_ERROR_GATT_PROCEDURE_ALREADY_IN_PROGRESS                    = 0xFE13,
        BLE_ERROR_GATT_OUT_OF_RANGE                                     = 0xFE14,
        BLE_ERROR_GATT_OPERATION_TIMEOUT                                = 0xFE15,
        BLE_ERROR_OPERATION_CANCELLED                                   = 0xFE16,
        /// <summary>
        /// The GAP authentication codes run from 0xFE17 to 0xFE23, which is 0x23 - 0x17 + 1 = 13
        /// values. This one is named NONE but equals 0xFE17, not zero, so a test against
        /// BLE_STATUS_OK does not treat it as success.
        /// </summary>
        GAP_AUTH_ERROR_NONE                                             = 0xFE17,
        GAP_AUTH_ERROR_PASSKEY_ENTRY_FAILED                             = 0xFE18,
        GAP_AUTH_ERROR_OOB_DATA_NOT_AVAILABLE                           = 0xFE19,
        GAP_AUTH_ERROR_AUTHENTICATION_REQ_NOT_MET                       = 0xFE1A,
        GAP_AUTH_ERROR_CONFIRM_VALUE_NOT_MATCH                          = 0xFE1B,
        GAP_AUTH_ERROR_PAIRING_NOT_SUPPORTED                            = 0xFE1C,
        GAP_AUTH_ERROR_INSUFFICIENT_ENCRYPTION_KEY_SIZE                 = 0xFE1D,
        GAP_AUTH_ERROR_COMMAND_NOT_SUPPORTED                            = 0xFE1E,
        GAP_AUTH_ERROR_UNSPECIFIED_REASON                               = 0xFE1F,
        GAP_AUTH_ERROR_REPEATED_ATTEMTS                                 = 0xFE20,
        GAP_AUTH_ERROR_INVALID_PARAMETERS                               = 0xFE21,
        GAP_AUTH_ERROR_AUTHENTICATION_TIMEOUT                           = 0xFE22,
        GAP_AUTH_ERROR_LINK_DISCONNECTED                                = 0xFE23,
        /// <summary>
        /// The HCI codes run contiguously from 0xFE24 to 0xFE60, which is 0x60 - 0x24 + 1 = 61
        /// values. Inserting a member here without an explicit value would not shift the others,
        /// because every member is numbered explicitly.
        /// </summary>
        BLE_ERROR_HCI_UNKNOWN_HCI_COMMAND                               = 0xFE24,
        BLE_ERROR_HCI_UNKNOWN_CONNECTION_IDENTIFIER                     = 0xFE25,
        BLE_ERROR_HCI_HARDWRE_FAILURE                                   = 0xFE26,
        BLE_ERROR_HCI_PAGE_TIMEOUT                                      = 0xFE27,
        BLE_ERROR_HCI_AUTHENTICATION_FAILURE                            = 0xFE28,
        BLE_ERROR_HCI_PIN_OR_KEY_MISSING                                = 0xFE29,
        BLE_ERROR_HCI_MEMORY_CAPACITY_EXCEEDED                          = 0xFE2A,
        BLE_ERROR_HCI_CONNECTION_TIMEOUT                                = 0xFE2B,
        BLE_ERROR_HCI_CONNECTION_LIMIT_EXCEEDED                         = 0xFE2C,
        BLE_ERROR_HCI_SYNCHRONOUS_CONNECTION_LIMIT_TO_A_DEVICE_EXCEEDED = 0xFE2D,
        BLE_ERROR_HCI_ACL_CONNECTION_ALREADY_EXISTS                     = 0xFE2E,
        BLE_ERROR_HCI_COMMAND_DISALLOWED                                = 0xFE2F,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_LIMITED_RESOURCES      = 0xFE30,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_SECURITY_REASONS       = 0xFE31,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_UNACCEPTABLE_BD_ADDR   = 0xFE32,
        BLE_ERROR_HCI_CONNECTION_ACCEPT_TIMEOUT_EXCEEDED                = 0xFE33,
        BLE_ERROR_HCI_UNSUPPORTED_FEATURE_OR_PARAMETER_VALUE            = 0xFE34,
        BLE_ERROR_HCI_INVALID_HCI_COMMAND_PARAMETERS                    = 0xFE35,
        BLE_ERROR_HCI_REMOTE_USER_TERMINATED_CONNECTION                 = 0xFE36,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_LOW_RESOURCES  = 0xFE37,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_POWER_OFF      = 0xFE38,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_BY_LOCAL_HOST                       = 0xFE39,
        BLE_ERROR_HCI_REPEATED_ATTEMPTS                                 = 0xFE3A,
        BLE_ERROR_HCI_PAIRING_NOT_ALLOWED                               = 0xFE3B,
        BLE_ERROR_HCI_UNKNOWN_LMP_PDU                                   = 0xFE3C,
        BLE_ERROR_HCI_UNSUPPORTED_REMOTE_FEATURE                        = 0xFE3D,
        BLE_ERROR_HCI_SCO_OFFSET_REJECTED                               = 0xFE3E,
        BLE_ERROR_HCI_SCO_INTERVAL_REJECTED                             = 0xFE3F,
        BLE_ERROR_HCI_SCO_AIR_MODE_REJECTED                             = 0xFE40,
        BLE_ERROR_HCI_INVALID_LL_PARAMETERS                             = 0xFE41,
        BLE_ERROR_HCI_UNSPECIFIED_ERROR                                 = 0xFE42,
        BLE_ERROR_HCI_UNSUPPORTED_LL_PARAMETER_VALUE                    = 0xFE43,
        BLE_ERROR_HCI_ROLE_CHANGE_NOT_ALLOWED                           = 0xFE44,
        BLE_ERROR_HCI_LL_RESPONSE_TIMEOUT                               = 0xFE45,
        BLE_ERROR_HCI_LMP_ERROR_TRANSACTION_COLLISION                   = 0xFE46,
        BLE_ERROR_HCI_LMP_PDU_NOT_ALLOWED                               = 0xFE47,
        BLE_ERROR_HCI_ENCRYPTION_MODE_NOT_ACCEPTABLE                    = 0xFE48,
        BLE_ERROR_HCI_LINK_KEY_CANNOT_BE_CHANGED                        = 0xFE49,
        BLE_ERROR_HCI_REQUESTED_QoS_NOT_SUPPORTED                       = 0xFE4A,
        BLE_ERROR_HCI_INSTANT_PASSED                                    = 0xFE4B,
        BLE_ERROR_HCI_PAIRING_WITH_UNIT_KEY_NOT_SUPPORTED               = 0xFE4C,
        BLE_ERROR_HCI_DIFFERENT_TRANSACTION_COLLISION                   = 0xFE4D,
        BLE_ERROR_HCI_QoS_UNACCEPTABLE_PARAMETER                        = 0xFE4E,
        BLE_ERROR_HCI_QoS_REJECTED                                      = 0xFE4F,
        BLE_ERROR_HCI_CHANNEL_CLASSIFICATION_NOT_SUPPORTED              = 0xFE50,
        BLE_ERROR_HCI_INSUFFICIENT_SECURITY                             = 0xFE51,
        BLE_ERROR_HCI_PARAMETER_OUT_OF_MANDATORY_RANGE                  = 0xFE52,
        BLE_ERROR_HCI_ROLE_SWITCH_PENDING                               = 0xFE53,
        BLE_ERROR_HCI_RESERVED_SLOT_VIOLATION                           = 0xFE54,
        BLE_ERROR_HCI_ROLE_SWITCH_FAILED                                = 0xFE55,
        BLE_ERROR_HCI_EXTENDED_INQUIRY_RESPONSE_TOO_LARGE               = 0xFE56,
        BLE_ERROR_HCI_SECURE_SIMPLE_PAIRING_NOT_SUPPORTED_BY_HOST       = 0xFE57,
        BLE_ERROR_HCI_HOST_BUSY_PAIRING                                 = 0xFE58,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_NO_SUITABLE_CHANNEL_FOUND  = 0xFE59,
        BLE_ERROR_HCI_CONTROLLER_BUSY                                   = 0xFE5A,
        BLE_ERROR_HCI_UNACCEPTABLE_CONNECTION_PARAMETERS                = 0xFE5B,
        BLE_ERROR_HCI_DIRECTED_ADVERTISING_TIMEOUT                      = 0xFE5C,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE          = 0xFE5D,
        BLE_ERROR_HCI_CONNECTION_FAILED_TO_BE_ESTABLISHED               = 0xFE5E,
        BLE_ERROR_HCI_MAC_CONNECTION_FAILED                             = 0xFE5F,
        BLE_ERROR_HCI_COARSE_CLOCK_ADJUSTMENT_REJECTED                  = 0xFE60,
        /// <summary>
        /// These follow directly after the HCI block but are not named with the HCI prefix.
        /// </summary>
        BLE_ERROR_STACK_BUSY                                            = 0xFE61,
        BLE_HARDWARE_ERROR                                              = 0xFE62,
        /// <summary>
        /// These L2CAP codes sit at 0xFE63 to 0xFE65, apart from the other L2CAP codes at 0x000D to
        /// 0x0012. Range checks by family must cover both places.
        /// </summary>
        BLE_ERROR_L2CAP_COMMAND_NOT_UNDERSTOOD                          = 0xFE63,
        BLE_ERROR_L2CAP_SIGNALLING_MTU_EXCEEDED                         = 0xFE64,
        BLE_ERROR_L2CAP_INVALID_CID_IN_REQUEST                          = 0xFE65,
        /// <summary>
        /// The 0xFFxx family holds outcomes named for the tool side, a request timeout and a bad
        /// response format, rather than stack results.
        /// </summary>
        BLE_ERROR_TOOL_REQUEST_TIMEDOUT                                 = 0xFF00,
        BLE_ERROR_TOOL_INVALID_RESPONSE_FORMAT                          = 0xFF01
    }
}
