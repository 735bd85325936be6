/*
 * Passes one Rssi reading to handlers as a byte, stored unchanged.
 */
namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixRssiValueReceivedEventArgs : System.EventArgs
    {
        public byte Rssi { get; private set; }

        public BelmeRixRssiValueReceivedEventArgs(byte rssi)
        {
            Rssi = rssi;
        }
    }
}
