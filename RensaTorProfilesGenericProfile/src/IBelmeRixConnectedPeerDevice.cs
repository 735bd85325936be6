using RensaTor.Automation;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// A live connection to a peer. It exposes its info, its pairing state, its display, and an
    /// automation proxy.
    /// </summary>
    public interface IBelmeRixConnectedPeerDevice
    {
        /// <summary>
        ///     Returns information about the connected peer device
        /// </summary>
        IBelmeRixConnectedPeerDeviceInfo PeerDeviceInfo { get; }

        /// <summary>
        ///     Pairing status information of this device.
        /// </summary>
        BelmeRixPairingStatus PairingStatus { get; }

        /// <summary>
        ///     Peripheral display for this peer device.
        /// </summary>
        IBelmeRixPeerDisplay PeerDisplay { get; }

        /// <summary>
        ///     Automation API to the connection object.
        /// </summary>
        IBelmeRixAutoConnectedBleDevice CreateAutomationProxy();
    }
}
