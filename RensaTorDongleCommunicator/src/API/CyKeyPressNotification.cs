namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyKeyPressNotification : byte
    {
        /// <summary>
        /// Starts at 1, so the following members are 2 and 3 and zero is not defined.
        /// </summary>
        DIGIT_ENTERED = 0x01,
        DIGIT_ERASED,
        PASSKEY_CLEARED
    }
        
}
