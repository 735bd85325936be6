/*
 * Parameter holders for BLE pairing: a passkey answer carrying the peer, key and response status;
 * a request to start pairing with a peer; and a completion report carrying a BelmeRixAutoErr. Each
 * derives from MarshalByRefObject and assigns its private-set properties once, in its constructor.
 */
using System;

namespace RensaTor.Automation
{
    #region Pairing Parameter Classes
    
    [Serializable]
    public class BelmeRixAutoPairingKeyInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedBleDevice PeerBleDevice { get; private set; }

        /// <summary>
        /// Stored as given, with no range check, so any value from 0 to 4294967295 is accepted.
        /// </summary>
        public UInt32 PairingKey { get; private set; }

        public BelmeRixAutoPasskeyRequestResponseStatus ResponseStatus { get; private set; }

        public BelmeRixAutoPairingKeyInfo(IBelmeRixAutoConnectedBleDevice peerBleDevice, UInt32 pairingKey, BelmeRixAutoPasskeyRequestResponseStatus responseStatus)
        {
            this.PeerBleDevice = peerBleDevice;
            this.PairingKey = pairingKey;
            this.ResponseStatus = responseStatus;
        }
    }

    [Serializable]
    public class BelmeRixAutoStartPairingInfo : MarshalByRefObject
    {
        public IBelmeRixAutoConnectedBleDevice PeerBleDevice { get; private set; }

        public BelmeRixAutoStartPairingInfo(IBelmeRixAutoConnectedBleDevice peerBleDevice)
        {
            this.PeerBleDevice = peerBleDevice;
        }
    }

    [Serializable]
    public class BelmeRixAutoPairingCompleteStatusInfo : MarshalByRefObject
    {
        /// <summary>
        /// The completion outcome uses the shared BelmeRixAutoErr type rather than a
        /// pairing-specific enum.
        /// </summary>
        public IBelmeRixAutoConnectedBleDevice PeerBleDevice { get; private set; }

        public BelmeRixAutoErr Status { get; private set; }

        public BelmeRixAutoPairingCompleteStatusInfo(IBelmeRixAutoConnectedBleDevice peerBleDevice, BelmeRixAutoErr status)
        {
            this.PeerBleDevice = peerBleDevice;
            this.Status = status;
        }
    }

    #endregion
}
