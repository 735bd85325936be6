
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Defines configuration provider for 4.1 master device.
    /// </summary>
    /// <remarks>
    /// This configuration provider provides all the configurable parameters and
    /// configuration pages supported by the BLE Component
    /// for 4.1 LE master device. For LE Secure Connections Only BLE master devices
    /// please use the <see cref="BelmeRixMasterConfigProvider4Dot1Rdk"/>.
    /// </remarks>
    class BelmeRixMasterConfigProvider4Dot1 : BelmeRixMasterConfigProvider
    {
        /// <summary>
        /// Constructor that takes profile and configuration value provider.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="valueProvider"></param>
        public BelmeRixMasterConfigProvider4Dot1(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
            : base(profile, valueProvider)
        {
        }

        /// <summary>
        /// The security keys page sits between the security settings page and the other parameters
        /// page. Moving a call here changes where that page falls in the list.
        /// </summary>
        protected override void RegisterConfigPages()
        {
            AddDeviceSettingsPage();
            AddScanParameterSettingsPage();
            AddConnectionParameterSettingsPage();
            AddDeviceSecuritySettingsPage();
            AddSecurityKeysPage();
            AddOthersPage();
        }

        private void AddDeviceSettingsPage()
        {
            AddToProvider(new BelmeRixDeviceParametersPage(m_profile));
        }

        private void AddConnectionParameterSettingsPage()
        {
            AddToProvider(new BelmeRixConnectionParameters4Dot1Page());
        }

        private void AddScanParameterSettingsPage()
        {
            AddToProvider(new BelmeRixScanParameter4Dot1Page());
        }

        private void AddDeviceSecuritySettingsPage()
        {
            AddToProvider(new BelmeRixSecurityParameters4Dot1Page());
        }

        private void AddSecurityKeysPage()
        {
            // The keys page takes the profile, unlike the scan and connection pages, which are
            // built without one.
            AddToProvider(new BelmeRixKeysParameterPage(m_profile));
        }

        private void AddOthersPage()
        {
            AddToProvider(new BelmeRixOtherParametersPage());
        }
    }
}
