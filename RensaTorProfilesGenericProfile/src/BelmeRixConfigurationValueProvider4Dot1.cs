/*
 * Decides which configuration settings and page setters a 4.1 profile exposes, grouped into six
 * pages: device configuration, connection, scan, security, keys and others. Each
 * Register...Setting call adds a named value provider to a page. Each page also makes a
 * Register...Setter call, which registers the step that applies that page. Compared with the 4.2
 * provider in this document, it registers no privacy, secure connection or DLE pages, and its
 * security page has no MITM, keypress or secure-connection-only settings.
 */
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.GenericProfile
{
    class BelmeRixConfigurationValueProvider4Dot1 : BelmeRixConfigurationValueProvider
    {
        public BelmeRixConfigurationValueProvider4Dot1(CyneRen profile)
            : base(profile)
        {

        }

        /// <summary>
        /// Overrides the base registration hook with the full 4.1 page list. Pages are registered
        /// in the order listed here, and the Keys page sits between Security and Others.
        /// </summary>
        protected override void RegisterProviderAndSetters()
        {
            // Device Configuration
            RegisterDeviceSettingsPage();

            // Connection Parameters
            RegisterConnectionParametersPage();

            // Scan Parameters
            RegisterScanParametersPage();

            // Security
            RegisterSecurityParametersPage();

            // Keys
            RegisterKeysPage();

            // OTHERS
            RegisterOtherParametersPage();
        }

        private void RegisterDeviceSettingsPage()
        {
            // Register property providers
            RegisterDeviceIoCapabilitiesSetting();
            RegisterDevicePublicAddrSetting();
            RegisterDeviceRandomAddrSetting();
            RegisterDeviceRandomAddrTypeSetting();
            // Identity address is registered for 4.1 and 4.2, but the RDK variant leaves it out of
            // its device page.
            RegisterIdentityAddressSetting();

            // register setter
            RegisterDevicePageSetter();
        }

        private void RegisterConnectionParametersPage()
        {
            RegisterConnectionInitiatorFilterPolicySetting();
            RegisterConnectionIntervalMaxSetting();
            RegisterConnectionIntervalMinSetting();
            RegisterConnectionMaxCeLengthSetting();
            RegisterConnectionMinCeLengthSetting();
            RegisterConnectionOwnBdAddrSetting();
            RegisterConnectionPageSetter();
            RegisterConnectionScanIntervalSetting();
            RegisterConnectionScanWindowSetting();
            RegisterConnectionSlaveLatencySetting();
            RegisterConnectionSupervisionTimeoutSetting();
        }

        private void RegisterScanParametersPage()
        {
            RegisterScanDuplicateFilterPolicySetting();
            RegisterScanInitiatorFilterPolicySetting();
            RegisterScanIntervalSetting();
            RegisterScanOwnAddrTypeSetting();
            RegisterScanProcedureSetting();
            RegisterScanTimeoutSetting();
            RegisterScanTypeSetting();
            RegisterScanWindowSetting();
            RegisterScanParametersPageSetter();
        }

        private void RegisterSecurityParametersPage()
        {
            RegisterSecurityEncryptionKeySizeSetting();
            RegisterSecurityLevelSetting();
            RegisterSecurityModeSetting();
            RegisterBondingSetting();
            RegisterOOBFlagSetting();
            RegisterOOBKeySetting();
            RegisterOOBDataSetting();
            RegisterSecurityParametersPageSetter();
        }

        /// <summary>
        /// The Keys page has LTK, IRK and CSRK providers plus its setter. The RDK variant registers
        /// no Keys page at all.
        /// </summary>
        private void RegisterKeysPage()
        {
            RegisterLtkSettingProvider();
            RegisterIrkSettingProvider();
            RegisterCsrkSettingProvider();
            RegisterKeysPageSetter();
        }

        /// <summary>
        /// Unlike the RDK variant, this page also registers the advertising and connection channel
        /// power-level settings.
        /// </summary>
        private void RegisterOtherParametersPage()
        {
            RegisterAdvChannelPowerLevelSetting();
            RegisterConnectionChannelPowerLevelSetting();
            RegisterAutoConnectionParamUpdtRspSetting();
            RegisterEnableAutoConnectionParamUpdtRspSetting();
            RegisterEnableAutoReadDeviceNameSetting();
            RegisterEnableGattMtuExchangeSetting();
            RegisterGattMtuSizeSetting();
            RegisterNegotiatedGattMtuSizeSetting();
            RegisterOtherSettingsPageSetter();
        }
    }
}
