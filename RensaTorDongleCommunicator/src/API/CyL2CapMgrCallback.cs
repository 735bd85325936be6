namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Must implement callback and override methods for asynchronous L2CAP functions.
    /// Only subclasses of this class can be passed into the L2CAP Manager.
    /// </summary>
    public class CyL2CapMgrCallback
    {
        #region Upper Tester Callbacks
        /// <summary>
        /// Indication that the peer device has sent a connection 
        /// response to this device to establish an L2CAP channel.
        /// </summary>
        public virtual void OnChannelConnectionIndication(CyL2CapConnectionResponseInfo response)
        { }

        /// <summary>
        /// Indication that the peer device has sent a disconnect request 
        /// to this device to disconnect an L2CAP channel. The L2CAP channel 
        /// will be automatically disconnected if this call back is invoked.
        /// </summary>
        public virtual void OnChannelDisconnectIndication(CyL2CapDisconnectIndicationInfo info)
        { }
        #endregion Upper Tester Callbacks

        /// <summary>
        /// Callback overrides for L2cap methods
        /// </summary>
        public virtual void OnDisconnectChannel(CyL2CapDisconnectConfirmation result, CyStatus status)
        { }

        /// <summary>
        /// Reports the result of opening a channel. Check status before using the channel.
        /// </summary>
        public virtual void OnChannelEstablished(ICyL2CapChannel channel, CyStatus status)
        { }

        public virtual void OnDataReceived(CyL2CapDataReceivedInfo info)
        { }

        public virtual void OnReceiveCreditLowIndication(CyL2CapReceiveCreditLowInfo info)
        { }

        public virtual void OnTransmitCreditIndication(CyL2CapTransmitCreditInfo info)
        { }

        /// <summary>
        /// Reports whether the data sent on channelID was accepted.
        /// </summary>
        public virtual void OnSendData(ushort channelID, CyStatus status)
        { }

        /// <summary>
        /// Reports whether the credits granted on channelID were sent.
        /// </summary>
        public virtual void OnSendCredits(ushort channelID, CyStatus status)
        { }
    }
}
