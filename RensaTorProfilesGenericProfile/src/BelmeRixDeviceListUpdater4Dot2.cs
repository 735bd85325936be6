/*
 * Extends the base refresh. After the bond list, whitelist and security key steps, it also
 * refreshes the resolving list.
 */
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    class BelmeRixDeviceListUpdater4Dot2 : BelmeRixDeviceListUpdater
    {
        public BelmeRixDeviceListUpdater4Dot2(BelmeRixMasterDeviceList deviceList)
            : base(deviceList)
        {

        }

        protected override void RunHelper()
        {
            base.RunHelper();

            m_deviceList.RefreshResolvingList(true);
        }
    }
}
