/*
 * Exposes a reduced set of configuration settings for the 4.1 RDK profile. It registers device,
 * connection, scan, security and other pages, but no Keys page. It also leaves out identity
 * address, the OOB security settings and both channel power-level settings. It overrides three
 * page setters so that each one sends only the commands its remaining settings feed. Inside each
 * overridden setter the steps share one try block, so a step that throws skips the rest of that
 * page, and the exception is discarded.
 */
using System;
using System.Collections.Generic;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.GenericProfile
{
    class BelmeRixConfigurationValueProvider4Dot1Rdk : BelmeRixConfigurationValueProvider
    {
        public BelmeRixConfigurationValueProvider4Dot1Rdk(CyneRen profile)
            : base(profile)
        {
        }

        /// <summary>
        /// Registers four fewer settings pages than 4.2 and one fewer than 4.1, because Keys is
        /// skipped, as the existing note says.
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

            // OTHER
            // RDK does not support Keys and Adv/Conn channel power level.
            RegisterOtherParametersPage();
        }

        private void RegisterDeviceSettingsPage()
        {
            // Register property providers
            RegisterDeviceIoCapabilitiesSetting();
            RegisterDevicePublicAddrSetting();
            RegisterDeviceRandomAddrSetting();
            // This page has four providers, compared with five in 4.1. The identity address
            // provider is left out.
            RegisterDeviceRandomAddrTypeSetting();

            // RDK does not support identity address.

            // register setter
            RegisterDevicePageSetter();
        }

        /// <summary>
        /// Overrides the base device setter so that it sends only IO capabilities, the public
        /// address and the random address, in that order. No identity address is sent.
        /// </summary>
        protected override void RegisterDevicePageSetter()
        {
            RegisterValueSetter("Device Configuration", delegate(Transaction tr)
            {
                try
                {
                    // BLE_CMD_0x20_SET_DEVICE_SECURITY
                    SetDeviceIoCapabilities(tr);

                    // BLE_CMD_0x21_SET_PUBLIC_BD_ADDR
                    SetLocalPublicBdAddr(tr);

                    // BLE_CMD_0x22_SET_RANDOM_BD_ADDR
                    SetLocalRandomBdAddr(tr);
                }
                catch (KeyNotFoundException x)
                {
                    // Ignore key not found.
                    // May be thrown due to inapplicable configuration setting.
                    x.GetType();
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Here the connection setter is registered after all ten connection providers.
        /// </summary>
        private void RegisterConnectionParametersPage()
        {
            RegisterConnectionInitiatorFilterPolicySetting();
            RegisterConnectionIntervalMaxSetting();
            RegisterConnectionIntervalMinSetting();
            RegisterConnectionMaxCeLengthSetting();
            RegisterConnectionMinCeLengthSetting();
            RegisterConnectionOwnBdAddrSetting();
            RegisterConnectionScanIntervalSetting();
            RegisterConnectionScanWindowSetting();
            RegisterConnectionSlaveLatencySetting();
            RegisterConnectionSupervisionTimeoutSetting();
            RegisterConnectionPageSetter();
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
        /// <summary>
        /// The security page here has only key size, level, mode and bonding. It registers none of
        /// the OOB flag, OOB key or OOB data providers.
        /// </summary>
        private void RegisterSecurityParametersPage()
        {
            RegisterSecurityEncryptionKeySizeSetting();
            RegisterSecurityLevelSetting();
            RegisterSecurityModeSetting();
            RegisterBondingSetting();
            RegisterSecurityParametersPageSetter();
        }

        /// <summary>
        /// Overrides the security setter to make the single SetSecurityParameters call. Any
        /// exception it raises is discarded.
        /// </summary>
        protected override void RegisterSecurityParametersPageSetter()
        {
            RegisterValueSetter("Security", delegate(Transaction tr)
            {
                try
                {
                    // BLE_CMD_0x20_SET_DEVICE_SECURITY
                    SetSecurityParameters(tr);
                }
                catch (KeyNotFoundException ex)
                {
                    // Ignore key not found.
                    // May be thrown due to inapplicable configuration setting.
                    ex.GetType();
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// The others page has six providers and registers neither the advertising nor the
        /// connection channel power-level provider.
        /// </summary>
        private void RegisterOtherParametersPage()
        {
            RegisterAutoConnectionParamUpdtRspSetting();
            RegisterEnableAutoConnectionParamUpdtRspSetting();
            RegisterEnableAutoReadDeviceNameSetting();
            RegisterEnableGattMtuExchangeSetting();
            RegisterGattMtuSizeSetting();
            RegisterNegotiatedGattMtuSizeSetting();
            RegisterOtherSettingsPageSetter();
        }

        /// <summary>
        /// Sends the GATT MTU, the automatic connection-parameter-update response and automatic
        /// device-name reading, in that order. No channel power-level command is sent, which
        /// matches the providers registered above.
        /// </summary>
        protected override void RegisterOtherSettingsPageSetter()
        {
            RegisterValueSetter("Others", delegate(Transaction tr)
            {
                try
                {
                    // BLE_CMD_0x30_SET_GATT_MTU_EX
                    SetGattMtu(tr);

                    // BLE_CMD_0x32_SET_AUTO_CONNECTION_PARAMETER_UPDATE_RESPONSE
                    SetAutoL2CapConnectionParameterUpdate(tr);

                    // BLE_CMD_0x36_SET_ENABLE_AUTO_READ_DEVICE_NAME
                    SetAutoReadDeviceName(tr);
                }
                catch (KeyNotFoundException ex)
                {
                    // Ignore key not found.
                    // May be thrown due to inapplicable configuration setting.
                    ex.GetType();
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
