namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyConnectionParametersResponse : ushort
    {
        /// <summary>
        /// ACCEPT is 0 and REJECT is 1, carried as a 16-bit value.
        /// </summary>
        ACCEPT,
        REJECT
    }
}
