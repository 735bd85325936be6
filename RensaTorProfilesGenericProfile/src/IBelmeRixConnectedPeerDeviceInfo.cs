/*
 * Adds a ushort connection handle to the discovered-device data of a peer.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public interface IBelmeRixConnectedPeerDeviceInfo : IBelmeRixDiscoveredDevice
    {
        ushort ConnectionHandle { get; }
    }
}
