/*
 * Exposes configuration settings for a 4.2 profile. On top of the pages the 4.1 provider
 * registers, it adds privacy, secure connection and DLE pages and three more security settings.
 * Each value provider is an anonymous delegate that reads MasterGapSettings when it runs, not when
 * it is registered. Each page setter takes a Transaction, reads values with tr.GetValue using the
 * same strings the providers registered, such as "RPA Interval", and sends commands to the
 * profile. Because each page's steps share a single try block, a failure in one step skips the
 * later steps on that page.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Automation;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    class BelmeRixConfigurationValueProvider4Dot2 : BelmeRixConfigurationValueProvider
    {
        /// <summary>
        /// Null when the profile is not a CyneRen4Dot2, in which case the DLE and
        /// privacy setters throw and their exceptions are swallowed.
        /// </summary>
        private CyneRen4Dot2 GenericProfile4Dot2
        {
            get
            {
                return m_profile as CyneRen4Dot2;
            }
        }

        /// <summary>
        /// Each DLE provider reads MasterGapSettings.DleSettings every time the delegate runs, so
        /// the value reflects the current settings rather than the value at registration.
        /// </summary>
        protected virtual void RegisterSuggestedTxOctetSetting()
        {
            RegisterValueProvider("DLE", "Suggested Max Tx Octet", 
                delegate()
                {
                    return MasterGapSettings.DleSettings.SuggestedMaxTxOctet;
                });
        }

        protected virtual void RegisterSuggestedTxTimeSetting()
        {
            RegisterValueProvider("DLE", "Suggested Max Tx Time",
                delegate()
                {
                    return MasterGapSettings.DleSettings.SuggestedMaxTxTime;
                });
        }

        /// <summary>
        /// The three Supported Max providers are registered on the DLE page, but
        /// SetDefaultDleSettings reads only the two Suggested keys, so no setter in this file reads
        /// them.
        /// </summary>
        protected virtual void RegisterMaxSupportedTxOctetSetting()
        {
            RegisterValueProvider("DLE", "Supported Max Tx Octet",
                delegate()
                {
                    return MasterGapSettings.DleSettings.SupportedMaxTxOctet;
                });
        }

        protected virtual void RegisterMaxSupportedTxTimeSetting()
        {
            RegisterValueProvider("DLE", "Supported Max Tx Time",
                delegate()
                {
                    return MasterGapSettings.DleSettings.SupportedMaxTxTime;
                });
        }

        protected virtual void RegisterMaxSupportedRxOctetSetting()
        {
            RegisterValueProvider("DLE", "Supported Max Rx Octet",
                delegate()
                {
                    return MasterGapSettings.DleSettings.SupportedMaxRxOctet;
                });
        }

        protected virtual void RegisterMaxSupportedRxTimeSetting()
        {
            RegisterValueProvider("DLE", "Supported Max Rx Time",
                delegate()
                {
                    return MasterGapSettings.DleSettings.SupportedMaxRxTime;
                });
        }

        protected virtual void RegisterDlePageSetter()
        {
            RegisterValueSetter("DLE", delegate(Transaction tr)
            {
                // The DLE command runs inside this try, and both catch blocks discard the
                // exception, so the caller gets no sign that the command failed.
                try
                {
                    // BLE_CMD_0x39_SET_DEFAULT_DATA_LENGTH
                    SetDefaultDleSettings(tr);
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

        protected virtual void RegisterEnableAddrResolutionSetting()
        {
            RegisterValueProvider("Privacy 1.2", "Address Resolution",
                delegate()
                {
                    return MasterGapSettings.PrivacySettings.AddressResolutionControl;
                });
        }

        protected virtual void RegisterRpaTimeoutIntervalSetting()
        {
            RegisterValueProvider("Privacy 1.2", "RPA Interval",
                delegate()
                {
                    return MasterGapSettings.PrivacySettings.RpaInterval;
                });
        }

        protected virtual void RegisterPrivacyPageSetter()
        {
            RegisterValueSetter("Privacy 1.2", delegate(Transaction tr)
            {
                // Address resolution control is sent before the RPA timeout. Both share this try,
                // so if the first call throws, the RPA timeout is never sent.
                try
                {
                    // BLE_CMD_0x4F_SET_ADDR_RESOLUTION_CONTROL
                    SetAddressResolutionControl(tr);

                    // BLE_CMD_0x50_SET_RESOLVABLE_ADDRESS_TIMEOUT
                    SetRpaTimeoutInterval(tr);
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
        /// The byte array is wrapped in BelmeRixClonableList before being returned as the setting
        /// value.
        /// </summary>
        protected virtual void RegisterRandNumberSetting()
        {
            // The random number is read from SecureConnectionSettings each time the provider runs.
            RegisterValueProvider("Secure Connection", "Secure Connection OOB Rand",
                delegate()
                {
                    byte[] randomNumber = MasterGapSettings.SecureConnectionSettings.RandomNumber;
                    return new BelmeRixClonableList<byte>(randomNumber);
                });
        }

        protected virtual void RegisterUseMITMSetting()
        {
            RegisterValueProvider("Security", "Use MITM",
                delegate()
                {
                    // The provider masks PairingProperties with the MITM flag and compares the
                    // result as a byte. It returns true only when every bit of that flag is set.
                    // For example, when both flags are set, both this provider and the keypress
                    // provider return true. When only keypress is set, this one returns false.
                    return ((byte)(MasterGapSettings.PairingProperties & BelmeRixAutoPairingProperties.MitmProtectionRequired) == (byte)BelmeRixAutoPairingProperties.MitmProtectionRequired);
                });
        }

        protected virtual void RegisterUseKeyPressNotificationSetting()
        {
            RegisterValueProvider("Security", "Use Keypress Notification",
                delegate()
                {
                    // This uses the same mask-and-compare as Use MITM, applied to the keypress
                    // flag. The overridden SetSecurityParameters rebuilds PairingProperties from
                    // these two booleans.
                    return ((byte)(MasterGapSettings.PairingProperties & BelmeRixAutoPairingProperties.KeyPressNotification) == (byte)BelmeRixAutoPairingProperties.KeyPressNotification);
                });
        }

        protected virtual void RegisterSecureConnectionOnlyModeSetting()
        {
            // SetSecurityParameters reads this value under the same key name and sends it as byte
            // 1 for true or 0 for false.
            RegisterValueProvider("Security", "Secure Connection Only Mode", 
                delegate()
                {
                    return MasterGapSettings.SecureConnectionOnlyMode;
                });
        }

        protected virtual void RegisterSecureConnectionSetter()
        {
            RegisterValueSetter("Secure Connection", delegate(Transaction tr)
            {
            });
        }

        public BelmeRixConfigurationValueProvider4Dot2(CyneRen profile)
            :base(profile)
        {

        }

        /// <summary>
        /// This has the same page order as 4.1, with Privacy 1.2, Secure Connection and DLE
        /// inserted after Keys and before Others.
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

            // Privacy 1.2
            RegisterPrivacySettingsPage();

            // Secure connection
            RegisterSecureConnectionPage();

            // DLE
            RegisterDleSettingsPage();

            // OTHER
            RegisterOtherParametersPage();
        }

        /// <summary>
        /// Reads seven values from the transaction. Each one is unboxed with an explicit cast, so
        /// the stored object must be exactly that type: a boxed int where byte is expected throws
        /// InvalidCastException. A missing key makes tr.GetValue throw before any command is built.
        /// </summary>
        protected override void SetSecurityParameters(Transaction tr)
        {
            // Mode and level are not sent on their own. MelreLinUtils.GetSecurityValue combines
            // them into the single first byte of the command.
            BelmeRixAutoSecurityMode securityMode = (BelmeRixAutoSecurityMode)tr.GetValue("Security Mode");
            BelmeRixAutoSecurityLevel securityLevel = (BelmeRixAutoSecurityLevel)tr.GetValue("Security Level");
            BelmeRixAutoBondingModes bonding = (BelmeRixAutoBondingModes)tr.GetValue("Bonding");
            byte keySize = (byte)tr.GetValue("Encryption Key Size");
            bool isSecureConnectionOnlyMode = (bool)tr.GetValue("Secure Connection Only Mode");
            bool useMitm = (bool)tr.GetValue("Use MITM");
            bool useKeypress = (bool)tr.GetValue("Use Keypress Notification");

            // Determine appropriate pairing property value.
            // byte 2 bit 0: MITM protection (1)
            // byte 2 bit 1: Keypress notification (2)
            BelmeRixAutoPairingProperties pairingProperties = 0;
            // The mask starts at zero and gains one flag per true boolean. Use MITM true with
            // keypress false gives only MitmProtectionRequired. Both true sets both flags, which
            // the providers at 274 and 283 then read back as true.
            if (useMitm)
            {
                pairingProperties |= BelmeRixAutoPairingProperties.MitmProtectionRequired;
            }

            if (useKeypress)
            {
                pairingProperties |= BelmeRixAutoPairingProperties.KeyPressNotification;
            }

            // The command takes six bytes in this order: combined security value, bonding, key
            // size, a constant 0, pairing properties, and secure-connection-only as 1 or 0.
            m_profile.SetDeviceSecurity(
                    new BelmeRixCmdSetLocalDeviceSecurity(
                        new BelmeRixByte(MelreLinUtils.GetSecurityValue(securityMode, securityLevel)),
                        new BelmeRixByte((byte)bonding),
                        new BelmeRixByte(keySize),
                        new BelmeRixByte(0),
                        new BelmeRixByte((byte)pairingProperties),
                        new BelmeRixByte(isSecureConnectionOnlyMode ? (byte)01 : (byte)00)
                        ),
                    false)
            ;
        }

        private void RegisterDeviceSettingsPage()
        {
            // Register property providers
            RegisterDeviceIoCapabilitiesSetting();
            RegisterDevicePublicAddrSetting();
            RegisterDeviceRandomAddrSetting();
            RegisterDeviceRandomAddrTypeSetting();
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
            // These three registrations supply the "Secure Connection Only Mode", "Use MITM" and
            // "Use Keypress Notification" keys that the overridden SetSecurityParameters reads.
            RegisterSecureConnectionOnlyModeSetting();
            RegisterUseMITMSetting();
            RegisterUseKeyPressNotificationSetting();
            RegisterSecurityParametersPageSetter();
        }

        private void RegisterKeysPage()
        {
            RegisterLtkSettingProvider();
            RegisterIrkSettingProvider();
            RegisterCsrkSettingProvider();
            RegisterKeysPageSetter();
        }

        /// <summary>
        /// The DLE page registers six providers, but only the two Suggested values reach the
        /// command its setter sends.
        /// </summary>
        private void RegisterDleSettingsPage()
        {
            RegisterSuggestedTxOctetSetting();
            RegisterSuggestedTxTimeSetting();
            RegisterMaxSupportedTxOctetSetting();
            RegisterMaxSupportedTxTimeSetting();
            RegisterMaxSupportedRxOctetSetting();
            RegisterMaxSupportedRxTimeSetting();
            RegisterDlePageSetter();
        }

        /// <summary>
        /// The Privacy 1.2 page pairs its two providers with the setter that sends address
        /// resolution control and then the RPA timeout.
        /// </summary>
        private void RegisterPrivacySettingsPage()
        {
            RegisterEnableAddrResolutionSetting();
            RegisterRpaTimeoutIntervalSetting();
            RegisterPrivacyPageSetter();
        }

        /// <summary>
        /// The Secure Connection page registers only the OOB random number provider and this page's
        /// setter.
        /// </summary>
        private void RegisterSecureConnectionPage()
        {
            RegisterRandNumberSetting();
            RegisterSecureConnectionSetter();
        }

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

        /// <summary>
        /// Both values are unboxed as ushort, wrapped as BelmeRixWord, and sent in one
        /// set-default-data-length command through the 4.2 profile.
        /// </summary>
        private void SetDefaultDleSettings(Transaction tr)
        {
            ushort suggestedMaxTxOctet = (ushort)tr.GetValue("Suggested Max Tx Octet");
            ushort suggestedMaxTxTime = (ushort)tr.GetValue("Suggested Max Tx Time");
            GenericProfile4Dot2.SetDefaultDataLength(
                    new BelmeRixCmdSetDefaultDataLength(
                        new BelmeRixWord(suggestedMaxTxOctet),
                        new BelmeRixWord(suggestedMaxTxTime)
                        ),
                    false
                    );
        }

        private void SetAddressResolutionControl(Transaction tr)
        {
            // The enum value is narrowed to a byte for the command, so only its low eight bits are
            // sent.
            BelmeRixAutoAddrResolutionControl addressResolutionControl = (BelmeRixAutoAddrResolutionControl)tr.GetValue("Address Resolution");
            GenericProfile4Dot2.SetAddressResolutionControl(
                new BelmeRixCmdAddressResolutionControl(
                    new BelmeRixByte((byte)addressResolutionControl)
                ),
                false
            );
        }

        private void SetRpaTimeoutInterval(Transaction tr)
        {
            // The RPA interval is unboxed as ushort and sent as a single BelmeRixWord in the
            // resolvable-address-timeout command.
            ushort rpaTimeoutInterval = (ushort)tr.GetValue("RPA Interval");
            GenericProfile4Dot2.SetRpaTimeoutInterval(
                new BelmeRixCmdSetResolvableAddressTimeout(
                    new BelmeRixWord(rpaTimeoutInterval)
                ),
                false
            );
        }
    }
}
