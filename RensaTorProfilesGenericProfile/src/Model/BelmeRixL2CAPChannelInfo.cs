using System;
using System.Linq;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Read-only description of an open channel. All values are fixed at construction.
    /// </summary>
    public class BelmeRixL2CAPChannelInfo : IBelmeRixL2CapChannelInfo
    {
        private UInt16 m_channelID;
        private BelmeRixRegisteredPsmInfo m_localPsmInfo;
        private UInt16 m_remotePSM;
        private UInt16 m_localMtu;
        private UInt16 m_remoteMtu;

        private UInt16 m_localMps;
        private UInt16 m_remoteMps;
        private UInt16 m_localInitialCredits;
        private UInt16 m_remoteInitialCredits;

        /// <summary>
        /// Channel descriptor for Data Receive only channels registered with a specific PSM or channels initiated by dongle.
        /// </summary>
        /// <param name="channelID">Channel identifier</param>
        /// <param name="localMTU">Max receive MSDU size supported</param>
        /// <param name="remoteMTU">Max transmit MSDU size supported</param>
        /// <param name="localMPS">Max receive PDU payload size supported</param>
        /// <param name="remoteMPS">Max transmit PDU payload size supported</param>
        /// <param name="localInitialCredits">Initial credits advertised by dongle</param>
        /// <param name="remoteInitialCredits">Initial credits advertised by remote end</param>
        public BelmeRixL2CAPChannelInfo(UInt16 channelID, BelmeRixRegisteredPsmInfo localPsmInfo, UInt16 remotePSM, UInt16 localMtu, UInt16 remoteMtu, UInt16 localMps, UInt16 remoteMps, UInt16 localInitialCredits, UInt16 remoteInitialCredits)
        {
            m_channelID = channelID;
            // Stored without a null check. LocalPSM and ReceiveCreditLowWatermark read through it
            // on every access.
            m_localPsmInfo = localPsmInfo;
            m_remotePSM = remotePSM;
            // The MTU, MPS and credit values are stored as given, with no range or MTU-versus-MPS
            // check.
            m_localMtu = localMtu;
            m_remoteMtu = remoteMtu;
            m_localMps = localMps;
            m_remoteMps = remoteMps;
            m_localInitialCredits = localInitialCredits;
            m_remoteInitialCredits = remoteInitialCredits;

            // A remote PSM of 0 marks the channel as peer-initiated. Any other value marks it as
            // dongle-initiated.
            IsChannelInitiatedByPeerDevice = (m_remotePSM == 0) ? true : false;
        }

        /// <summary>
        /// Channel descriptor for Data Receive only channels initiated by dongle.
        /// </summary>
        /// <param name="channelID">Channel identifier</param>
        /// <param name="localMTU">Max receive MSDU size supported</param>
        /// <param name="remoteMTU">Max transmit MSDU size supported</param>
        /// <param name="localMPS">Max receive PDU payload size supported</param>
        /// <param name="remoteMPS">Max transmit PDU payload size supported</param>
        /// <param name="localInitialCredits">Initial credits advertised by dongle</param>
        /// <param name="remoteInitialCredits">Initial credits advertised by remote end</param>
        public BelmeRixL2CAPChannelInfo(UInt16 channelID, BelmeRixRegisteredPsmInfo localPsmInfo, UInt16 localMtu, UInt16 remoteMtu, UInt16 localMps, UInt16 remoteMps, UInt16 localInitialCredits, UInt16 remoteInitialCredits)
            : this(channelID, localPsmInfo, 0, localMtu, remoteMtu, localMps, remoteMps, localInitialCredits, remoteInitialCredits)
        {
        }

        /// <summary>
        /// Channel identifier
        /// </summary>
        public UInt16 ChannelID
        {
            get { return m_channelID; }
        }

        /// <summary>
        /// true if channel was created by a Peer Connection Request to a registered PSM (and thus dongle is server)
        /// false if the channel was created by Connection Request from the dongle (and thus dongle is the initiator)
        /// </summary>
        public Boolean IsChannelInitiatedByPeerDevice { get; private set; }

        /// <summary>
        /// This is the PSM- irrespective of whether dongle was initiator of connection or not
        /// </summary>
        public UInt16 LocalPSM
        {
            // Read from the registered PSM object at call time, not copied at construction.
            get { return m_localPsmInfo.PSM; }
        }

        /// <summary>
        /// 0 if the channel was created by Connection Request from the dongle (and thus dongle is initiator and the device registered
        ///   with the PSM is the peer)
        /// PSM of the peer if the channel was created by a connection request from the peer (and thus dongle is server and the connection
        ///   was initiated by the remote peer)
        /// </summary>
        public UInt16 RemotePSM
        {
            get { return m_remotePSM; }
        }

        /// <summary>
        /// Maximum sized SDU that can be handled by Dongle over this channel
        /// </summary>
        public UInt16 LocalMtu
        {
            get { return m_localMtu; }
        }

        /// <summary>
        /// Maximum sized PDU that can be handled by Dongle over this channel
        /// </summary>
        public UInt16 LocalMps
        {
            get { return m_localMps; }
        }

        /// <summary>
        /// Number of PDUs that the remote peer can send at a time
        /// </summary>
        public UInt16 LocalInitialCredits
        {
            get { return m_localInitialCredits; }
        }

        /// <summary>
        /// Minimum number of local credits the Remote Device can consume before dongle sends credits
        /// If the flow control option is disabled, value is 0
        /// </summary>
        public UInt16 ReceiveCreditLowWatermark
        {
            // Also read from the registered PSM object, not from this channel's credit fields.
            get { return m_localPsmInfo.ReceiveLowWatermark; }
        }

        /// <summary>
        /// Maximum sized SDU that can be handled by remote peer
        /// </summary>
        public UInt16 RemoteMtu
        {
            get { return m_remoteMtu; }
        }

        /// <summary>
        /// Maximum sized PDU that can be handled by remote peer
        /// </summary>
        public UInt16 RemoteMps
        {
            get { return m_remoteMps; }
        }

        /// <summary>
        /// Number of PDUs the peer will accept from dongle before pausing
        /// </summary>
        public UInt16 RemoteInitialCredits
        {
            get { return m_remoteInitialCredits; }
        }
    }
}
