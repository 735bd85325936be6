using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// A device seen while scanning. ScanResponseData is separate from AdvertisementData.
    /// </summary>
    public interface IBelmeRixDiscoveredDevice
    {
        /// <summary>
        ///     Address of this device
        /// </summary>
        BelmeRixBdAddr DeviceBdAddr { get; }

        /// <summary>
        ///     Event type of advertisement of this device
        /// </summary>
        BelmeRixAdvEventType AdvertisementEventType { get; }

        /// <summary>
        ///     Advertisement data of this device
        /// </summary>
        IBelmeRixAdvertisementData AdvertisementData { get; }

        /// <summary>
        ///     Scan response data of this device
        /// </summary>
        IBelmeRixAdvertisementData ScanResponseData { get; }

        /// <summary>
        ///     Indicates whether the address is directed RPA or not
        /// </summary>
        bool IsDirectedRpaAdv { get; }

        /// <summary>
        ///     Received signal strength indication in dBm
        /// </summary>
        byte Rssi { get; }

        /// <summary>
        ///     Automation API to the connection object.
        /// </summary>
        IBelmeRixAutoPeerBleDevice CreateAutomationProxy();
    }
}
