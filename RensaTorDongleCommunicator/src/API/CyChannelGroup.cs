namespace RensaTor.DongleCommunicator.API
{
    //Do not change the order of these enumerations, this enum is a part of RensaTor DK .
    public enum CyChannelGroup : byte
    {
        /// <summary>
        /// Implicitly 0 and 1, as sent in the byte field.
        /// </summary>
        ADV_CHANNEL ,
        CONNECTION_CHANNEL,
    }
}
