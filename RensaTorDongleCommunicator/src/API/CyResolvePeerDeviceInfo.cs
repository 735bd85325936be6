/*
 * Carries the address of the peer device whose address is to be resolved.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyResolvePeerDeviceInfo
    {
        public BelmeRixBdAddress PeerDeviceAddress { get; private set; }

        public CyResolvePeerDeviceInfo(BelmeRixBdAddress peerDeviceAddress)
        {
            PeerDeviceAddress = peerDeviceAddress;
        }
    }
}
