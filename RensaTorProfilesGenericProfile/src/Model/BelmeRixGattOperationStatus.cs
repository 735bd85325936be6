namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Enumeration to describe the GATT operation status
    /// </summary>
    public enum BelmeRixGattOperationStatus
    {
        /// <summary>
        /// In-progress status
        /// </summary>
        IN_PROGRESS,

        /// <summary>
        /// Stopped status
        /// </summary>
        STOPPED,

        /// <summary>
        /// Completed status
        /// </summary>
        COMPLETED,

        GattOperationStarted = IN_PROGRESS,
        Complete = COMPLETED,
        DiscoverAllAttributesCompleted = COMPLETED,
        AttributeValueChanged = 100,
        AttributeValueWritten
    }
}
