using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Represents the device info present in the resolving list.
    /// </summary>
    /// <remarks>
    /// LocalIRK and PeerIRK are only available for pre Bluetooth 4.2 devices.
    /// </remarks>
    public class CyResolvingListDevice
    {
        /// <summary>
        /// Gets the peer device identity address.
        /// </summary>
        public BelmeRixBdAddress PeerIdAddress { get; private set; }

        /// <summary>
        /// Gets the local device's private IRK.
        /// </summary>
        public Byte[] LocalIRK { get; private set; }

        /// <summary>
        /// Gets the peer device's private IRK.
        /// </summary>
        public Byte[] PeerIRK { get; private set; }

        /// <summary>
        /// Instantiates an instance of the <code>CyResolvingListDevice</code> class.
        /// </summary>
        /// <param name="peerIdAddress">Peer Id address.</param>
        /// <param name="peerIRK">The peer device private IRK.</param>
        /// <param name="localIRK">The local device private IRK.</param>
        internal CyResolvingListDevice(BelmeRixBdAddress peerIdAddress, Byte[] peerIRK, Byte[] localIRK)
        {
            // Either IRK array may be absent on devices newer than Bluetooth 4.1; check for null
            // before use.
            PeerIdAddress = peerIdAddress;
            PeerIRK = peerIRK;
            LocalIRK = localIRK;
        }
    }
}
