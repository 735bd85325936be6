using System;
using System.Collections.Generic;
using RensaTor.Common;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using RensaTor.Profiles.GenericProfile.Model;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile {

    /// <summary>
    /// This is a base class for configuration specific Backup/restore provider
    /// </summary>
    internal abstract class BelmeRixConfigurationValueProvider {
        #region Constant Members
        /// <summary>
        /// This key format string is used to generate internal key string which will be used
        /// to register/search a getter or a setter
        /// </summary>
        private const string KEY_FORMAT = "{0}_{1}";
        #endregion //Constant Members

        #region Private Fields
        /// <summary>
        /// This dictionary stores getter for each registered configuration parameter
        /// </summary>
        private Dictionary<string, RensaTor.Common.Compatibility.Net20.Func<object>> m_valueProvider;

        /// <summary>
        /// This dictionary stores a setter (which indirectly calls Hardware Abstraction Layer 
        /// in profile) for each registered configuration parameter
        /// </summary>
        private Dictionary<string, Action<BelmeRixConfigurationValueProvider.Transaction>> m_valueSetter;
        #endregion //Private Fields

        #region Protected Fields
        /// <summary>
        /// This field holds a reference to a generic profile
        /// BLE HAL is accessed through this reference
        /// </summary>
        protected CyneRen m_profile;
        #endregion //Protected Fields

        #region Constructor
        /// <summary>
        /// Construction of value provider object
        /// </summary>
        /// <param name="profile">A reference to a generic profile</param>
        protected BelmeRixConfigurationValueProvider(CyneRen profile) {
            // Every getter registered below reads through this reference each time it is invoked,
            // so callers always see the live profile state rather than a snapshot taken at
            // construction.
            m_profile = profile;
            m_valueProvider = new Dictionary<string, RensaTor.Common.Compatibility.Net20.Func<object>>();
            m_valueSetter = new Dictionary<string, Action<BelmeRixConfigurationValueProvider.Transaction>>();
            // This abstract call runs from the base constructor, before any field initialisers or
            // constructor body of the derived class have run. Registration code must therefore
            // rely only on m_profile and the two dictionaries created above.
            RegisterProviderAndSetters();
        }
        #endregion //Constructor

        #region Public Methods
        /// <summary>
        /// This method gets a configuration parameter's value using its registered getter
        /// </summary>
        /// <param name="pageName">Name of the UI Tab to which parameter is assoicated</param>
        /// <param name="settingName">Configuration parameter name</param>
        /// <returns>value of a config param or null if no getter is registered</returns>
        public virtual object GetValueForSetting(string pageName, string settingName) {
            string key = GenerateKeyFromPageAndSettingName(pageName, settingName);
            object value = null;
            // If nothing is registered for the key, null is returned. The change checks below
            // compare against this result, so an unregistered setting always counts as changed.
            if (m_valueProvider.ContainsKey(key)) {
                value = m_valueProvider[key].Invoke();
            }
            return value;
        }
        /// <summary>
        /// This method starts a transaction to set all parameters of a configuration page
        /// </summary>
        /// <param name="pageName">Configuration page name</param>
        /// <returns>A transaction object</returns>
        public virtual BelmeRixConfigurationValueProvider.Transaction BeginSetValueTransaction(string pageName) {
            // Each call returns a new, empty transaction for the page. Values are only applied
            // when Commit is called on it.
            return new BelmeRixConfigurationValueProvider.Transaction(this, pageName);
        }
        #endregion //Public Methods

        #region Protected Methods
        /// <summary>
        /// In this method, all configuration parameter's getter and setter should be registered
        /// </summary>
        protected abstract void RegisterProviderAndSetters();
        #endregion //Protected Methods

        #region Private Methods
        /// <summary>
        /// This method generates a lookup key from page and parameter name
        /// This key is used as lookup value in both provider dictionary as well as in
        /// setter dictionary
        /// </summary>
        /// <param name="pageName">Name of the UI Tab to which parameter is related</param>
        /// <param name="settingName">Configuration parameter name</param>
        /// <returns>a lookup key</returns>
        private static string GenerateKeyFromPageAndSettingName(string pageName,
            string settingName) {
            // The key joins page and setting with an underscore, so "Connection" + "Scan Interval"
            // gives "Connection_Scan Interval" and "Scan" + "Scan Interval" gives "Scan_Scan
            // Interval". That is why both pages can use the same setting name without clashing.
            return string.Format(KEY_FORMAT, pageName, settingName);
        }
        /// <summary>
        /// This method gives a reference to a MasterGapSettings Instance so that profile's
        /// derived class can override it and give a reference to slave gap settings if it 
        /// is hosting in slave mode.
        /// These MasterGap and SlaveGap are just refeferring to same data structure, however, it is kept
        /// as separate abstraction to simplify code logic in profile layer
        /// </summary>
        protected virtual BelmeRixMasterGapSettings MasterGapSettings {
            // Derived classes may return other gap settings here, and every getter and setter
            // above goes through this property on each access.
            get { return m_profile.MasterGapSettings; }
        }
        /// <summary>
        /// This method is used by derived classes to register a getter to fetch configuration
        /// parameter's value set in HAL
        /// </summary>
        /// <param name="pageName">Name of the UI Tab to which parameter is assoicated</param>
        /// <param name="settingName">Configuration parameter name</param>
        /// <param name="cb">A getter fn ptr</param>
        protected void RegisterValueProvider(
            string pageName,
            string settingName,
            RensaTor.Common.Compatibility.Net20.Func<object> cb) {
            string key = GenerateKeyFromPageAndSettingName(pageName, settingName);
            // The first registration for a key wins and later ones are silently ignored. An
            // override that wants to replace a getter must register it before the base method
            // registers the same page and setting.
            if (!m_valueProvider.ContainsKey(key)) {
                m_valueProvider.Add(key, cb);
            }
        }
        /// <summary>
        /// This method is used by derived classes to register a setter to set configuration
        /// parameter's value in HAL
        /// </summary>
        /// <param name="pageName">Name of the UI Tab to which parameter is assoicated</param>
        /// <param name="cb">A setter fn ptr</param>
        protected void RegisterValueSetter(string pageName, 
            Action<BelmeRixConfigurationValueProvider.Transaction> cb) {
            // Setters are keyed by page name alone, not by the page and setting key. Each page
            // therefore has exactly one setter, and as with getters the first registration is
            // kept.
            if (!m_valueSetter.ContainsKey(pageName)) {
                m_valueSetter.Add(pageName, cb);
            }
        }
        /// <summary>
        /// This method just calls a registered setter function to set configuration
        /// parameters in profile HAL
        /// </summary>
        /// <param name="pageName">Name of the UI Tab to which parameter is assoicated</param>
        /// <param name="transaction">A transaction object containing all parameter's value</param>
        private void SetValue(string pageName,
            BelmeRixConfigurationValueProvider.Transaction transaction) {
            // A commit on a page with no registered setter does nothing and reports nothing.
            if (m_valueSetter.ContainsKey(pageName)) {
                m_valueSetter[pageName].Invoke(transaction);
            }
        }
        #region Device Setting Specific Methods
        /// <summary>
        /// This method registers a getter for device IO capability parameter
        /// </summary>
        protected virtual void RegisterDeviceIoCapabilitiesSetting() {
            // The setting name is spelt "Capabilites" here and in both lookups below. All three
            // places must keep the same spelling for the keys to match.
            RegisterValueProvider("Device Configuration", "Device IO Capabilites",
                () => { return MasterGapSettings.DeviceIoCapabilities; });
        }
        /// <summary>
        /// This method registers a getter for Public <see cref="BelmeRixBdAddr"/> parameter
        /// </summary>
        protected virtual void RegisterDevicePublicAddrSetting() {
            RegisterValueProvider("Device Configuration", "Public Address",
                () => {
                    // A missing public address reads as 0, so a transaction carrying 0 compares as
                    // unchanged and no command is sent.
                    ulong publicBdAddr = 0;
                    if (MasterGapSettings.LocalPublicBdAddr != null) {
                        publicBdAddr = MasterGapSettings.LocalPublicBdAddr.BluetoothDeviceAddress;
                    }
                    return publicBdAddr;
                });
        }
        /// <summary>
        /// This method registers a getter for <see cref="BelmeRixAutoLocalBdAddrType"/> parameter
        /// </summary>
        protected virtual void RegisterDeviceRandomAddrTypeSetting() {
            RegisterValueProvider("Device Configuration", "Random Address type",
                () => {
                    // The stored random address object, possibly null, is passed as is, and the
                    // helper decides the address type from it.
                    return MelreLinUtils.GetLocalBdAddrType(MasterGapSettings.LocalRandomBdAddr);
                });
        }
        /// <summary>
        /// This method registers a getter for local random static <see cref="BelmeRixBdAddr"/> parameter
        /// </summary>
        protected virtual void RegisterDeviceRandomAddrSetting() {
            RegisterValueProvider("Device Configuration", "Random Address",
                () => {
                    // A missing random address also reads as 0, and a submitted 0 is then treated
                    // as unchanged.
                    ulong randomBdAddr = 0;
                    if (MasterGapSettings.LocalRandomBdAddr != null) {
                        randomBdAddr = MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress;
                    }
                    return randomBdAddr;
                });
        }
        /// <summary>
        /// This method registers a getter for Identity <see cref="BelmeRixAutoBdAddrType"/> parameter
        /// </summary>
        protected virtual void RegisterIdentityAddressSetting() {
            RegisterValueProvider("Device Configuration", "Identity Address",
                () => {
                    // default value is public address
                    BelmeRixAutoBdAddrType identityAddrType = 
                        BelmeRixAutoBdAddrType.BELMERIX_AUTO_BD_ADDR_PUBLIC;
                    // Only this getter guards against null gap settings and key info. It falls
                    // back to a public identity address when key info is absent, while the other
                    // getters dereference directly.
                    if ((MasterGapSettings != null) && 
                        (MasterGapSettings.SecurityKeyInfo != null)) {
                        identityAddrType = MasterGapSettings.SecurityKeyInfo.IdentityAddress.BluetoothDeviceAddressType;
                    }
                    return identityAddrType;
                });
        }
        /// <summary>
        /// This method registers a setter callback for Device Configuration page
        /// </summary>
        protected virtual void RegisterDevicePageSetter() {
            // The steps run in this order, and the first exception ends the remaining steps for
            // the page. For example, a missing "Public Address" entry means the random and
            // identity addresses are never applied.
            RegisterValueSetter("Device Configuration", (tr) => {
                try {
                    SetDeviceIoCapabilities(tr);
                    SetLocalPublicBdAddr(tr);
                    SetLocalRandomBdAddr(tr);
                    // The identity address is built from the values in this transaction, not read
                    // back from the profile. It therefore follows the public or random address
                    // submitted with the same commit, even though those set calls may not have
                    // completed yet.
                    SetIdentityAddress(tr);
                } catch (KeyNotFoundException) {
                } catch (Exception) {
                }
            });
        }

        #endregion //Device Setting Specific Methods

        #region Connection Setting Specific Methods
        /// <summary>
        /// This method registers a getter for 
        /// Connection interval minimum parameter
        /// </summary>
        protected virtual void RegisterConnectionIntervalMinSetting() {
            RegisterValueProvider("Connection", "Connection Interval Minimum",
                () => { return MasterGapSettings.MinimumConnectionInterval; });
        }
        /// <summary>
        /// This method registers a getter for 
        /// Connection interval maximum parameter
        /// </summary>
        protected virtual void RegisterConnectionIntervalMaxSetting() {
            RegisterValueProvider("Connection", "Connection Interval Maximum",
                () => { return MasterGapSettings.MaximumConnectionInterval; });
        }
        /// <summary>
        /// This method registers a getter for 
        /// Connection Event length Minimum parameter
        /// </summary>
        protected virtual void RegisterConnectionMinCeLengthSetting() {
            RegisterValueProvider("Connection", "Connection Minimum CE Length",
                () => { return MasterGapSettings.MinimumCeLength; });
        }
        /// <summary>
        /// This method registers a getter for 
        /// Connection Event length Maximum parameter
        /// </summary>
        protected virtual void RegisterConnectionMaxCeLengthSetting() {
            RegisterValueProvider("Connection", "Connection Maximum CE Length",
                () => { return MasterGapSettings.MaximumCeLength; });
        }
        /// <summary>
        /// This method registers a getter for 
        /// own bd addess type (used while Initiating a connection) parameter
        /// </summary>
        protected virtual void RegisterConnectionOwnBdAddrSetting() {
            RegisterValueProvider("Connection", "Connection Own BD Address Type",
                () => { return MasterGapSettings.ConnectionInitiatorBdAddrType; });
        }
        /// <summary>
        /// This method registers a getter for 
        /// Connection Supervision Timeout parameter
        /// </summary>
        protected virtual void RegisterConnectionSupervisionTimeoutSetting() {
            RegisterValueProvider("Connection", "Connection Supervision Timeout",
                () => { return MasterGapSettings.ConnectionSupervisionTimeout; });
        }
        /// <summary>
        /// This method registers a getter for Slave latency parameter
        /// </summary>
        protected virtual void RegisterConnectionSlaveLatencySetting() {
            RegisterValueProvider("Connection", "Connection Latency",
                () => { return MasterGapSettings.SlaveLatency; });
        }
        /// <summary>
        /// This method registers a getter for Connection Filter Policy parameter
        /// </summary>
        protected virtual void RegisterConnectionInitiatorFilterPolicySetting() {
            RegisterValueProvider("Connection", "Connection Initiator Filter Policy",
                () => { return MasterGapSettings.ConnectionInitiatorFilterPolicy; });
        }
        /// <summary>
        /// This method registers a getter for connection scan interval used while scannning
        /// parameter
        /// </summary>
        protected virtual void RegisterConnectionScanIntervalSetting() {
            RegisterValueProvider("Connection", "Scan Interval",
                () => { return MasterGapSettings.ConnectionScanInterval; });
        }
        /// <summary>
        /// This method registers a getter for connection scan window used while scannning
        /// parameter
        /// </summary>
        protected virtual void RegisterConnectionScanWindowSetting() {
            RegisterValueProvider("Connection", "Scan Window",
                () => { return MasterGapSettings.ConnectionScanWindow; });
        }
        /// <summary>
        /// This method registers a setter callback for Connection parameters page
        /// </summary>
        protected virtual void RegisterConnectionPageSetter() {
            RegisterValueSetter("Connection", (tr) => {
                try {
                    SetConnectionParameters(tr);
                } catch (KeyNotFoundException) {
                } catch (Exception) {
                }
            });
        }
        #endregion //Connection Setting Specific Methods

        #region Scan Settings Specific Methods
        /// <summary>
        /// This method registers a getter for Scan Type 
        /// parameter
        /// </summary>
        protected virtual void RegisterScanTypeSetting() {
            RegisterValueProvider("Scan", "Scan Type",
                () => { return MasterGapSettings.ScanType; });
        }
        /// <summary>
        /// This method registers a getter for Scan Interval parameter
        /// </summary>
        protected virtual void RegisterScanIntervalSetting() {
            RegisterValueProvider("Scan", "Scan Interval",
                () => { return MasterGapSettings.ScanInterval; });
        }
        /// <summary>
        /// This method registers a getter for Scan Window parameter
        /// </summary>
        protected virtual void RegisterScanWindowSetting() {
            RegisterValueProvider("Scan", "Scan Window",
                () => { return MasterGapSettings.ScanWindow; });
        }
        /// <summary>
        /// This method registers a getter for Scan Procedure parameter
        /// </summary>
        protected virtual void RegisterScanProcedureSetting() {
            RegisterValueProvider("Scan", "Scan Procedure",
                () => { return MasterGapSettings.ScanProcedureType; });
        }
        /// <summary>
        /// This method registers a getter for Scan Own <see cref="BelmeRixAutoBdAddrType"/> parameter
        /// </summary>
        protected virtual void RegisterScanOwnAddrTypeSetting() {
            RegisterValueProvider("Scan", "Scan Own BD Address Type",
                () => { return MasterGapSettings.ScanOwnBdAddrType; });
        }
        /// <summary>
        /// This method registers a getter for Scan Initiator filter policy parameter
        /// </summary>
        protected virtual void RegisterScanInitiatorFilterPolicySetting() {
            RegisterValueProvider("Scan", "Scan Filter Policy",
                () => { return MasterGapSettings.ScanInitiatorFilterPolicy; });
        }
        /// <summary>
        /// This method registers a getter for Scan Timeout parameter
        /// </summary>
        protected virtual void RegisterScanTimeoutSetting() {
            RegisterValueProvider("Scan", "Scan Timeout",
                () => { return MasterGapSettings.ScanTimeout; });
        }
        /// <summary>
        /// This method registers a getter for Scan DuplicateFilter Policy parameter
        /// </summary>
        protected virtual void RegisterScanDuplicateFilterPolicySetting() {
            RegisterValueProvider("Scan", "Duplicate Filter Policy",
                () => { return MasterGapSettings.ScanDuplicateFilteringPolicy; });
        }
        /// <summary>
        /// This method registers a setter callback for Scan parameters page
        /// </summary>
        protected virtual void RegisterScanParametersPageSetter() {
            RegisterValueSetter("Scan", (tr) => {
                try {
                    SetScanParameters(tr);
                } catch (KeyNotFoundException) {
                } catch (Exception) {
                }
            });
        }
        #endregion //Scanning Settings Specific Methods

        #region Security Settings Specific Methods
        /// <summary>
        /// This method registers a getter for Security Mode parameter
        /// </summary>
        protected virtual void RegisterSecurityModeSetting() {
            RegisterValueProvider("Security", "Security Mode",
                () => { return MasterGapSettings.SecurityMode; });
        }
        /// <summary>
        /// This method registers a getter for Security Level parameter
        /// </summary>
        protected virtual void RegisterSecurityLevelSetting() {
            RegisterValueProvider("Security", "Security Level",
                () => { return MasterGapSettings.SecurityLevel; });
        }
        /// <summary>
        /// This method registers a getter for Bonding Mode parameter
        /// </summary>
        protected virtual void RegisterBondingSetting() {
            RegisterValueProvider("Security", "Bonding",
                () => { return MasterGapSettings.Bonding; });
        }
        /// <summary>
        /// This method registers a getter for Encryption key size  parameter
        /// </summary>
        protected virtual void RegisterSecurityEncryptionKeySizeSetting() {
            RegisterValueProvider("Security", "Encryption Key Size",
                () => { return MasterGapSettings.EncryptionKeySize; });
        }
        /// <summary>
        /// This method registers a getter for OOB Falg parameter
        /// </summary>
        protected virtual void RegisterOOBFlagSetting() {
            RegisterValueProvider("Security", "OOB Flag",
                () => { return MasterGapSettings.OOBSettings.OOBFlag; });
        }
        /// <summary>
        /// This method registers a getter for OOB Key parameter
        /// </summary>
        protected virtual void RegisterOOBKeySetting() {
            RegisterValueProvider("Security", "OOB Key",
                () => {
                    byte[] keys= MasterGapSettings.OOBSettings.OOBKey;
                    // The key array is wrapped in a clonable list. SetOOB expects exactly this
                    // type back from the transaction and converts it to an array again.
                    return new BelmeRixClonableList<byte>(keys);
                });
        }
        /// <summary>
        /// This method registers a getter for OOB Data parameter
        /// </summary>
        protected virtual void RegisterOOBDataSetting() {
            RegisterValueProvider("Security", "OOB Data",
                () => {
                    byte[] data = MasterGapSettings.OOBSettings.OOBData;
                    // OOB data uses the same list wrapping as the key, and SetOOB casts it back to
                    // the same type.
                    return new BelmeRixClonableList<byte>(data);
                });
        }
        /// <summary>
        /// This method registers a setter callback for Security parameters page
        /// </summary>
        protected virtual void RegisterSecurityParametersPageSetter() {
            RegisterValueSetter("Security", (tr) => {
                try {
                    SetSecurityParameters(tr);
                    SetOOB(tr);
                } catch (KeyNotFoundException) {
                } catch (Exception) {
                }
            });
        }
#endregion //Security Settings Specific Methods

        #region Keys Settings Specific Methods
        /// <summary>
        /// This method registers a getter for LTK parameter
        /// </summary>
        protected virtual void RegisterLtkSettingProvider() {
            RegisterValueProvider("Keys", "LTK",
                () => {
                    byte[] ltk = MasterGapSettings.SecurityKeyInfo.LTK;
                    // Keys are exposed as clonable byte lists, so the page works on a list object
                    // instead of the array returned by the settings.
                    return new BelmeRixClonableList<byte>(ltk);
                });
        }
        /// <summary>
        /// This method registers a getter for IRK parameter
        /// </summary>
        protected virtual void RegisterIrkSettingProvider() {
            RegisterValueProvider("Keys", "IRK",
                () => {
                    byte[] irk = MasterGapSettings.SecurityKeyInfo.IRK;
                    return new BelmeRixClonableList<byte>(irk);
                });
        }
        /// <summary>
        /// This method registers a getter for CSRK parameter
        /// </summary>
        protected virtual void RegisterCsrkSettingProvider() {
            RegisterValueProvider("Keys", "CSRK",
                () => {
                    byte[] csrk = MasterGapSettings.SecurityKeyInfo.CSRK;
                    return new BelmeRixClonableList<byte>(csrk);
                });
        }
        /// <summary>
        /// This method registers a setter callback for Keys parameters page
        /// </summary>
        protected virtual void RegisterKeysPageSetter() {
            RegisterValueSetter("Keys", (tr) => {
                // The Keys page accepts a commit but applies nothing, so key values shown on that
                // page are read-only.
                return;
            });
        }
#endregion //Keys Settings Specific Methods

        #region Other Settings Specific Methods
        /// <summary>
        /// This method registers a getter for Device GATT MTU Size parameter
        /// </summary>
        protected virtual void RegisterGattMtuSizeSetting() {
            RegisterValueProvider("Others", "GATT MTU Size",
                () => { return MasterGapSettings.GattMtuSize; });
        }
        /// <summary>
        /// This method registers a getter for Exchange Gatt Mtu Size parameter
        /// </summary>
        protected virtual void RegisterEnableGattMtuExchangeSetting() {
            RegisterValueProvider("Others", "Exchange GATT MTU Size",
                () => { return MasterGapSettings.EnableGattMtuExchange; });
        }
        /// <summary>
        /// This method registers a getter for Negotiated GATT MTU Size parameter
        /// </summary>
        protected virtual void RegisterNegotiatedGattMtuSizeSetting() {
            RegisterValueProvider("Others", "Negotiated GATT MTU Size",
                () => {
                    // This getter returns a string, not a number: the resource text when the size
                    // equals UInt16.MaxValue (65535), otherwise the number as text, e.g. "23".
                    string operationResult = CyneRenResource.NegotiatedGattMtuSizeNotApplicable;
                    // 65535 is used as not negotiated yet
                    if (MasterGapSettings.NegotiatedGattMtuSize != UInt16.MaxValue) {
                        operationResult = MasterGapSettings.NegotiatedGattMtuSize.ToString();
                    }
                    return operationResult;
                });
        }
        /// <summary>
        /// This method registers a getter for Auto Connection Param Update Reponse 
        /// parameter
        /// </summary>
        protected virtual void RegisterEnableAutoConnectionParamUpdtRspSetting() {
            RegisterValueProvider("Others", "Enable Connection Parameter Update Response",
                () => { return MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse; });
        }
        /// <summary>
        /// This method registers a getter for Connection Param Update Reponse parameter
        /// </summary>
        protected virtual void RegisterAutoConnectionParamUpdtRspSetting() {
            RegisterValueProvider("Others", "Connection Parameter Update Response",
                () => { return MasterGapSettings.L2CapConnectionParameterUpdateResponse; });
        }
        /// <summary>
        /// This method registers a getter for Auto Read Device Name parameter
        /// </summary>
        protected virtual void RegisterEnableAutoReadDeviceNameSetting() {
            RegisterValueProvider("Others", "Automatically Read Device Name Attribute",
                () => { return MasterGapSettings.AutoReadDeviceNameAttribute; });
        }
        /// <summary>
        /// This method registers a getter for Adv Channel Power Level parameter
        /// </summary>
        protected virtual void RegisterAdvChannelPowerLevelSetting() {
            RegisterValueProvider("Others", "Adv Channel Power",
                () => { return MasterGapSettings.AdvChannelPowerLevel; });
        }
        /// <summary>
        /// This method registers a getter for Connection Channel Power Level parameter
        /// </summary>
        protected virtual void RegisterConnectionChannelPowerLevelSetting() {
            RegisterValueProvider("Others", "Connection Channel Power",
                () => { return MasterGapSettings.ConnectionChannelPowerLevel; });
        }
        /// <summary>
        /// This method registers a setter callback for Other parameters page
        /// </summary>
        protected virtual void RegisterOtherSettingsPageSetter() {
            RegisterValueSetter("Others", (tr) => {
                try {
                    SetGattMtu(tr);
                    SetAutoL2CapConnectionParameterUpdate(tr);
                    SetAutoReadDeviceName(tr);
                    SetChannelPowerLevels(tr);
                } catch (KeyNotFoundException) {
                } catch (Exception) {
                }
            });
        }
        #endregion //Other Settings Specific Methods
        #endregion //Private Methods

        #region Protected Methods
        #region Connection Specific Methods
        /// <summary>
        /// This method sets connection parameters in HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all connection parameters</param>
        protected void SetConnectionParameters(Transaction tr) {
            object value = tr.GetValue("Connection Interval Minimum");
            // Unboxing needs the exact boxed type: a value stored as int rather than ushort throws
            // InvalidCastException here, even when it fits. The same applies to every cast from
            // tr.GetValue in this class.
            ushort connMinSpinterval = (ushort)value;

            value = tr.GetValue("Connection Interval Maximum");
            ushort connMaxSpinterval = (ushort)value;

            value = tr.GetValue("Connection Minimum CE Length");
            ushort connMinSpceLength = (ushort)value;

            value = tr.GetValue("Connection Maximum CE Length");
            ushort connMaxSpceLength = (ushort)value;

            value = tr.GetValue("Connection Own BD Address Type");
            BelmeRixAutoBdAddrType connectionInitiatorBdAddrType = (BelmeRixAutoBdAddrType)value;

            value = tr.GetValue("Connection Supervision Timeout");
            ushort connSuperTimeout = (ushort)value;

            value = tr.GetValue("Connection Latency");
            ushort slaveLatency = (ushort)value;

            value = tr.GetValue("Connection Initiator Filter Policy");
            BelmeRixAutoConnectionInitiatorFilterPolicy connInitFilterPolicy = (BelmeRixAutoConnectionInitiatorFilterPolicy)value;

            // These keys resolve under the Connection page, so they are the connection scan
            // values, distinct from the Scan page's settings with the same names.
            value = tr.GetValue("Scan Interval");
            ushort scanInterval = (ushort)value;

            value = tr.GetValue("Scan Window");
            ushort scanWindow = (ushort)value;

            // in RensaTor Connect functionality, where connect btn is pressed, peerbd is known 
            // hence this value is not important in CONNECT API
            BelmeRixBdAddr peerBdAddr = new BelmeRixBdAddr(BelmeRixAutoBdAddrType.BELMERIX_AUTO_BD_ADDR_PUBLIC, 0);
            BelmeRixCmdSetConnectionParameters cmd = new BelmeRixCmdSetConnectionParameters(
                new BelmeRixWord(scanInterval), new BelmeRixWord(scanWindow),
                new BelmeRixByte((byte)connInitFilterPolicy), peerBdAddr,
                new BelmeRixByte((byte)connectionInitiatorBdAddrType), new BelmeRixWord(connMinSpinterval),
                new BelmeRixWord(connMaxSpinterval), new BelmeRixWord(slaveLatency),
                new BelmeRixWord(connSuperTimeout), new BelmeRixWord(connMinSpceLength),
                new BelmeRixWord(connMaxSpceLength));
            // The profile receives the whole connection parameter set in one command. A missing or
            // mistyped value anywhere on the page stops the command from being sent at all.
            m_profile.SetConnectionParameters(cmd, false);
        }
        #endregion //Connection Specific Methods

        #region Scan Specific Methods
        /// <summary>
        /// This method sets scan parameters in HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all scan parameters</param>
        protected void SetScanParameters(Transaction tr) {
            object value = tr.GetValue("Scan Type");
            BelmeRixAutoScanType scanType = (BelmeRixAutoScanType)value;

            value = tr.GetValue("Scan Interval");
            ushort scanInterval = (ushort)value;

            value = tr.GetValue("Scan Window");
            ushort scanWindow = (ushort)value;

            value = tr.GetValue("Scan Procedure");
            BelmeRixAutoDiscoveryType scanType2 = (BelmeRixAutoDiscoveryType)value;

            value = tr.GetValue("Scan Own BD Address Type");
            BelmeRixAutoBdAddrType scanningOwnAddrType = (BelmeRixAutoBdAddrType)value;

            value = tr.GetValue("Scan Filter Policy");
            BelmeRixAutoScanInitiatorFilterPolicy initFilterPolicy = (BelmeRixAutoScanInitiatorFilterPolicy)value;

            value = tr.GetValue("Scan Timeout");
            ushort timeout = (ushort)value;

            value = tr.GetValue("Duplicate Filter Policy");
            BelmeRixAutoScanDuplicateFilterPolicy duplicatePolicy = (BelmeRixAutoScanDuplicateFilterPolicy)value;

            // The argument order is procedure first, then scan type, then the remaining values.
            // Swapping scanType2 and scanType would still compile, because both are cast to a
            // byte.
            BelmeRixCmdSetScanParameters cmd = new BelmeRixCmdSetScanParameters(
                new BelmeRixByte((byte)scanType2), new BelmeRixByte((byte)scanType),
                new BelmeRixWord(scanInterval), new BelmeRixWord(scanWindow),
                new BelmeRixByte((byte)scanningOwnAddrType), new BelmeRixByte((byte)initFilterPolicy),
                new BelmeRixWord(timeout), new BelmeRixByte((byte)duplicatePolicy));
            m_profile.SetScanParameters(cmd, false);
        }
        #endregion //Scan Specific Methods

        #region Security Specific Methods
        /// <summary>
        /// This method sets device security parameters in HAL
        /// This is a virtual method, because for both master and slave it could be change
        /// ex: master will send Bonding Accept response with permited bonding modes subfield or
        /// keyDist list which are not populated in case of slave
        /// </summary>
        /// <param name="tr">A transaction object containing all security parameters</param>
        protected virtual void SetSecurityParameters(Transaction tr) {
            object value = tr.GetValue("Security Mode");
            BelmeRixAutoSecurityMode securityMode = (BelmeRixAutoSecurityMode)value;

            value = tr.GetValue("Security Level");
            BelmeRixAutoSecurityLevel securityLevel = (BelmeRixAutoSecurityLevel)value;

            value = tr.GetValue("Bonding");
            BelmeRixAutoBondingModes bonding = (BelmeRixAutoBondingModes)value;

            value = tr.GetValue("Encryption Key Size");
            byte encKeySize = (byte)value;

            // The mode and level are combined into one byte by the helper. The three trailing
            // bytes are always sent as 0 from this base class.
            BelmeRixCmdSetLocalDeviceSecurity cmd = new BelmeRixCmdSetLocalDeviceSecurity(
                new BelmeRixByte(MelreLinUtils.GetSecurityValue(securityMode, securityLevel)),
                new BelmeRixByte((byte)bonding),
                new BelmeRixByte(encKeySize),
                new BelmeRixByte(0),
                new BelmeRixByte(0),
                new BelmeRixByte(0));
            m_profile.SetDeviceSecurity(cmd, false);
        }
        /// <summary>
        /// This method sets OOB setting in HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all OOB parameters</param>
        protected void SetOOB(Transaction tr) {
            object value = tr.GetValue("OOB Flag");
            BelmeRixAutoOOBFlag oobFlag = (BelmeRixAutoOOBFlag)value;

            value = tr.GetValue("OOB Key");
            BelmeRixClonableList<byte> oobKey = (BelmeRixClonableList<byte>)value;

            value = tr.GetValue("OOB Data");
            // If the OOB Data entry holds null, the cast succeeds but ToArray below throws
            // NullReferenceException, and the page setter catches it.
            BelmeRixClonableList<byte> oobData = (BelmeRixClonableList<byte>)value;
            // OOB settings are replaced as a whole object instead of being changed field by field,
            // so all three values must be present in the transaction.
            MasterGapSettings.OOBSettings = 
                new BelmeRixOOBSettings(oobFlag, oobKey.ToArray(), oobData.ToArray());
        }
        #endregion //Security Specific Methods

        #region Other Methods
        /// <summary>
        /// This method sets Gatt Mtu Size
        /// </summary>
        /// <param name="tr">A transaction object containing GATT MTU Size parameter</param>
        protected void SetGattMtu(Transaction tr) {
            object value = tr.GetValue("GATT MTU Size");
            // Gap settings are assigned directly here with no command object. A failure on the
            // second value leaves the MTU size already changed.
            MasterGapSettings.GattMtuSize = (ushort)value;
            value = tr.GetValue("Exchange GATT MTU Size");
            MasterGapSettings.EnableGattMtuExchange = (bool)value;
        }
        /// <summary>
        /// This method Sets Auto Connection Param Update Reponse
        /// </summary>
        /// <param name="tr">A transaction object containing Auto Connection 
        /// Param Update Reponse setting parameter</param>
        protected void SetAutoL2CapConnectionParameterUpdate(Transaction tr) {
            object value = tr.GetValue("Enable Connection Parameter Update Response");
            MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse = (bool)value;
            value = tr.GetValue("Connection Parameter Update Response");
            MasterGapSettings.L2CapConnectionParameterUpdateResponse = (
                BelmeRixAutoUpdateConnectionParametersResponse)value;
        }
        /// <summary>
        /// This method sets Auto Read Device Name Attribute Setting
        /// </summary>
        /// <param name="tr">A transaction object containing Auto Read Device Name setting</param>
        protected void SetAutoReadDeviceName(Transaction tr) {
            object value = tr.GetValue("Automatically Read Device Name Attribute");
            MasterGapSettings.AutoReadDeviceNameAttribute = (bool)value;
        }

        /// <summary>
        /// This method sets Channel Power configuration
        /// </summary>
        /// <param name="tr">A transaction object containing Channel power settings</param>
        protected void SetChannelPowerLevels(Transaction tr) {
            // Both setters run before the check, so the advertising and connection levels are each
            // compared and sent independently.
            bool isAdvPowerChanged = SetAdvChannelPowerLevel(tr);
            bool isConnPowerChanged = SetConnectionChannelPowerLevel(tr);
            if (isAdvPowerChanged || isConnPowerChanged) {
                // As there's a delay in setting both Adv channel and Connection Channel
                // setter, getter call will not work (in the transaction, getter will get 
                // value which is not set by setter and will get value which is old
                // which causes inconsistent setter/getter call)
                if (isAdvPowerChanged != isConnPowerChanged) {
                    // if adv Power Level is not changed, make a getter call to have a 
                    // consistent value if it is changed or else make no getter call
                    if (!isAdvPowerChanged) { GetAdvChannelPowerLevel(); }
                    // if conn Channel Power level is not changed,  
                    // make a getter call to have a consistent value if it is changed 
                    // or else make no getter call.
                    if (!isConnPowerChanged) { GetConnectionChannelPowerLevel(); }
                }
            }
        }

        /// <summary>
        /// This method sets Advertising Channel Power Level
        /// </summary>
        /// <param name="tr">A transaction object containing setting for Adv Channel
        /// Power level</param>
        /// <returns>true if Adv channel power is changed and setter is invoked or
        /// false if Adv channel power is not changed and setter is not invoked
        /// </returns>
        private bool SetAdvChannelPowerLevel(Transaction tr) {
            bool isSetterCalled = false;
            object value = tr.GetValue("Adv Channel Power");
            byte powerLevel = (byte)value;
            // set value only if it is not same as existing
            if ((byte)MasterGapSettings.AdvChannelPowerLevel != powerLevel) {
                // type is set(!=GET), local is 0
                BelmeRixCmdSetTxPower cmd = new BelmeRixCmdSetTxPower(
                    new BelmeRixByte(0), new BelmeRixByte(powerLevel));
                MasterGapSettings.SetTxPowerLevel(cmd, false);
                isSetterCalled = true;
            }
            return isSetterCalled;
        }
        /// <summary>
        /// This method gets Advertising Channel Power Level from HAL
        /// This method is internally used inside profile code and is not available
        /// to be invoked from outside of the profile HAL code
        /// </summary>
        private void GetAdvChannelPowerLevel() {
            // type is get(BELMERIX_GET), local is 0
            BelmeRixCmdGetTxPower cmd = new BelmeRixCmdGetTxPower(new BelmeRixByte(0));
            MasterGapSettings.GetTxPowerLevel(cmd,false);
        }
        /// <summary>
        /// This method sets Connection Channel Power Level
        /// </summary>
        /// <param name="tr">A transaction object containing setting for 
        /// Connection Channel Power level</param>
        /// <returns>true if Connection channel power is changed and setter is invoked or
        /// false if Connection channel power is not changed and setter is not invoked
        /// </returns>
        private bool SetConnectionChannelPowerLevel(Transaction tr) {
            bool isSetterCalled = false;
            object value = tr.GetValue("Connection Channel Power");
            byte powerLevel = (byte)value;
            // set value only if it is not same as existing
            if ((byte)MasterGapSettings.ConnectionChannelPowerLevel != powerLevel) {
                // type is set(!=GET), local is 1
                BelmeRixCmdSetTxPower cmd = new BelmeRixCmdSetTxPower(
                    new BelmeRixByte(1), new BelmeRixByte(powerLevel));
                MasterGapSettings.SetTxPowerLevel(cmd, false);
                isSetterCalled = true;
            }
            return isSetterCalled;
        }
        /// <summary>
        /// This method gets Connection Channel Power Level from HAL
        /// This method is internally used inside profile code and is not available
        /// to be invoked from outside of the profile HAL code
        /// </summary>
        private void GetConnectionChannelPowerLevel() {
            // type is get(BELMERIX_GET), local is 1
            BelmeRixCmdGetTxPower cmd = new BelmeRixCmdGetTxPower(new BelmeRixByte(1));
            MasterGapSettings.GetTxPowerLevel(cmd, false);
        }
        #endregion //Other Methods

        #region Device Settings Specific Methods
        /// <summary>
        /// This method sets <see cref="BelmeRixAutoDeviceIoCapabilities"/> in profile HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        protected void SetDeviceIoCapabilities(Transaction tr) {
            object value = tr.GetValue("Device IO Capabilites");
            BelmeRixAutoDeviceIoCapabilities ioCaps = (BelmeRixAutoDeviceIoCapabilities)value;
            // The command is sent only when the value differs from the current getter result,
            // which avoids a redundant hardware call.
            if (IsDeviceIoCapabilityChanged(ioCaps)) {
                m_profile.SetDeviceIoCapabilities(
                    new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)ioCaps)), false);
            }
        }

        /// <summary>
        /// This method checks if <see cref="BelmeRixAutoDeviceIoCapabilities"/> is changed
        /// or not
        /// </summary>
        /// <param name="value">A <see cref="BelmeRixAutoDeviceIoCapabilities"/> object</param>
        /// <returns>True if value passed is different than existing or False if
        /// value is same with an existing one.</returns>
        private bool IsDeviceIoCapabilityChanged(BelmeRixAutoDeviceIoCapabilities value) {
            // If the getter is missing, obj is null and Equals returns false. The IO capability
            // command is then always sent.
            object obj = GetValueForSetting("Device Configuration", "Device IO Capabilites");
            return !(value.Equals(obj));
        }
        /// <summary>
        /// This method sets <see cref="BelmeRixBdAddr"/> in profile HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        protected void SetLocalPublicBdAddr(Transaction tr) {
            BelmeRixBdAddr addr = GetLocalPublicBdAddr(tr);
            // Nothing is sent when the public address is unchanged, so an unchanged address on the
            // page causes no call to the profile.
            if (IsPublicBdAddrChanged(addr)) {
                m_profile.SetLocalBdAddr(new BelmeRixCmdSetLocalBDAddr(addr), false);
            }
        }
        /// <summary>
        /// This method gets <see cref="BelmeRixBdAddr"/> object from Transaction parameter
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        /// <returns>A <see cref="BelmeRixBdAddr"/> object</returns>
        private BelmeRixBdAddr GetLocalPublicBdAddr(Transaction tr) {
            object value = tr.GetValue("Public Address");
            ulong publicBdAddr = (ulong)value;
            return new BelmeRixBdAddr(BelmeRixAutoBdAddrType.BELMERIX_AUTO_BD_ADDR_PUBLIC, publicBdAddr);
        }
        /// <summary>
        /// This method checks if <see cref="BelmeRixBdAddr"/> is changed or not
        /// </summary>
        /// <param name="addr">A <see cref="BelmeRixBdAddr"/> object</param>
        /// <returns>True if value passed is different than existing or False if
        /// value is same with an existing one.</returns>
        private bool IsPublicBdAddrChanged(BelmeRixBdAddr addr) {
            // Ideally this isn't required as Settings form is expected to validate device address at
            // GUI level by comparing previous valid one on form load
            // However value is set in profile HAL without checking transaction already in progress
            // or not hence below code will provide robustness, of course API failure event is generated
            // in case HCI server rejects this check
            // hence ignoring this case
            object obj = GetValueForSetting("Device Configuration", "Public Address");
            // The boxed value from the getter must be a ulong for Equals to return true. A getter
            // that returned the address in any other numeric type would make every commit resend
            // the address.
            return !(addr.BluetoothDeviceAddress.Equals(obj));
        }

        /// <summary>
        /// This method sets <see cref="BelmeRixBdAddr"/> in profile HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        protected void SetLocalRandomBdAddr(Transaction tr) {
            BelmeRixBdAddr addr = GetLocalRandomAddr(tr);
            // Only the address value is compared here, not its type, so a change of random address
            // type alone with the same value is not sent.
            if (IsLocalRandomBdAddrChanged(addr)) {
                m_profile.SetLocalBdAddr(new BelmeRixCmdSetLocalBDAddr(addr), false);
            }
        }
        /// <summary>
        /// This method gets <see cref="BelmeRixBdAddr"/> object from Transaction parameter
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        /// <returns>A <see cref="BelmeRixBdAddr"/> object</returns>
        private BelmeRixBdAddr GetLocalRandomAddr(Transaction tr) {
            object value = tr.GetValue("Random Address type");
            BelmeRixAutoLocalBdAddrType addrType = (BelmeRixAutoLocalBdAddrType)value;
            BelmeRixAutoBdAddrType randomBdAddrType =
                MelreLinUtils.ConvertToBdAddrType(addrType);
            value = tr.GetValue("Random Address");
            ulong randomBdAddr = (ulong)value;
            return new BelmeRixBdAddr(randomBdAddrType, randomBdAddr);
        }
        /// <summary>
        /// This method checks if <see cref="BelmeRixBdAddr"/> is changed or not
        /// </summary>
        /// <param name="addr">A <see cref="BelmeRixBdAddr"/> object</param>
        /// <returns>True if value passed is different than existing or False if
        /// value is same with an existing one.</returns>
        private bool IsLocalRandomBdAddrChanged(BelmeRixBdAddr addr) {
            object obj = GetValueForSetting("Device Configuration", "Random Address");
            // The same rule as for the public address applies: the random address getter must box
            // a ulong, or the address is always treated as changed.
            return !(addr.BluetoothDeviceAddress.Equals(obj));
        }

        /// <summary>
        /// This method sets Identity Address setting in profile HAL
        /// </summary>
        /// <param name="tr">A transaction object containing all device parameters</param>
        protected void SetIdentityAddress(Transaction tr) {
            object value = tr.GetValue("Identity Address");
            BelmeRixAutoBdAddrType addrType = (BelmeRixAutoBdAddrType)value;
            BelmeRixBdAddr addr = null;
            // Only the public and random types produce an address. For any other identity type,
            // addr stays null and nothing is sent.
            if (addrType.Equals(BelmeRixAutoBdAddrType.BELMERIX_AUTO_BD_ADDR_PUBLIC)) {
                addr = GetLocalPublicBdAddr(tr);
            } else if (addrType.Equals(BelmeRixAutoBdAddrType.BELMERIX_AUTO_BD_ADDR_RANDOM)) {
                addr = GetLocalRandomAddr(tr);
            }
            // identity address is set only if an address was resolved and gap settings are available
            if ((addr != null) && (MasterGapSettings != null)) {
                MasterGapSettings.SetIdentityAddress(new BelmeRixCmdSetIdentitiyAddress(addr), false);
            }
        }
        #endregion //Device Setting Specific Methods
        #endregion //Protected Methods

        #region Public Classes

        /// <summary>
        /// This class provides synchronization between setter and getter for a particular page
        /// ex: all connection parameters are set in HAL by making a connection parameter setter call but
        /// they do not return immediately, hence all configuration values are made available here
        /// and only setter call to HAL is affected so that while returning to configuration UI all 
        /// parameters are consistent
        /// </summary>
        public class Transaction : IDisposable {
            #region Private Fields
            /// <summary>
            /// A reference to an ValueProvider class instance
            /// </summary>
            private BelmeRixConfigurationValueProvider m_valueProvider;

            /// <summary>
            /// Stores a configuration page name to which these settings belongs
            /// </summary>
            private string m_pageName;

            /// <summary>
            /// A key-value store for a configuration page which is used while setter action
            /// is triggered to synchronize between getter/setter actions
            /// </summary>
            private Dictionary<string, object> m_values;
            #endregion //Private Fields

            #region Constructor
            /// <summary>
            /// Construction of Transaction object
            /// </summary>
            /// <param name="valueProvider">A reference to a ValueProvider class instance</param>
            /// <param name="pageName">Configuration page name</param>
            internal Transaction(BelmeRixConfigurationValueProvider valueProvider, string pageName) {
                m_valueProvider = valueProvider;
                m_pageName = pageName;
                // Values are stored under the full page and setting key, the same format the
                // provider uses for its getters.
                m_values = new Dictionary<string, object>();
            }
            #endregion //Constructor

            #region Public Methods
            /// <summary>
            /// This method stores one key-value pair internally
            /// </summary>
            /// <param name="settingName">A configuration parameter name</param>
            /// <param name="value">Value of the configuration parameter</param>
            public void SetValue(string settingName, object value) {
                string key = GenerateKeyFromPageAndSettingName(m_pageName, settingName);
                // Add throws ArgumentException if the same setting is stored twice in one
                // transaction, so each setting may be set only once per transaction.
                m_values.Add(key, value);
            }
            /// <summary>
            /// This method is called to set all setting at once
            /// </summary>
            public void Commit() {
                // Values reach hardware only here. Storing them with SetValue alone changes
                // nothing in the profile.
                m_valueProvider.SetValue(m_pageName, this);
            }
            /// <summary>
            /// This is a getter method to fetch stored value for a key which was stored using SetValue method
            /// </summary>
            /// <param name="settingName">A configuration parameter name</param>
            /// <param name="value">out param holding a config param value</param>
            /// <returns>true if parameter is found else false</returns>
            public bool TryGetValue(string settingName, out object value) {
                string key = GenerateKeyFromPageAndSettingName(m_pageName, settingName);
                // Unlike GetValue, this returns false for a missing setting instead of throwing.
                return m_values.TryGetValue(key, out value);
            }
            /// <summary>
            /// This method gets a parameter value to a key which was stored using SetValue method
            /// </summary>
            /// <param name="settingName">A configuration parameter name</param>
            /// <returns>value of a config param</returns>
            public object GetValue(string settingName) {
                string key = GenerateKeyFromPageAndSettingName(m_pageName, settingName);
                // The indexer throws KeyNotFoundException when the page did not supply the
                // setting. Page setters catch it, which ends the rest of that page's steps.
                return m_values[key];
            }
            #endregion //Public Methods

            #region IDisposable Members
            /// <summary>
            /// This method implements IDisposable interface
            /// </summary>
            public void Dispose() {
                Dispose(true);
                // Disposal has already cleared the values, so the finalizer is not needed
                // afterwards.
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// custom dispose method to destroy unmanaged resource and user managed resource
            /// </summary>
            /// <param name="wasUser">true if it is called by user else false</param>
            protected virtual void Dispose(bool wasUser) {
                // free all unmanaged resource on finalizer thread
                // free all unmanaged resource AND user managed resource on user/main thread
                if (wasUser) {
                    m_values.Clear();
                    // After Dispose, m_values is null, so any later SetValue, GetValue,
                    // TryGetValue or Commit throws NullReferenceException. Commit must happen
                    // before disposal.
                    m_values = null;
                }
            }
            /// <summary>
            /// This is a destructor implementation
            /// </summary>
            ~Transaction() {
                // With false, Dispose does nothing, so the finalizer only exists to run this path.
                Dispose(false);
            }
            #endregion //IDisposable Members
        }
        #endregion //Public Classes 
    }
}
