namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// The enumeration which indicates the BLE version
    /// </summary>
    public enum BelmeRixVersion
    {
        /// <summary>
        /// The Bluetooth version 4.1
        /// </summary>
        BLUETOOTH_V4_1,

        /// <summary>
        /// The Bluetooth version 4.2
        /// </summary>
        BLUETOOTH_V4_2,

        VERSION_4_0 = BLUETOOTH_V4_1,
        VERSION_4_1 = BLUETOOTH_V4_2
    }
}
