namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// The device ids a dongle reports to GetDeviceId. Only the two dongle ids make a supported
    /// target; the profiles pick their BLE version by the same ids (PSOC_41 is the BLE 4.1 dongle,
    /// PSOC_4200BL the BLE 4.2 dongle).
    /// </summary>
    public enum BelmeRixDeviceId : uint
    {
        NotSpecified = 0,
        BelmeRixB5xxF64Spi = 1,
        PSOC_41 = BelmeRixB5xxF64Spi,
        BelmeRixB5xxF64I2c = 2,
        PSOC_4200BL = BelmeRixB5xxF64I2c
    }
}
