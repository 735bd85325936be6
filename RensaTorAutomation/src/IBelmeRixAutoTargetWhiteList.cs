using System.Collections.Generic;

namespace RensaTor.Automation
{
    /// <summary>
    /// Every change to the list reports a BelmeRixAutoErr rather than throwing.
    /// </summary>
    public interface IBelmeRixAutoTargetWhiteList
    {
        IEnumerable<IBelmeRixAutoMasterWhitelistInfo> WhiteListedDevices { get; }
        /// <summary>
        /// Given as a separate uint alongside the enumerable WhiteListedDevices.
        /// </summary>
        uint WhiteListedDevicesCount { get; }
        BelmeRixAutoErr RemoveDeviceFromList(IBelmeRixAutoMasterWhitelistInfo device);
        BelmeRixAutoErr AddDeviceToList(IBelmeRixAutoPeerBleDevice device);
        /// <summary>
        /// An overload that adds a device from a raw address kind and address.
        /// </summary>
        BelmeRixAutoErr AddDeviceToList(BelmeRixAutoBdAddrType bdAddrType, ulong bdAddr);
        BelmeRixAutoErr RemoveAllDevicesFromList();
    }
}
