using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Holds one received advertisement with its addresses, RSSI and parsed data.
    /// </summary>
    public class CyScanRecord
    {
        #region properties
        public BelmeRixAdvEventType AdvertisementType { get; private set; }

        public bool IsDirectedRpaAdvertisement { get; private set; }

        public BelmeRixBdAddress LocalDeviceAddress { get; private set; }

        public BelmeRixBdAddress PeerDeviceAddress { get; private set; }

        public sbyte RSSI { get; private set; }

        public CyAdvertisementData AdvertisementData { get; private set; }
        #endregion properties

        #region constructors
        /// <summary>
        /// Create basic scan results record
        /// </summary>
        internal CyScanRecord(BelmeRixBdAddress peerDeviceAddress,
                     sbyte rssi,
                     BelmeRixAdvEventType advType, 
                     byte[] advData) :
            this(advType, false, new BelmeRixBdAddress(0, BelmeRixBdAddressType.PUBLIC_ADDRESS), peerDeviceAddress, rssi, advData)
        { }

        /// <summary>
        /// Create a CyScanRecord that represents a scan result using the directed RPA Advertisement event type.
        /// </summary>
        /// <param name="localDeviceAddress">The local device's random private address</param>
        /// <param name="peerDeviceAddress">The peer device's random private address</param>
        /// <param name="rssi">The RSSI of the last packet received.</param>
        internal CyScanRecord(BelmeRixBdAddress localDeviceAddress,
                     BelmeRixBdAddress peerDeviceAddress,
                     sbyte rssi) :
            this(BelmeRixAdvEventType.DIRECTED_RPA_ADV, true, localDeviceAddress, peerDeviceAddress, rssi, new byte[0])
        { }

        /// <summary>
        /// Constructor w/ all members
        /// </summary>
        private CyScanRecord(BelmeRixAdvEventType advType,
                             bool isDirectRpa,
                             BelmeRixBdAddress localDeviceAddress,
                             BelmeRixBdAddress peerDeviceAddress,
                             sbyte rssi,
                             byte[] advData)
        {
            // AdvertisementType here and in AdvertisementData always come from the same advType.
            AdvertisementType = advType;
            IsDirectedRpaAdvertisement = isDirectRpa;
            LocalDeviceAddress = localDeviceAddress;
            PeerDeviceAddress = peerDeviceAddress;
            RSSI = rssi;

            // Parse the advertisement data
            AdvertisementData = new CyAdvertisementData(advType, advData);
        }
        #endregion constructors
    }
}
