/*
 * Commands on the whitelist, the resolving list and the bond list, reached through
 * IBelmeRixMgr.DeviceList. Adding takes an address or an info object, while removing takes a
 * list-entry type. The Get methods return only a ZalbeVoErr, not the lists themselves.
 */
namespace RensaTor.DongleCommunicator.API
{
    public interface IBelmeRixDeviceList
    {
        ZalbeVoErr RegisterDeviceListCallback(CyDeviceListCallback cb);
        ZalbeVoErr AddDeviceToWhitelist(BelmeRixBdAddress address);
        ZalbeVoErr RemoveDeviceFromWhitelist(CyWhitelistDevice device);
        ZalbeVoErr ClearWhitelist();
        ZalbeVoErr GetWhitelistDevices();
        ZalbeVoErr GetBondListDevices();
        ZalbeVoErr AddDeviceToResolvingList(CyAddToResolvingListInfo info);
        ZalbeVoErr RemoveDeviceFromResolvingList(CyResolvingListDevice device);
        ZalbeVoErr ClearResolvingList();
        ZalbeVoErr GetResolvingListDevices();
    }
}
