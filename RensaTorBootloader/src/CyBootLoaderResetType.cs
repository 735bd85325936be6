namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents Bootloader reset type enumeration
    /// </summary>
    public enum CyBootLoaderResetType : byte
    {
        /// <summary>
        /// Trigger a reset
        /// </summary>
        RESET = 0,

        /// <summary>
        /// Jumps to the given bootloader address
        /// </summary>
        DIRECT_CALL = 1
    }
}
