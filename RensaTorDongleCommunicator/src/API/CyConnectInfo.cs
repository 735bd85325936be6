/*
 * Pairs the peer address to connect to with the connection settings to use; both are stored as
 * given, including null.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyConnectInfo
    {
        public BelmeRixBdAddress PeerDeviceAddress { get; private set; }

        public BelmeRixConnectionSettings Settings { get; private set; }

        public CyConnectInfo(BelmeRixBdAddress peerDeviceAddress, BelmeRixConnectionSettings settings)
        {
            PeerDeviceAddress = peerDeviceAddress;
            Settings = settings;
        }
    }
}
