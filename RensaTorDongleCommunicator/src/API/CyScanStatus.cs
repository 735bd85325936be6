namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Plain int enum values, used only on the host side.
    /// </summary>
    public enum CyScanStatus
    {
        IN_PROGRESS,
        STOPPED,   // timeout reached
        ERROR,     // error while accessing BLE, e.g., USB or name/ID was wrong
    }
}
