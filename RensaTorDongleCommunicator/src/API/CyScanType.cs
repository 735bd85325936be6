namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyScanType : byte
    {
        /// <summary>
        /// PASSIVE_SCAN is 0 and ACTIVE_SCAN is 1.
        /// </summary>
        PASSIVE_SCAN,
        ACTIVE_SCAN,
    }
}
