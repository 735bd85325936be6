namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyConnectionInitiatorFilterPolicy : byte
    {
        /// <summary>
        /// Sent as a single byte; only 0 and 1 are defined.
        /// </summary>
        USE_PEER_DEVICE_ADDRESS = 0,
        USE_WHITE_LIST = 0x01,
    }
}
