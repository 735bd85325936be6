/*
 * Builds peer displays: callers can check a connected peer's info for support and create a display
 * bound to a host.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public interface IBelmeRixPeerDisplayProvider
    {
        IBelmeRixPeerDisplayInfo PeerDisplayInfo { get; }

        bool IsPeerDeviceSupported(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo);

        IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplayHost host);
    }
}
