namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Enumeration to describe the L2CAP channel status
    /// </summary>
    public enum BelmeRixL2CapChannelStatus
    {
        /// <summary>
        /// Data transmission is stopped
        /// </summary>
        STOPPED,

        /// <summary>
        /// Data transmission is waiting for initiation of L2Cap CBFC event
        /// </summary>
        WAITING,

        /// <summary>
        /// Data has been received
        /// </summary>
        RECEIVED_DATA,

        /// <summary>
        /// Data transmission to the peer device is in progress
        /// </summary>
        TRANSMITTING_DATA,

        /// <summary>
        /// Data transmission to the peer device is complete
        /// </summary>
        TRANSMITTING_DATA_COMPLETED,

        /// <summary>
        /// Cancellation of data transmission to the peer device is complete
        /// </summary>
        DATA_TRANSMISSION_CANCELLED,

        /// <summary>
        /// An error has occurred reason being indicated by the status value
        /// </summary>
        ERROR
    }
}
