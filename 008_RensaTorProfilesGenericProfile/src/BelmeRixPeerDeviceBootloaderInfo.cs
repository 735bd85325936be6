namespace RensaTor.Profiles.GenericProfile
{
    internal partial class BelmeRixPeerDeviceBootloader
    {
        /// <summary>
        /// Carries the peer device address that Program passes into the OTA bootloader info.
        /// </summary>
        public class BelmeRixPeerDeviceBootloaderInfo
        {
            public Common.Base.Datatypes.BelmeRixBdAddr PeerDeviceBdAddr
            {
                get;
                private set;
            }

            public BelmeRixPeerDeviceBootloaderInfo(Common.Base.Datatypes.BelmeRixBdAddr peerDeviceBdAddr) 
            {
                PeerDeviceBdAddr = peerDeviceBdAddr;
            }
        }
    }
}
