/*
 * Reuses the base updater, but reports security key reading as unsupported, so keys for bonded
 * devices are never requested.
 */
namespace RensaTor.Profiles.GenericProfile
{
    class BelmeRixDeviceListUpdater4Dot1Rdk : BelmeRixDeviceListUpdater
    {
        public BelmeRixDeviceListUpdater4Dot1Rdk(Model.BelmeRixMasterDeviceList deviceList)
            : base(deviceList)
        {

        }

        protected override bool IsGetPeerDeviceSecurityKeySupported
        {
            get { return false; }
        }
    }
}
