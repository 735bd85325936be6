namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyPairingResponseCode : byte
    {
        /// <summary>
        /// REJECT is 0 and ACCEPT is 1, the reverse of CyConnectionParametersResponse.
        /// </summary>
        REJECT,
        ACCEPT,
        SUCCEEDED = ACCEPT
    }
}
