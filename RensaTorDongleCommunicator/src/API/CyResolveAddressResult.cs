namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyResolveAddressResult : byte
    {
        /// <summary>
        /// Zero means success here.
        /// </summary>
        RESOLVED = 0,
        NOT_RESOLVED = 0x01
    }
}
