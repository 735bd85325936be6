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
        BLE_STATUS_OK                                                   = 0x0000u,
        BLE_ERROR_INVALID_PARAMETER                                     = 0x0001u,
        BLE_ERROR_INVALID_OPERATION                                     = 0x0002u,
        BLE_ERROR_STACK_INTERNAL                                        = 0x0003u,
        BLE_ERROR_INSUFFICIENT_RESOURCES                                = 0x0004u,
        BLE_ERROR_OOB_NOT_AVAILABLE                                     = 0x0005u,
        BLE_ERROR_NO_CONNECTION                                         = 0x0006u,
        BLE_ERROR_NO_DEVICE_ENTITY                                      = 0x0007u,
        BLE_ERROR_REPEATED_ATTEMTS                                      = 0x0008u,
        BLE_ERROR_GAP_ROLE                                              = 0x0009u,
        BLE_ERROR_TX_POWER_READ                                         = 0x000Au,
        BLE_ERROR_BT_ON_NOT_COMPLETED                                   = 0x000Bu,
        BLE_ERROR_SEC_FAILED                                            = 0x000Cu,
        BLE_ERROR_L2CAP_PSM_WRONG_ENCODING                              = 0x000Du,
        BLE_ERROR_L2CAP_PSM_ALREADY_REGISTERED                          = 0x000Eu,
        BLE_ERROR_L2CAP_PSM_NOT_REGISTERED                              = 0x000Fu,
        BLE_ERROR_L2CAP_CONNECTION_ENTITY_NOT_FOUND                     = 0x0010u,
        BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND                               = 0x0011u,
        BLE_ERROR_L2CAP_PSM_NOT_IN_RANGE                                = 0x0012u,
        /// <summary>
        /// The numbering jumps from 0x0012 to 0x0027, so 0x0013 to 0x0026 have no named member.
        /// Casting a raw value from that gap gives an unnamed enum value rather than an exception.
        /// </summary>
        BLE_ERROR_DEVICE_ALREADY_EXISTS                                 = 0x0027u,
        BLE_ERROR_FLASH_WRITE_NOT_PERMITTED                             = 0x0028u,
        BLE_ERROR_MIC_AUTH_FAILED                                       = 0x0029u,
        /// <summary>
        /// Sits at the top of the low-byte range, apart from the 0x00xx stack errors, which end at
        /// 0x0029.
        /// </summary>
        BLE_UNKNOWN                                                     = 0x00FFu,
        /// <summary>
        /// The 0x01xx family starts here and runs contiguously from 0x0100 to 0x0106, seven values.
        /// The first three are named as completion statuses rather than errors.
        /// </summary>
        BLE_PROFILE_STATUS_DISC_DONE                                    = 0x0100u,
        BLE_PROFILE_STATUS_CHAR_DISC_DONE                               = 0x0101u,
        BLE_PROFILE_STATUS_DESCR_DISC_DONE                              = 0x0102u,
        BLE_PROFILE_ERROR_NOTIFICATION_DISABLED                         = 0x0103u,
        BLE_PROFILE_ERROR_INDICATION_DISABLED                           = 0x0104u,
        BLE_PROFILE_ERROR_CHARACTERISTIC_IS_NOT_DISCOVERED              = 0x0105u,
        BLE_PROFILE_ERROR_INVALID_STATE                                 = 0x0106u,
        /// <summary>
        /// The only member in the 0xFDxx range.
        /// </summary>
        FW_ERROR_INSUFFICIENT_RESOURCES                                 = 0xFD00u,
        /// <summary>
        /// The GATT codes run contiguously from 0xFE00 to 0xFE15, which is 0x15 + 1 = 22 values.
        /// BLE_ERROR_OPERATION_CANCELLED follows directly at 0xFE16.
        /// </summary>
        BLE_ERROR_GATT_INVALID_HANDLE                                   = 0xFE00u,
        BLE_ERROR_GATT_READ_NOT_PERMITTED                               = 0xFE01u,
        BLE_ERROR_GATT_WRITE_NOT_PERMITTED                              = 0xFE02u,
        BLE_ERROR_GATT_INVALID_PDU                                      = 0xFE03u,
        BLE_ERROR_GATT_INSUFFICIENT_AUTHENTICATION                      = 0xFE04u,
        BLE_ERROR_GATT_REQUEST_NOT_SUPPORTED                            = 0xFE05u,
        BLE_ERROR_GATT_INVALID_OFFSET                                   = 0xFE06u,
        BLE_ERROR_GATT_INSUFFICIENT_AUTHORIZATION                       = 0xFE07u,
        BLE_ERROR_GATT_PREPARE_WRITE_QUEUE_FULL                         = 0xFE08u,
        BLE_ERROR_GATT_ATTRIBUTE_NOT_FOUND                              = 0xFE09u,
        BLE_ERROR_GATT_ATTRIBUTE_NOT_LONG                               = 0xFE0Au,
        BLE_ERROR_GATT_INSUFFICIENT_ENC_KEY_SIZE                        = 0xFE0Bu,
        BLE_ERROR_GATT_INVALID_ATTRIBUTE_LEN                            = 0xFE0Cu,
        BLE_ERROR_GATT_UNLIKELY_ERROR                                   = 0xFE0Du,
        BLE_ERROR_GATT_INSUFFICIENT_ENCRYPTION                          = 0xFE0Eu,
        BLE_ERROR_GATT_UNSUPPORTED_GROUP_TYPE                           = 0xFE0Fu,
        BLE_ERROR_GATT_INSUFFICIENT_RESOURCE                            = 0xFE10u,
        BLE_ERROR_GATT_HRS_CPT_NOT_SUPPORTED                            = 0xFE11u,
        BLE_ERROR_GATT_CCD_IMPROPERLY_CONFIGURED                        = 0xFE12u,
        BLE_ERROR_GATT_PROCEDURE_ALREADY_IN_PROGRESS                    = 0xFE13u,
        BLE_ERROR_GATT_OUT_OF_RANGE                                     = 0xFE14u,
        BLE_ERROR_GATT_OPERATION_TIMEOUT                                = 0xFE15u,
        BLE_ERROR_OPERATION_CANCELLED                                   = 0xFE16u,
        /// <summary>
        /// The GAP authentication codes run from 0xFE17 to 0xFE23, which is 0x23 - 0x17 + 1 = 13
        /// values. This one is named NONE but equals 0xFE17, not zero, so a test against
        /// BLE_STATUS_OK does not treat it as success.
        /// </summary>
        GAP_AUTH_ERROR_NONE                                             = 0xFE17u,
        GAP_AUTH_ERROR_PASSKEY_ENTRY_FAILED                             = 0xFE18u,
        GAP_AUTH_ERROR_OOB_DATA_NOT_AVAILABLE                           = 0xFE19u,
        GAP_AUTH_ERROR_AUTHENTICATION_REQ_NOT_MET                       = 0xFE1Au,
        GAP_AUTH_ERROR_CONFIRM_VALUE_NOT_MATCH                          = 0xFE1Bu,
        GAP_AUTH_ERROR_PAIRING_NOT_SUPPORTED                            = 0xFE1Cu,
        GAP_AUTH_ERROR_INSUFFICIENT_ENCRYPTION_KEY_SIZE                 = 0xFE1Du,
        GAP_AUTH_ERROR_COMMAND_NOT_SUPPORTED                            = 0xFE1Eu,
        GAP_AUTH_ERROR_UNSPECIFIED_REASON                               = 0xFE1Fu,
        GAP_AUTH_ERROR_REPEATED_ATTEMTS                                 = 0xFE20u,
        GAP_AUTH_ERROR_INVALID_PARAMETERS                               = 0xFE21u,
        GAP_AUTH_ERROR_AUTHENTICATION_TIMEOUT                           = 0xFE22u,
        GAP_AUTH_ERROR_LINK_DISCONNECTED                                = 0xFE23u,
        /// <summary>
        /// The HCI codes run contiguously from 0xFE24 to 0xFE60, which is 0x60 - 0x24 + 1 = 61
        /// values. Inserting a member here without an explicit value would not shift the others,
        /// because every member is numbered explicitly.
        /// </summary>
        BLE_ERROR_HCI_UNKNOWN_HCI_COMMAND                               = 0xFE24u,
        BLE_ERROR_HCI_UNKNOWN_CONNECTION_IDENTIFIER                     = 0xFE25u,
        BLE_ERROR_HCI_HARDWRE_FAILURE                                   = 0xFE26u,
        BLE_ERROR_HCI_PAGE_TIMEOUT                                      = 0xFE27u,
        BLE_ERROR_HCI_AUTHENTICATION_FAILURE                            = 0xFE28u,
        BLE_ERROR_HCI_PIN_OR_KEY_MISSING                                = 0xFE29u,
        BLE_ERROR_HCI_MEMORY_CAPACITY_EXCEEDED                          = 0xFE2Au,
        BLE_ERROR_HCI_CONNECTION_TIMEOUT                                = 0xFE2Bu,
        BLE_ERROR_HCI_CONNECTION_LIMIT_EXCEEDED                         = 0xFE2Cu,
        BLE_ERROR_HCI_SYNCHRONOUS_CONNECTION_LIMIT_TO_A_DEVICE_EXCEEDED = 0xFE2Du,
        BLE_ERROR_HCI_ACL_CONNECTION_ALREADY_EXISTS                     = 0xFE2Eu,
        BLE_ERROR_HCI_COMMAND_DISALLOWED                                = 0xFE2Fu,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_LIMITED_RESOURCES      = 0xFE30u,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_SECURITY_REASONS       = 0xFE31u,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_UNACCEPTABLE_BD_ADDR   = 0xFE32u,
        BLE_ERROR_HCI_CONNECTION_ACCEPT_TIMEOUT_EXCEEDED                = 0xFE33u,
        BLE_ERROR_HCI_UNSUPPORTED_FEATURE_OR_PARAMETER_VALUE            = 0xFE34u,
        BLE_ERROR_HCI_INVALID_HCI_COMMAND_PARAMETERS                    = 0xFE35u,
        BLE_ERROR_HCI_REMOTE_USER_TERMINATED_CONNECTION                 = 0xFE36u,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_LOW_RESOURCES  = 0xFE37u,
        BLE_ERROR_HCI_REMOTE_DEVICE_TERMINATED_CONNECTION_DUE_TO_POWER_OFF      = 0xFE38u,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_BY_LOCAL_HOST                       = 0xFE39u,
        BLE_ERROR_HCI_REPEATED_ATTEMPTS                                 = 0xFE3Au,
        BLE_ERROR_HCI_PAIRING_NOT_ALLOWED                               = 0xFE3Bu,
        BLE_ERROR_HCI_UNKNOWN_LMP_PDU                                   = 0xFE3Cu,
        BLE_ERROR_HCI_UNSUPPORTED_REMOTE_FEATURE                        = 0xFE3Du,
        BLE_ERROR_HCI_SCO_OFFSET_REJECTED                               = 0xFE3Eu,
        BLE_ERROR_HCI_SCO_INTERVAL_REJECTED                             = 0xFE3Fu,
        BLE_ERROR_HCI_SCO_AIR_MODE_REJECTED                             = 0xFE40u,
        BLE_ERROR_HCI_INVALID_LL_PARAMETERS                             = 0xFE41u,
        BLE_ERROR_HCI_UNSPECIFIED_ERROR                                 = 0xFE42u,
        BLE_ERROR_HCI_UNSUPPORTED_LL_PARAMETER_VALUE                    = 0xFE43u,
        BLE_ERROR_HCI_ROLE_CHANGE_NOT_ALLOWED                           = 0xFE44u,
        BLE_ERROR_HCI_LL_RESPONSE_TIMEOUT                               = 0xFE45u,
        BLE_ERROR_HCI_LMP_ERROR_TRANSACTION_COLLISION                   = 0xFE46u,
        BLE_ERROR_HCI_LMP_PDU_NOT_ALLOWED                               = 0xFE47u,
        BLE_ERROR_HCI_ENCRYPTION_MODE_NOT_ACCEPTABLE                    = 0xFE48u,
        BLE_ERROR_HCI_LINK_KEY_CANNOT_BE_CHANGED                        = 0xFE49u,
        BLE_ERROR_HCI_REQUESTED_QoS_NOT_SUPPORTED                       = 0xFE4Au,
        BLE_ERROR_HCI_INSTANT_PASSED                                    = 0xFE4Bu,
        BLE_ERROR_HCI_PAIRING_WITH_UNIT_KEY_NOT_SUPPORTED               = 0xFE4Cu,
        BLE_ERROR_HCI_DIFFERENT_TRANSACTION_COLLISION                   = 0xFE4Du,
        BLE_ERROR_HCI_QoS_UNACCEPTABLE_PARAMETER                        = 0xFE4Eu,
        BLE_ERROR_HCI_QoS_REJECTED                                      = 0xFE4Fu,
        BLE_ERROR_HCI_CHANNEL_CLASSIFICATION_NOT_SUPPORTED              = 0xFE50u,
        BLE_ERROR_HCI_INSUFFICIENT_SECURITY                             = 0xFE51u,
        BLE_ERROR_HCI_PARAMETER_OUT_OF_MANDATORY_RANGE                  = 0xFE52u,
        BLE_ERROR_HCI_ROLE_SWITCH_PENDING                               = 0xFE53u,
        BLE_ERROR_HCI_RESERVED_SLOT_VIOLATION                           = 0xFE54u,
        BLE_ERROR_HCI_ROLE_SWITCH_FAILED                                = 0xFE55u,
        BLE_ERROR_HCI_EXTENDED_INQUIRY_RESPONSE_TOO_LARGE               = 0xFE56u,
        BLE_ERROR_HCI_SECURE_SIMPLE_PAIRING_NOT_SUPPORTED_BY_HOST       = 0xFE57u,
        BLE_ERROR_HCI_HOST_BUSY_PAIRING                                 = 0xFE58u,
        BLE_ERROR_HCI_CONNECTION_REJECTED_DUE_TO_NO_SUITABLE_CHANNEL_FOUND  = 0xFE59u,
        BLE_ERROR_HCI_CONTROLLER_BUSY                                   = 0xFE5Au,
        BLE_ERROR_HCI_UNACCEPTABLE_CONNECTION_PARAMETERS                = 0xFE5Bu,
        BLE_ERROR_HCI_DIRECTED_ADVERTISING_TIMEOUT                      = 0xFE5Cu,
        BLE_ERROR_HCI_CONNECTION_TERMINATED_DUE_TO_MIC_FAILURE          = 0xFE5Du,
        BLE_ERROR_HCI_CONNECTION_FAILED_TO_BE_ESTABLISHED               = 0xFE5Eu,
        BLE_ERROR_HCI_MAC_CONNECTION_FAILED                             = 0xFE5Fu,
        BLE_ERROR_HCI_COARSE_CLOCK_ADJUSTMENT_REJECTED                  = 0xFE60u,
        /// <summary>
        /// These follow directly after the HCI block but are not named with the HCI prefix.
        /// </summary>
        BLE_ERROR_STACK_BUSY                                            = 0xFE61u,
        BLE_HARDWARE_ERROR                                              = 0xFE62u,
        /// <summary>
        /// These L2CAP codes sit at 0xFE63 to 0xFE65, apart from the other L2CAP codes at 0x000D to
        /// 0x0012. Range checks by family must cover both places.
        /// </summary>
        BLE_ERROR_L2CAP_COMMAND_NOT_UNDERSTOOD                          = 0xFE63u,
        BLE_ERROR_L2CAP_SIGNALLING_MTU_EXCEEDED                         = 0xFE64u,
        BLE_ERROR_L2CAP_INVALID_CID_IN_REQUEST                          = 0xFE65u,
        /// <summary>
        /// The 0xFFxx family holds outcomes named for the tool side, a request timeout and a bad
        /// response format, rather than stack results.
        /// </summary>
        BLE_ERROR_TOOL_REQUEST_TIMEDOUT                                 = 0xFF00u,
        BLE_ERROR_TOOL_INVALID_RESPONSE_FORMAT                          = 0xFF01u
    }
}
