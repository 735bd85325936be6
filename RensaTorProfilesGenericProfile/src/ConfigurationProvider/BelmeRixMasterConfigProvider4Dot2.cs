
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Defines configuration provider for 4.2 master device.
    /// </summary>
    /// See <see cref="CyBleconfigurationProvider"/> for more details on what a configuration provider
    /// is and how to use it.
    /// <remarks>
    /// This configuration provider provides all the configurable parameters and
    /// configuration pages supported by the BLE Component
    /// for 4.2 LE master device. For LE Secure Connections Only BLE master devices
    /// please use the <see cref="BelmeRixMasterConfigProvider4Dot1Rdk"/>.
    /// </remarks>
    class BelmeRixMasterConfigProvider4Dot2 : BelmeRixMasterConfigProvider
    {
        /// <summary>
        /// Constructor that takes profile and configuration value provider.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="valueProvider"></param>
        public BelmeRixMasterConfigProvider4Dot2(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
            : base(profile, valueProvider)
        {
        }

        /// <summary>
        /// The 4.2 provider adds three pages that the 4.1 providers do not have: secure connection,
        /// privacy and data length. It also uses the 4.2 versions of the scan, connection and
        /// security pages.
        /// </summary>
        protected override void RegisterConfigPages()
        {
            AddDeviceSettingsPage();
            AddScanParameterSettingsPage();            
            AddConnectionParameterSettingsPage();
            AddDeviceSecuritySettingsPage();
            AddSecurityKeysPage();
            AddSecureConnectionPage();
            AddPrivacyPage();
            AddDleSettingsPage();
            AddOthersPage();
        }

        private void AddDeviceSettingsPage()
        {
            AddToProvider(new BelmeRixDeviceParametersPage(m_profile));
        }

        private void AddConnectionParameterSettingsPage()
        {
            AddToProvider(new BelmeRixConnectionParameters4Dot2Page());
        }
        
        private void AddScanParameterSettingsPage()
        {
            AddToProvider(new BelmeRixScanParameter4Dot2Page());
        }

        private void AddDeviceSecuritySettingsPage()
        {
            AddToProvider(new BelmeRixSecurityParameters4Dot2Page());
        }

        private void AddSecurityKeysPage()
        {
            AddToProvider(new BelmeRixKeysParameterPage(m_profile));
        }

        private void AddSecureConnectionPage()
        {
            // The "as" cast yields null when m_profile is not a CyneRen4Dot2, so the
            // page then receives null instead of an exception.
            AddToProvider(new BelmeRixSecureConnectionPage(m_profile as CyneRen4Dot2));
        }

        private void AddPrivacyPage()
        {
            AddToProvider(new CyBePrivacyParametersPage());
        }

        private void AddDleSettingsPage()
        {
            // Same "as" cast as the secure connection page: a profile that is not 4.2 arrives here
            // as null.
            AddToProvider(new BelmeRixDleParametersPage(m_profile as CyneRen4Dot2));
        }

        private void AddOthersPage()
        {
            AddToProvider(new BelmeRixOtherParametersPage());
        }
    }
}
