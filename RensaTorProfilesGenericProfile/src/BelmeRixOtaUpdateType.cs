namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Information about types of OTA update
    /// </summary>
    public enum BelmeRixOtaUpdateType
    {
        /// <summary>
        /// Update both application and stack
        /// </summary>
        APP_STACK_COMBINED_UPDATE,

        /// <summary>
        /// Update only application
        /// </summary>
        APP_ONLY_UPDATE,

        /// <summary>
        /// Update only stack
        /// </summary>
        APP_STACK_UPDATE
    }
}
