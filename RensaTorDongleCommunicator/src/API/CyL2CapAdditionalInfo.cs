namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Parameters for opening a credit-based channel: the PSMs on both sides, the local receive
    /// limits and the credits first granted to the peer.
    /// </summary>
    public class CyEstablishL2CapChannelInfo
    {
        public ushort RemotePSM { get; private set; }

        public ushort LocalPSM { get; private set; }

        public ushort MTU { get; private set; }

        public ushort MPS { get; private set; }

        public ushort InitialCredits { get; private set; }

        public CyEstablishL2CapChannelInfo(ushort remotePSM, ushort localPSM, ushort mtu, ushort mps, ushort initialCredits)
        {
            RemotePSM = remotePSM;
            LocalPSM = localPSM;
            MTU = mtu;
            MPS = mps;
            InitialCredits = initialCredits;
        }
    }

    /// <summary>
    /// Describes an incoming connection that a callback answers. The Local* fields, the credits and
    /// Response can be set; the remote values are fixed.
    /// </summary>
    public class CyL2CapConnectionResponseInfo
    {
        #region constants
        /// <summary>
        /// Default MPDU from 4.0 spec
        /// </summary>
        private const ushort DEFAULT_MTU = 23;

        /// <summary>
        /// Default from spec
        /// </summary>
        private const ushort DEFAULT_MPS = 23;

        /// <summary>
        /// Default from spec
        /// </summary>
        private const ushort DEFAULT_INITIAL_CREDITS = 10;
        #endregion constants

        #region properties
        public ushort LocalChannelID { get; private set; }

        public ushort LocalPSM { get; private set; }

        /// <summary>
        /// The remote device's maximum transmission unit (MTU). The maximum payload size 
        /// for an SDU that the remote device can receive on this L2CAP channel. If the response 
        /// has a non-success result, this value is defaulted to 23.
        /// </summary>
        public ushort RemoteMTU { get; private set; }

        /// <summary>
        /// The remote device's maximum payload size (MPS). The maximum payload size 
        /// for a PDU that the remote device can receive on this L2CAP channel. If the response 
        /// has a non-success result, this value is defaulted to 23.
        /// </summary>
        public ushort RemoteMPS { get; private set; }

        /// <summary>
        /// The initial number of C-Frame credits provided to this implementation.
        /// </summary>
        public ushort InitialCreditsForLocalDevice { get; private set; }

        /// <summary>
        /// The local device's maximum transmission unit (MTU). The maximum payload size 
        /// for an SDU that the local device can receive on this L2CAP channel. If the response 
        /// has a non-success result, this value is defaulted to 23.
        /// </summary>
        public ushort LocalMTU { get; set; }

        /// <summary>
        /// The local device's maximum payload size (MPS). The maximum payload size 
        /// for a PDU that the local device can receive on this L2CAP channel. If the response 
        /// has a non-success result, this value is defaulted to 23.
        /// </summary>
        public ushort LocalMPS { get; set; }

        /// <summary>
        /// The initial number of C-Frame credits provided to the peer device connected to this implementation.
        /// </summary>
        public ushort InitialCreditsToRemoteDevice { get; set; }

        public CyL2CapConnectionResponseCode Response { get; set; }
        #endregion properties

        #region constructors
        /// <summary>
        /// Fills the local side with the defaults MTU 23, MPS 23 and 10 credits, and accepts the
        /// connection with SUCCESS.
        /// </summary>
        internal CyL2CapConnectionResponseInfo(ushort localChannelID, ushort localPSM, ushort remoteMtu, ushort remoteMps, ushort initialCreditsForLocalDevice) :
            this(localChannelID, localPSM, remoteMtu, remoteMps, initialCreditsForLocalDevice, DEFAULT_MTU, DEFAULT_MPS, DEFAULT_INITIAL_CREDITS, CyL2CapConnectionResponseCode.SUCCESS)
        { }

        /// <summary>
        /// Every field is set from its argument. No check is made on MPS against MTU or on zero
        /// credits.
        /// </summary>
        internal CyL2CapConnectionResponseInfo(ushort localChannelID, ushort localPSM, 
            ushort remoteMtu, ushort remoteMps, ushort initialCreditsForLocalDevice,
            ushort localMtu, ushort localMps, ushort initialCreditsForRemoteDevice, CyL2CapConnectionResponseCode response)
        {
            LocalChannelID = localChannelID;
            LocalPSM = localPSM;
            RemoteMTU = remoteMtu;
            RemoteMPS = remoteMps;
            InitialCreditsForLocalDevice = initialCreditsForLocalDevice;
            LocalMTU = localMtu;
            LocalMPS = localMps;
            InitialCreditsToRemoteDevice = initialCreditsForRemoteDevice;
            Response = response;
        }
        #endregion constructors
    }

    /// <summary>
    /// One send on a channel. Data is kept without a copy.
    /// </summary>
    public class CyL2CapSendDataInfo
    {
        public ICyL2CapChannel Channel { get; private set; }

        public byte[] Data { get; private set; }

        public CyL2CapSendDataInfo(ICyL2CapChannel channel, params byte[] data)
        {
            Channel = channel;
            Data = data;
        }
    }

    /// <summary>
    /// Grants Credits more frames to the peer on Channel.
    /// </summary>
    public class CyL2CapSendCreditsInfo
    {
        public ICyL2CapChannel Channel { get; private set; }

        public ushort Credits { get; private set; }

        public CyL2CapSendCreditsInfo(ICyL2CapChannel channel, ushort credits)
        {
            Channel = channel;
            Credits = credits;
        }
    }

    /// <summary>
    /// IsDisconnectedByPeerDevice tells whether the peer asked for the disconnect or a local
    /// failure with Reason caused it.
    /// </summary>
    public class CyL2CapDisconnectIndicationInfo
    {
        public ushort LocalChannelID { get; private set; }

        public bool IsDisconnectedByPeerDevice { get; private set; }

        public CyL2CapResultCode Reason { get; private set; }

        /// <summary>
        /// Peer-started disconnect: Reason is always SUCCESS here. The extra assignment below sets
        /// the same value again.
        /// </summary>
        internal CyL2CapDisconnectIndicationInfo(ushort localChannelID) :
            this(localChannelID, true, CyL2CapResultCode.SUCCESS)
        { 
            LocalChannelID = localChannelID; 
        }

        /// <summary>
        /// Local disconnect: the flag is false and the given reason is kept.
        /// </summary>
        internal CyL2CapDisconnectIndicationInfo(ushort localChannelID, CyL2CapResultCode reason) :
            this(localChannelID, false, reason)
        { }

        private CyL2CapDisconnectIndicationInfo(ushort localChannelID, bool isDisconnectedByPeerDevice, CyL2CapResultCode reason)
        {
            LocalChannelID = localChannelID;
            IsDisconnectedByPeerDevice = isDisconnectedByPeerDevice;
            Reason = reason;
        }
    }

    /// <summary>
    /// Result of a disconnect that this side requested.
    /// </summary>
    public class CyL2CapDisconnectConfirmation
    {
        public ushort LocalChannelID { get; private set; }

        public CyL2CapResultCode ResultCode { get; private set; }

        internal CyL2CapDisconnectConfirmation(ushort localChannelID, CyL2CapResultCode resultCode)
        {
            LocalChannelID = localChannelID;
            ResultCode = resultCode;
        }
    }

    /// <summary>
    /// Data received on a channel, with its status. The array is kept as received.
    /// </summary>
    public class CyL2CapDataReceivedInfo
    {
        public ushort LocalChannelID { get; private set; }

        public CyL2CapResultCode Status { get; private set; }

        public byte[] Data { get; private set; }

        internal CyL2CapDataReceivedInfo(ushort localChannelID, CyL2CapResultCode status, params byte[] data)
        {
            LocalChannelID = localChannelID;
            Status = status;
            Data = data;
        }
    }

    /// <summary>
    /// Sent when the receive credits on a channel fall to the watermark. Credits holds the
    /// remaining count.
    /// </summary>
    public class CyL2CapReceiveCreditLowInfo
    {
        public ushort LocalChannelID { get; private set; }

        public ushort Credits { get; private set; }

        internal CyL2CapReceiveCreditLowInfo(ushort localChannelID, ushort credits)
        {
            LocalChannelID = localChannelID;
            Credits = credits;
        }
    }

    /// <summary>
    /// Reports the transmit credits the peer granted on a channel.
    /// </summary>
    public class CyL2CapTransmitCreditInfo
    {
        public ushort LocalChannelID { get; private set; }

        public ushort Credits { get; private set; }

        public CyL2CapResultCode Status { get; private set; }

        internal CyL2CapTransmitCreditInfo(ushort localChannelID, ushort credits, CyL2CapResultCode status)
        {
            LocalChannelID = localChannelID;
            Credits = credits;
            Status = status;
        }
    }
}
