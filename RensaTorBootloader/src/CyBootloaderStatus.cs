namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents Bootloader status enumeration
    /// </summary>
    public enum CyBootloaderStatus
    {
        /// <summary>
        /// Represents none status
        /// </summary>
        NONE = 0,

        /// <summary>
        /// Represents establishment of connection with the bootloader server is in progress
        /// </summary>
        ESTABLISHING_CONNECTION = 1,

        /// <summary>
        /// Representes connection with the bootloader server is established successfully (only GATT channel)
        /// </summary>
        CONNECTION_ESTABLISHED,

        /// <summary>
        /// Representes connection is not yet established with the bootloader server
        /// </summary>
        CONNECTION_ESTABLISH_FAILED,

        /// <summary>
        /// Representes exchange GATT MTU size with the bootloader server is in progress
        /// </summary>
        EXCHANGE_GATT_MTU_SIZE,

        /// <summary>
        /// Representes exchange GATT MTU size with the bootloader server is completed successfully
        /// </summary>
        EXCHANGE_GATT_MTU_SIZE_COMPLETED,

        /// <summary>
        /// Representes exchange GATT MTU size with the bootloader server failed
        /// </summary>
        EXCHANGE_GATT_MTU_SIZE_FAILED,

        /// <summary>
        /// Representes authentication with the bootloader server initiated
        /// </summary>
        AUTHENTICATION_INITIATED,

        /// <summary>
        /// Representes authentication with the bootloader server failed
        /// </summary>
        AUTHENTICATION_FAILED,

        /// <summary>
        /// Representes authentication with the bootloader server completed successfully
        /// </summary>
        AUTHENTICATION_COMPLETED,

        /// <summary>
        /// Representes checking for bootloader service is in progress
        /// </summary>
        CHECKING_FOR_BOOTLOADER_SERVICE,

        /// <summary>
        /// Representes checking for bootloader service is completed successfully and bootloader service is not found
        /// </summary>
        BOOTLOADER_SERVICE_NOT_FOUND,

        /// <summary>
        /// Representes checking for GATT MTU size requirements is in progress
        /// </summary>
        CHECKING_FOR_GATT_MTU_SIZE_REQUIREMENTS,

        /// <summary>
        /// Representes checking for GATT MTU size requirements is completed and bootloader server does not meets
        /// GATT MTU size requirements
        /// </summary>
        INSUFFICIENT_GATT_MTU_SIZE,

        /// <summary>
        /// Representes checking for GATT MTU size requirements is completed and bootloader server meets GATT
        /// MTU size requirements
        /// </summary>
        MEETS_GATT_MTU_SIZE_REQUIREMENTS,

        /// <summary>
        /// Representes discovering characteristics and descriptors attributes of bootloader service is in progress
        /// </summary>
        DISCOVERING_BOOTLOADER_SERIVCE_ATTRIBUTES,

        /// <summary>
        /// Representes discovery of characteristics and descriptors attributes of bootloader service failed
        /// </summary>
        DISCOVER_BOOTLOADER_SERVICE_FAILED,

        /// <summary>
        /// Representes discovery of characteristics and descriptors attributes of bootloader service completed
        /// successfully
        /// </summary>
        BOOTLOADER_SERVICE_DISCOVERED,

        /// <summary>
        /// Representes enabling of bootloader service notification with the bootloader server is in progress
        /// </summary>
        ENABLE_BOOTLOADER_SERVICE_NOTIFICATION,

        /// <summary>
        /// Representes enabling of bootloader service notification with the bootloader server failed
        /// </summary>
        ENABLE_BOOTLOADER_SERVICE_NOTIFICATION_FAILED,

        /// <summary>
        /// Representes enabling of bootloader service notification with the bootloader server completed successfully
        /// </summary>
        BOOTLOADER_SERVICE_NOTIFICATION_ENABLED,

        /// <summary>
        /// Representes connection lost with the bootloader server
        /// </summary>
        PEER_DEVICE_CONNECTION_LOST,

        /// <summary>
        /// Representes action is in progress
        /// </summary>
        ACTION_IN_PROGRESS,

        /// <summary>
        /// Representes action completed successfully
        /// </summary>
        ACTION_COMPLETED,

        /// <summary>
        /// Representes action failed
        /// </summary>
        ACTION_FAILED,

        /// <summary>
        /// Representes action is in aborting state i.e. aborting the action
        /// </summary>
        ACTION_ABORTING,

        /// <summary>
        /// Representes action is aborted
        /// </summary>
        ACTION_ABORTED,

        /// <summary>
        /// Represents no bootload running
        /// </summary>
        IDLE = NONE,
        Idle = NONE,

        /// <summary>
        /// Represents a bootload that has started, i.e. is connecting to the bootloader server
        /// </summary>
        Started = ESTABLISHING_CONNECTION,

        /// <summary>
        /// Represents image programming in progress
        /// </summary>
        Programming = ACTION_IN_PROGRESS
    };
}
