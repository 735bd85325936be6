/*
 * Models device list entries, each carrying a peer address, peer security keys with a validity
 * flag, a local IRK byte array, a device handle and the list type it is in. One manager edits both
 * the whitelist and the resolving list. Entries are added from a peer device, a raw address or an
 * info struct, and are removed by item or all at once.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoMasterDeviceListItem
    {
        IBelmeRixAutoBDAddr PeerDeviceBdAddr { get; }
        IBelmeRixAutoSecurityKeyInfo PeerSecurityKeyInfo { get; }
        bool IsPeerSecurityKeysValid { get; }
        byte[] LocalIRK { get; }
        byte DeviceHandle { get; }
        /// <summary>
        /// DeviceList is the only settable member of an entry; every other member is read-only.
        /// </summary>
        BelmeRixAutoDeviceListType DeviceList { get; set; }
    }

    public interface IBelmeRixAutoMasterDeviceList
    {
        IEnumerable<IBelmeRixAutoMasterDeviceListItem> Devices { get; }
        uint DevicesCount { get; }
        BelmeRixAutoErr AddDeviceToWhitelist(IBelmeRixAutoPeerBleDevice device);
        /// <summary>
        /// This overload takes the address as a raw UInt64 with its type, for when no
        /// IBelmeRixAutoPeerBleDevice object is at hand.
        /// </summary>
        BelmeRixAutoErr AddDeviceToWhitelist(BelmeRixAutoBdAddrType bdAddrType, UInt64 bdAddr);
        BelmeRixAutoErr RemoveDeviceFromWhitelist(IBelmeRixAutoMasterDeviceListItem device);
        BelmeRixAutoErr ClearWhitelist();

        BelmeRixAutoErr AddDeviceToResolvingList(BelmeRixAutoAddToResolvingListInfo info);
        BelmeRixAutoErr RemoveDeviceFromResolvingList(IBelmeRixAutoMasterDeviceListItem device);
        BelmeRixAutoErr ClearResolvingList();
    }
}
