/*
 * Carries the peer device's Bluetooth address into Program, which passes it to the engine's
 * handler info. The address is fixed when the object is constructed.
 */
namespace RensaTor.Profiles.GenericProfile
{
    internal partial class BelmeRixPeerDeviceBootloader
    {
        public class BelmeRixPeerDeviceBootloaderInfo
        {
            public global::RensaTor.Common.Datatypes.BelmeRixBdAddr PeerDeviceBdAddr
            {
                get;
                private set;
            }

            public BelmeRixPeerDeviceBootloaderInfo(global::RensaTor.Common.Datatypes.BelmeRixBdAddr peerDeviceBdAddr) 
            {
                PeerDeviceBdAddr = peerDeviceBdAddr;
            }
        }
    }
}
