using System;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Input for adding a device to the resolving list; the IRK arrays are stored by reference
    /// without length checks.
    /// </summary>
    public class CyAddToResolvingListInfo
    {
        /// <summary>
        /// Gets the peer device identity address.
        /// </summary>
        public BelmeRixBdAddress PeerIdAddress { get; private set; }

        /// <summary>
        /// Gets the peer device's private IRK.
        /// </summary>
        public Byte[] PeerIRK { get; private set; }

        /// <summary>
        /// Gets the local device's private IRK.
        /// </summary>
        public Byte[] LocalIRK { get; private set; }

        /// <summary>
        /// Instantiates an instance of the <code>CyAddToResolvingListInfo</code> class.
        /// </summary>
        /// <param name="peerIdAddress">Peer Id address.</param>
        /// <param name="peerIRK">Peer's IRK.</param>
        /// <param name="localIRK">Local device's IRK.</param>
        public CyAddToResolvingListInfo(BelmeRixBdAddress peerIdAddress, Byte[] peerIRK, Byte[] localIRK)
        {
            // Argument order puts the peer IRK before the local one; swapping them would store
            // them under the wrong properties.
            PeerIdAddress = peerIdAddress;
            PeerIRK = peerIRK;
            LocalIRK = localIRK;
        }
    }
}
