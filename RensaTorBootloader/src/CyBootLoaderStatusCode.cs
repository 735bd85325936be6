namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents bootloder status code enumeration
    /// </summary>
    public enum CyBootLoaderStatusCode : byte
    {
        /// <summary>
        /// Represents success status code
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// Represents error invalid command status code
        /// </summary>
        ERROR_INVALID_COMMAND = 1,

        /// <summary>
        /// Represents error flash array status code
        /// </summary>
        ERROR_FLASH_ARRAY = 2,

        /// <summary>
        /// Represents error packet data status code
        /// </summary>
        ERROR_PACKET_DATA = 3,

        /// <summary>
        /// Represents error packet length status code
        /// </summary>
        ERROR_PACKET_LENGTH = 4,

        /// <summary>
        /// Represents error packet checksum status code
        /// </summary>
        ERROR_PACKET_CHECKSUM = 5,

        /// <summary>
        /// Represents error flash protection status code
        /// </summary>
        ERROR_FLASH_PROTECTION = 6,

        /// <summary>
        /// Represents error flash checksum status code
        /// </summary>
        ERROR_FLASH_CHECKSUM = 7,

        /// <summary>
        /// Represents error verify image status code
        /// </summary>
        ERROR_VERIFY_IMAGE = 8
    }
}
