namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations.
    public enum BelmeRixDeviceIoCapabilities : byte
    {
        DISPLAY_ONLY = 0,
        /// <summary>
        /// Values run 0 to 4 in order; UNKNOWN stays outside that range at 255.
        /// </summary>
        DISPLAY_YES_NO,

        KEYBOARD_ONLY,
        NO_INPUT_AND_NO_OUTPUT,
        KEYBOARD_AND_DISPLAY,

        UNKNOWN = 255,
    }
}
