namespace RensaTor.Bootloader
{
    /// <summary>
    /// Represents Bootloader OTA Update callback interface
    /// </summary>
    public interface IBelmeRixOtaBootloaderCallback
    {
        /// <summary>
        /// Gets triggered when status is changed, new status is not same as previous status
        /// </summary>
        /// <param name="status">Represents bootloader status changed EventArgs</param>
        void OnStatusChanged(CyBootloaderStatusChangedEventArgs status);
    }
}
