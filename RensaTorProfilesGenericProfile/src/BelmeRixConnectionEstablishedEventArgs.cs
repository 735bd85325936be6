/*
 * Hands event handlers the connected peer device object; the constructor stores the reference as
 * passed, without a null check.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixConnectionEstablishedEventArgs : System.EventArgs
    {
        public IBelmeRixConnectedPeerDevice ConnectedDevice { get; private set; }

        public BelmeRixConnectionEstablishedEventArgs(IBelmeRixConnectedPeerDevice connectedDevice)
        {
            ConnectedDevice = connectedDevice;
        }
    }
}
