/*
 * Gives handlers the peer device whose connection ended; the constructor sets the property once
 * and it cannot change afterward.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionTerminatedEventArgs : System.EventArgs
    {
        public IBelmeRixConnectedPeerDevice DisconnectedDevice { get; private set; }

        public BelmeRixConnectionTerminatedEventArgs(IBelmeRixConnectedPeerDevice disconnectedDevice)
        {
            DisconnectedDevice = disconnectedDevice;
        }
    }
}
