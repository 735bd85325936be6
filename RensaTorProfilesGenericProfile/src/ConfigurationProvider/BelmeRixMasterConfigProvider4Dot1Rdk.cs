
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Defines configuration provider for 4.1 master device targeting radio supporting 4.1 Le Secure Only.
    /// </summary>
    /// See <see cref="CyBleconfigurationProvider"/> for more details on what a configuration provider
    /// is and how to use it.
    /// <remarks>
    /// This configuration provider provides all the configurable parameters and
    /// configuration pages supported by the BLE Component
    /// for 4.1 LE master device supporting 4.1 LE Secure Connections Only targeting
    /// Radio. For 4.1 LE master devices targeting radio supporting normal 4.1
    /// LE features (non secure connections only), please use 
    /// <see cref="BelmeRixMasterConfigProvider4Dot1"/> configuration provider.
    /// </remarks>
    class BelmeRixMasterConfigProvider4Dot1Rdk : BelmeRixMasterConfigProvider
    {
        /// <summary>
        /// Constructor class that take profile and configuration value provider.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="valueProvider"></param>
        public BelmeRixMasterConfigProvider4Dot1Rdk(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
            : base(profile, valueProvider)
        {
        }

        /// <summary>
        /// Pages are registered in this order, which is presumably the order they appear in. Unlike
        /// the 4.1 provider, this one registers no security keys page and uses the device, security
        /// and other pages built for this radio.
        /// </summary>
        protected override void RegisterConfigPages()
        {
            AddDeviceSettingsPage();
            AddScanParameterSettingsPage();
            AddConnectionParameterSettingsPage();
            AddDeviceSecuritySettingsPage();
            AddOthersPage();
        }

        private void AddDeviceSettingsPage()
        {
            // The device page gets the profile passed in, while the pages after it are built
            // without one.
            AddToProvider(new BelmeRixDeviceRdkParametersPage(m_profile));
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
            AddToProvider(new BelmeRixSecurityParameters4Dot1RdkPage());
        }

        private void AddOthersPage()
        {
            // This page leaves out the channel power group that the standard other parameters page
            // adds.
            AddToProvider(new BelmeRixOtherRdkParametersPage());
        }
    }
}
