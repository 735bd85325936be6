/*
 * Builds the device-address settings without the identity-address setting; the base constructor
 * already calls this PopulateSettings override, so m_idAddrSetting is never created.
 */
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    internal class BelmeRixDeviceAddrRdkSettingsGroup : BelmeRixDeviceAddrSettingsGroup
    {
        public BelmeRixDeviceAddrRdkSettingsGroup(CyneRen profile) : base(profile) 
        {
            m_idAddrSetting = null;
        }

        protected override void PopulateSettings()
        {
            AddPublicAddrSetting();
            AddRandomAddrAndTypeSettings();
        }
    }
}
