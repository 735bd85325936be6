namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Describes the operation which has resulted in change of a GATT attribute
    /// </summary>
    public enum BelmeRixAttributeValueChangeType
    {
        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Read" command
        /// </summary>
        READ,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Read Long" command
        /// </summary>
        READ_LONG,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Read All" command
        /// </summary>
        READ_ALL,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Write" command
        /// </summary>
        WRITE,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Write Long" command
        /// </summary>
        WRITE_LONG,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Enable All Notifications" command
        /// </summary>
        ENABLE_ALL_NOTIFICATIONS,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of "Disable All Notifications" command
        /// </summary>
        DISABLE_ALL_NOTIFICATIONS,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of notification
        /// </summary>
        NOTIFICATION,

        /// <summary>
        /// Value of the GATT attribute was updated as a result of indication
        /// </summary>
        INDICATION,

        AttributeValueChangeTypeReadResponse = READ,
        AttributeValueChangeTypeCharacteristcNotificationReceived = NOTIFICATION,
        BELMERIX_GATT_HANDLE_VALUE_NTF = NOTIFICATION,
        AttributeValueChangeTypeCharacteristcIndicationReceived = INDICATION,
        NOTIFICATION_REGISTERED = ENABLE_ALL_NOTIFICATIONS,
        NOTIFICATION_UNREGISTERED = DISABLE_ALL_NOTIFICATIONS,
        AttributeValueChangeTypeClientInitiated = WRITE,
        AttributeValueChangeTypeCccdValueChange = ENABLE_ALL_NOTIFICATIONS,
        CharacteristicValueChanged = INDICATION,
        AttributeValueChangeTypeClientInitiatedWithoutResponse = 100,
        AttributeValueChangeTypeSccdValueChange,
        AttributeValueChangeTypeTableReset,
        AttributeValueChangeTypeNonDiscoveredHandle,
    }
}
