/*
 * Keeps a local cache of a device's connection, scan, security, address, key, MTU, transmit-power,
 * data-length and privacy settings, and keeps it in step with the device through the owning
 * profile's communicator. Most Set methods send a command and, once the callback reports
 * completion without error, either issue the matching Refresh or Get read-back or copy the
 * request's own values into the cache. Refresh methods compare the response with the cached fields
 * and take a snapshot of the old values when anything differs. They then overwrite the fields and
 * raise the matching change event with old and new snapshots. Callbacks that check the error
 * report it through CyneRenUtils.ReportErrorToUser and normally stop there. Event subscription and
 * several properties share one lock object.
 */
using System;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Instances come only from the internal constructor, which receives the owning profile. Every
    /// request is sent through that profile's communicator. Most requests also pass the profile as
    /// their first argument; ExchangeGattMtuSize passes the caller's sender instead. Each request
    /// method takes a sync flag and hands it straight to the communicator. The read-backs triggered
    /// from inside callbacks always pass false, whatever the caller chose.
    /// </summary>
    public class BelmeRixMasterGapSettings
    {
        #region Constants
        /// <summary>
        /// One-byte flag values. SetLocalDeviceSecurity tests its secure-connection-only byte
        /// against the literal 0x01, the same value as ENABLE, so any other byte counts as off
        /// there.
        /// </summary>
        public const byte ENABLE = 0x01;
        public const byte DISABLE = 0x00;
        #endregion Constants

        #region Private Data Members
        /// <summary>
        /// One lock shared by every event add and remove accessor, by the properties that lock, and
        /// by the data-length update in GetDefaultDataLengthSettings. The other cached fields are
        /// read and written without it.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Set once in the constructor and never replaced. It supplies the communicator on each
        /// access and is passed along with most requests.
        /// </summary>
        private readonly CyneRen m_profile;
        /// <summary>
        /// The connection fields from here to m_connectionScanWindow are written by
        /// RefreshConnectionParameters from the device response. The only other writers are the
        /// public setters of ConnectionScanInterval and ConnectionScanWindow. Before each write
        /// they also serve as the old values that the response is compared against.
        /// </summary>
        private ushort m_minConnectionInterval;
        private ushort m_maxConnectionInterval;
        private ushort m_minCeLength;
        private ushort m_maxCeLength;
        private BelmeRixAutoConnectionInitiatorFilterPolicy m_connectionInitiatorFilterPolicy;
        private BelmeRixAutoOwnBdAddrType m_connectionOwnBdAddrType;
        private ushort m_slaveLatency;
        private ushort m_connectionSuperVisionTimeout;
        private ushort m_connectionScanInterval;
        private ushort m_connectionScanWindow;

        /// <summary>
        /// Scan fields written only by RefreshScanParameters. Their previous values decide whether
        /// ScanParametersChanged fires and what goes into its old snapshot.
        /// </summary>
        private BelmeRixAutoScanType m_scanType;
        private ushort m_scanInterval;
        private ushort m_scanWindow;
        private BelmeRixAutoOwnBdAddrType m_scanOwnBdAddrType;
        private BelmeRixAutoScanInitiatorFilterPolicy m_scanFilterPolicy;
        private BelmeRixAutoDiscoveryType m_scanProcedureType;
        private BelmeRixAutoScanDuplicateFilterPolicy m_duplicateFilterPolicy;
        private ushort m_scanTimeout;

        /// <summary>
        /// Bonding, security mode, security level, encryption key size and pairing properties are
        /// replaced together by RefreshLocalDeviceSecurity. That happens only when at least one of
        /// them differs from the device response.
        /// </summary>
        private BelmeRixAutoBondingModes m_bonding;
        private BelmeRixAutoSecurityMode m_securityMode;
        private BelmeRixAutoSecurityLevel m_securityLevel;
        private byte m_encryptionKeySize;
        private BelmeRixAutoPairingProperties m_pairingProperties;
        /// <summary>
        /// Taken from the last completed SetLocalDeviceSecurity request rather than read from the
        /// device. It is always accessed under m_lock through the SecureConnectionOnlyMode
        /// property.
        /// </summary>
        private Boolean m_secureConnectionOnlyMode;
        private BelmeRixAutoDeviceIoCapabilities m_deviceIoCapabilities;
        private BelmeRixBdAddr m_localPublicBdAddr;
        private BelmeRixBdAddr m_localRandomBdAddr;
        /// <summary>
        /// A single instance is created in the constructor and is afterwards changed field by field
        /// by RefreshSecurityKeys and GenerateAuthenticationKeys. Anyone holding the reference
        /// returned by SecurityKeyInfo therefore sees later updates.
        /// </summary>
        private BelmeRixSecurityKeysInfo m_securityKeyInfo;
        private BelmeRixOOBSettings m_oobSettings;
        private ushort m_gattMtuSize;
        private bool m_enableGattMtuExchange;
        /// <summary>
        /// Result of the last MTU exchange. It holds 65535 until an exchange callback runs, and 23
        /// after an exchange reports an error.
        /// </summary>
        private ushort m_negotiatedGattMtuSize;

        private bool m_autoL2capConnectionParameterUpdateResponse;
        private BelmeRixAutoUpdateConnectionParametersResponse m_connectionParameterUpdateResponse;
        private bool m_autoReadDeviceNameAttribute;

        /// <summary>
        /// Transmit power cached per channel group. GetTxPowerLevel fills this slot for channel
        /// group id 0x00 and m_connectionChannelPowerLevel for 0x01.
        /// </summary>
        private BelmeRixAutoPowerLevel m_advChannelPowerLevel;
        private BelmeRixAutoPowerLevel m_connectionChannelPowerLevel;

        /// <summary>
        /// Created once in the constructor. Its members are updated in place by
        /// SetDefaultDleSettings and GetDefaultDataLengthSettings.
        /// </summary>
        private BelmeRixDleSettings m_dleSettings;
        #endregion Private Data Members

        #region Events
        /// <summary>
        /// Backing delegate for the custom event below. Adding or removing a handler rebuilds the
        /// combined delegate, which is a read-modify-write. Doing it under m_lock keeps two
        /// concurrent subscriptions from losing one of the handlers.
        /// </summary>
        private event EventHandler<BelmeRixConnectionParametersChangedEventArg> m_connectionParametersChanged;
        /// <summary>
        /// Raised by RefreshConnectionParameters when any of the ten compared fields differs from
        /// the cache. The fields start at zero or the zero enum value. So if the first refresh
        /// returns exactly those values, no event is raised.
        /// </summary>
        public event EventHandler<BelmeRixConnectionParametersChangedEventArg> ConnectionParametersChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_connectionParametersChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_connectionParametersChanged -= value;
                }
            }
        }

        private event EventHandler<BelmeRixScanParametersChangedEventArgs> m_scanParametersChanged;
        /// <summary>
        /// Raised by RefreshScanParameters only when one of the eight compared scan fields differs.
        /// Handlers get both the previous and the new parameter sets.
        /// </summary>
        public event EventHandler<BelmeRixScanParametersChangedEventArgs> ScanParametersChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_scanParametersChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_scanParametersChanged -= value;
                }
            }
        }
        
        private event EventHandler<BelmeRixSecuritySettingsChangedEventArg> m_securitySettingsChanged;
        /// <summary>
        /// Raised by RefreshLocalDeviceSecurity when bonding, mode, level, pairing properties or
        /// key size change. A change in SecureConnectionOnlyMode alone does not raise it, although
        /// both snapshots include that flag.
        /// </summary>
        public event EventHandler<BelmeRixSecuritySettingsChangedEventArg> SecuritySettingsChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_securitySettingsChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_securitySettingsChanged -= value;
                }
            }
        }

        private EventHandler<BelmeRixDeviceIoCapabilitiesChangedEventArg> m_deviceIoCapabilitiesChanged;
        /// <summary>
        /// Raised by RefreshDeviceIoCapabilities when the device reports a defined capability value
        /// that differs from the cached one. Because OnDeviceIoCapabilitesChanged is public, it can
        /// also be raised from outside the class.
        /// </summary>
        public event EventHandler<BelmeRixDeviceIoCapabilitiesChangedEventArg> DeviceIoCapabilitesChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_deviceIoCapabilitiesChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_deviceIoCapabilitiesChanged -= value;
                }
            }
        }

        private EventHandler<BelmeRixBdAddrGeneratedEventArg> m_bdAddrGenerated;
        /// <summary>
        /// Raised by GenerateBdAddr with the generated address. The address is handed only to
        /// handlers and is not stored in this class.
        /// </summary>
        public event EventHandler<BelmeRixBdAddrGeneratedEventArg> BdAddrGenerated
        {
            add
            {
                lock (m_lock)
                {
                    m_bdAddrGenerated += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_bdAddrGenerated -= value;
                }
            }
        }

        private EventHandler<BelmeRixGeneratedKeysEventArg> m_keysGenerated;
        /// <summary>
        /// Raised by GenerateAuthenticationKeys after SecurityKeyInfo has been updated. Its
        /// arguments carry the LTK, IRK, CSRK and master id, but not the identity address or key
        /// flags.
        /// </summary>
        public event EventHandler<BelmeRixGeneratedKeysEventArg> KeysGenerated
        {
            add
            {
                lock (m_lock)
                {
                    m_keysGenerated += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_keysGenerated -= value;
                }
            }
        }

        private event EventHandler m_secureConnectionOobDataGenerated;
        /// <summary>
        /// Raised with EventArgs.Empty whenever a GenerateSecureConnectionOOBData request reports
        /// completion. Handlers read the data from SecureConnectionSettings.
        /// </summary>
        public event EventHandler SecureConnectionOobDataGenerated
        {
            add
            {
                lock (m_lock)
                {
                    m_secureConnectionOobDataGenerated += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_secureConnectionOobDataGenerated -= value;
                }
            }
        }

        private event EventHandler m_oobSettingsChanged;
        /// <summary>
        /// Raised by the OOBSettings setter after the field has been replaced, so handlers already
        /// read the new value.
        /// </summary>
        public event EventHandler OOBSettingsChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_oobSettingsChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_oobSettingsChanged -= value;
                }
            }
        }

        private EventHandler<BelmeRixConvertOctetToTimeEventArg> m_octetToTimeConversionCompleted;
        /// <summary>
        /// Raised by ConvertOctetToTime on success and also when the request reports an error. The
        /// error form carries the requested octet count and the error in place of a converted time.
        /// </summary>
        public event EventHandler<BelmeRixConvertOctetToTimeEventArg> OctetToTimeConversionCompleted
        {
            add
            {
                lock (m_lock)
                {
                    m_octetToTimeConversionCompleted += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_octetToTimeConversionCompleted -= value;
                }
            }
        }
        #endregion Events

        #region Properties
        /// <summary>
        /// Looked up through the profile on every use, so a communicator replaced on the profile is
        /// used by the next request.
        /// </summary>
        private ISolviTra Communicator
        {
            get
            {
                return m_profile.Communicator;
            }
        }

        /// <summary>
        /// Read-only to callers. RefreshConnectionParameters writes the backing field directly, so
        /// this private setter is not involved in updates.
        /// </summary>
        public ushort MinimumConnectionInterval
        {
            get
            {
                return m_minConnectionInterval;
            }
            private set
            {
                m_minConnectionInterval = value;
            }
        }

        public ushort MaximumConnectionInterval
        {
            get
            {
                return m_maxConnectionInterval;
            }
            private set
            {
                m_maxConnectionInterval = value;
            }
        }

        public ushort SlaveLatency
        {
            get
            {
                return m_slaveLatency;
            }
            private set
            {
                m_slaveLatency = value;
            }
        }

        /// <summary>
        /// Holds the raw value reported by the device, with no unit conversion applied.
        /// </summary>
        public ushort ConnectionSupervisionTimeout
        {
            get
            {
                return m_connectionSuperVisionTimeout;
            }
            private set
            {
                m_connectionSuperVisionTimeout = value;
            }
        }

        public BelmeRixAutoConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy
        {
            get
            {
                return m_connectionInitiatorFilterPolicy;
            }
            private set
            {
                m_connectionInitiatorFilterPolicy = value;
            }
        }

        public BelmeRixAutoOwnBdAddrType ConnectionInitiatorBdAddrType
        {
            get
            {
                return m_connectionOwnBdAddrType;
            }
            private set
            {
                m_connectionOwnBdAddrType = value;
            }
        }

        /// <summary>
        /// Minimum and maximum CE length come from the device read-back together with the interval
        /// values. RefreshConnectionParameters compares them as part of its change check.
        /// </summary>
        public ushort MinimumCeLength
        {
            get
            {
                return m_minCeLength;
            }
            private set
            {
                m_minCeLength = value;
            }
        }

        public ushort MaximumCeLength
        {
            get
            {
                return m_maxCeLength;
            }
            private set
            {
                m_maxCeLength = value;
            }
        }

        /// <summary>
        /// Unlike the other connection values, this has a public setter. The next
        /// RefreshConnectionParameters overwrites it with the device value. If the value set here
        /// differs from the device value, that refresh counts it as a change and raises
        /// ConnectionParametersChanged.
        /// </summary>
        public ushort ConnectionScanInterval
        {
            get
            {
                return m_connectionScanInterval;
            }
            set
            {
                m_connectionScanInterval = value;
            }
        }

        /// <summary>
        /// Public setter with the same behaviour as ConnectionScanInterval. A local value here
        /// lasts only until the next connection refresh.
        /// </summary>
        public ushort ConnectionScanWindow
        {
            get
            {
                return m_connectionScanWindow;
            }
            set
            {
                m_connectionScanWindow = value;
            }
        }

        public BelmeRixAutoScanType ScanType
        {
            get
            {
                return m_scanType;
            }
            private set
            {
                m_scanType = value;
            }
        }

        /// <summary>
        /// Filled from the device response by RefreshScanParameters. A value sent with
        /// SetScanParameters appears here only after that read-back runs.
        /// </summary>
        public ushort ScanInterval
        {
            get
            {
                return m_scanInterval;
            }
            private set
            {
                m_scanInterval = value;
            }
        }

        public ushort ScanWindow
        {
            get
            {
                return m_scanWindow;
            }
            private set
            {
                m_scanWindow = value;
            }
        }

        public BelmeRixAutoOwnBdAddrType ScanOwnBdAddrType
        {
            get
            {
                return m_scanOwnBdAddrType;
            }
            private set
            {
                m_scanOwnBdAddrType = value;
            }
        }

        public BelmeRixAutoScanInitiatorFilterPolicy ScanInitiatorFilterPolicy
        {
            get
            {
                return m_scanFilterPolicy;
            }
            private set
            {
                m_scanFilterPolicy = value;
            }
        }

        public BelmeRixAutoDiscoveryType ScanProcedureType
        {
            get
            {
                return m_scanProcedureType;
            }
            private set
            {
                m_scanProcedureType = value;
            }
        }

        public ushort ScanTimeout
        {
            get
            {
                return m_scanTimeout;
            }
            private set
            {
                m_scanTimeout = value;
            }
        }

        /// <summary>
        /// Converted from the response byte with ConvertValueToEnum during RefreshScanParameters.
        /// </summary>
        public BelmeRixAutoScanDuplicateFilterPolicy ScanDuplicateFilteringPolicy
        {
            get
            {
                return m_duplicateFilterPolicy;
            }
            private set
            {
                m_duplicateFilterPolicy = value;
            }
        }

        /// <summary>
        /// The internal setter raises OOBSettingsChanged only when the != comparison with the
        /// current value is true. Assigning a value that compares equal changes nothing and raises
        /// nothing.
        /// </summary>
        public BelmeRixOOBSettings OOBSettings
        {
            get
            {
                return m_oobSettings;
            }
            internal set
            {
                if (m_oobSettings != value)
                {
                    m_oobSettings = value;
                    CyBasic.RaiseEvent(m_oobSettingsChanged, this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Derived from the same SecurityLevel byte of the device response as SecurityLevel, using
        /// a separate helper.
        /// </summary>
        public BelmeRixAutoSecurityMode SecurityMode
        {
            get
            {
                return m_securityMode;
            }
            private set
            {
                m_securityMode = value;
            }
        }

        public BelmeRixAutoSecurityLevel SecurityLevel
        {
            get
            {
                return m_securityLevel;
            }
            private set
            {
                m_securityLevel = value;
            }
        }

        /// <summary>
        /// Raw key-size byte from the device response, copied without conversion.
        /// </summary>
        public Byte EncryptionKeySize
        {
            get
            {
                return m_encryptionKeySize;
            }
            private set
            {
                m_encryptionKeySize = value;
            }
        }

        public BelmeRixAutoPairingProperties PairingProperties
        {
            get
            {
                return m_pairingProperties;
            }
            private set
            {
                m_pairingProperties = value;
            }
        }

        /// <summary>
        /// Locked because it is written in the SetLocalDeviceSecurity callback and read while
        /// RefreshLocalDeviceSecurity builds its snapshots. The value reflects the last request
        /// sent, not a device read-back.
        /// </summary>
        public bool SecureConnectionOnlyMode
        {
            get
            {
                lock (m_lock)
                {
                    return m_secureConnectionOnlyMode;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_secureConnectionOnlyMode = value;
                }
            }
        }

        public BelmeRixAutoBondingModes Bonding
        {
            get
            {
                return m_bonding;
            }
            private set
            {
                m_bonding = value;
            }
        }

        /// <summary>
        /// Changes only when the device reports a value defined in
        /// BelmeRixAutoDeviceIoCapabilities. Undefined values leave it as it was.
        /// </summary>
        public BelmeRixAutoDeviceIoCapabilities DeviceIoCapabilities
        {
            get
            {
                return m_deviceIoCapabilities;
            }
            private set
            {
                m_deviceIoCapabilities = value;
            }
        }

        /// <summary>
        /// Starts as BelmeRixBdAddr.BD_ADDR_ZERO. It is replaced when RefreshLocalBdAddr reads back
        /// an address whose type is PUBLIC.
        /// </summary>
        public BelmeRixBdAddr LocalPublicBdAddr
        {
            get
            {
                return m_localPublicBdAddr;
            }
            private set
            {
                m_localPublicBdAddr = value;
            }
        }

        /// <summary>
        /// Not assigned in the constructor. It is filled only when RefreshLocalBdAddr reads back an
        /// address whose type is RANDOM.
        /// </summary>
        public BelmeRixBdAddr LocalRandomBdAddr
        {
            get
            {
                return m_localRandomBdAddr;
            }
            private set
            {
                m_localRandomBdAddr = value;
            }
        }

        /// <summary>
        /// MTU requested by the connection-handle overload of ExchangeGattMtuSize. It starts at
        /// CyneRenUtils.DEFAULT_GATT_MTU_SIZE, and changing it changes what the next exchange asks
        /// for.
        /// </summary>
        public ushort GattMtuSize
        {
            get
            {
                return m_gattMtuSize;
            }
            set
            {
                m_gattMtuSize = value;
            }
        }

        public bool EnableGattMtuExchange
        {
            get
            {
                return m_enableGattMtuExchange;
            }
            set
            {
                m_enableGattMtuExchange = value;
            }
        }

        /// <summary>
        /// Set only inside the ExchangeGattMtuSize callback: to the response's MtuSize on success
        /// or to 23 on error.
        /// </summary>
        public ushort NegotiatedGattMtuSize
        {
            get
            {
                return m_negotiatedGattMtuSize;
            }
            private set
            {
                m_negotiatedGattMtuSize = value;
            }
        }

        /// <summary>
        /// The same instance for the lifetime of this object. Only its fields change.
        /// </summary>
        public BelmeRixSecurityKeysInfo SecurityKeyInfo
        {
            get
            {
                return m_securityKeyInfo;
            }
            private set
            {
                m_securityKeyInfo = value;
            }
        }

        /// <summary>
        /// Stored flag, false by default. The connection parameter update response setting beside
        /// it starts as REJECT.
        /// </summary>
        public bool AutoL2CapConnectionParameterUpdateResponse
        {
            get
            {
                return m_autoL2capConnectionParameterUpdateResponse;
            }
            set
            {
                m_autoL2capConnectionParameterUpdateResponse = value;
            }
        }

        public BelmeRixAutoUpdateConnectionParametersResponse L2CapConnectionParameterUpdateResponse
        {
            get
            {
                return m_connectionParameterUpdateResponse;
            }
            set
            {
                m_connectionParameterUpdateResponse = value;
            }
        }

        /// <summary>
        /// Defaults to true in the constructor. Reads and writes take m_lock.
        /// </summary>
        public bool AutoReadDeviceNameAttribute
        {
            get
            {
                lock (m_lock)
                {
                    return m_autoReadDeviceNameAttribute;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_autoReadDeviceNameAttribute = value;
                }
            }
        }

        /// <summary>
        /// Reads take m_lock. GetTxPowerLevel writes the backing field directly for channel group
        /// 0x00.
        /// </summary>
        public BelmeRixAutoPowerLevel AdvChannelPowerLevel
        {
            get
            {
                lock (m_lock)
                {
                    return m_advChannelPowerLevel;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_advChannelPowerLevel = value;
                }
            }
        }

        /// <summary>
        /// Updated by GetTxPowerLevel for channel group 0x01, including the read-back triggered by
        /// SetTxPowerLevel.
        /// </summary>
        public BelmeRixAutoPowerLevel ConnectionChannelPowerLevel
        {
            get
            {
                lock (m_lock)
                {
                    return m_connectionChannelPowerLevel;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_connectionChannelPowerLevel = value;
                }
            }
        }

        /// <summary>
        /// The lock covers only fetching the reference. The returned object's members are changed
        /// later in place by the data-length methods.
        /// </summary>
        public BelmeRixDleSettings DleSettings
        {
            get
            {
                lock (m_lock)
                {
                    return m_dleSettings;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_dleSettings = value;
                }
            }
        }

        /// <summary>
        /// Updated in place from request values by SetAddressResolutionControl and SetRpaInterval.
        /// No method reads these settings back from the device.
        /// </summary>
        public BelmeRixPrivacySettings PrivacySettings { get; private set; }

        /// <summary>
        /// Filled by GenerateSecureConnectionOOBData: the random number comes from the request, and
        /// the key and data come from the response.
        /// </summary>
        public BelmeRixSecureConnectionSettings SecureConnectionSettings { get; private set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Only seeds defaults and creates the holder objects; no device request is sent. Every
        /// cached device value stays at its type default until the matching Refresh or Get method
        /// completes.
        /// </summary>
        internal BelmeRixMasterGapSettings(CyneRen profile)
        {
            m_profile = profile;
            m_gattMtuSize = CyneRenUtils.DEFAULT_GATT_MTU_SIZE;
            m_enableGattMtuExchange = true;
            // Set to ushort.MaxValue until the first MTU exchange callback replaces it.
            m_negotiatedGattMtuSize = 65535;
            m_autoL2capConnectionParameterUpdateResponse = false;
            m_connectionParameterUpdateResponse = BelmeRixAutoUpdateConnectionParametersResponse.REJECT;
            m_autoReadDeviceNameAttribute = true;

            LocalPublicBdAddr = BelmeRixBdAddr.BD_ADDR_ZERO;
            SecurityKeyInfo = new BelmeRixSecurityKeysInfo();
            // This assignment goes through the change-checking setter. No handler can be attached
            // yet, so nothing observes the event at construction.
            OOBSettings = new BelmeRixOOBSettings();
            DleSettings = new BelmeRixDleSettings();

            PrivacySettings = new BelmeRixPrivacySettings();
            SecureConnectionSettings = new BelmeRixSecureConnectionSettings();
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// A null request is ignored without a report. After a successful completion the cache is
        /// not filled from the request. RefreshConnectionParameters reads the device's actual
        /// values instead, so the cache and the event show what the device reports after the
        /// request.
        /// </summary>
        public void SetConnectionParameters(BelmeRixCmdSetConnectionParameters info, bool sync)
        {
            if (info != null)
            {
                Communicator.SetConnectionParameters<object>(m_profile, info,
                    delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                    {
                        if (err.IsNotOK)
                        {
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.SetConnectionParametersRequestName, err);
                            return;
                        }
                        // The read-back runs only when the result reports completion. A callback
                        // with no error but no completion leaves everything unchanged.
                        if (result.IsRequestCompleted)
                        {
                            RefreshConnectionParameters(false);
                        }
                    }, null, sync);
            }
        }

        /// <summary>
        /// Requests the current connection parameters from the device and reconciles them with the
        /// cache in three steps. First it compares all ten fields. Then it snapshots the old values
        /// if any differ, and it overwrites every field. Finally it raises
        /// ConnectionParametersChanged with old and new snapshots, but only when something changed.
        /// </summary>
        public void RefreshConnectionParameters(bool sync)
        {
            Communicator.GetConnectionParameters<object>(m_profile, new BelmeRixCmdGetConnectionParameters(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetConnectionParametersRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetConnectionParametersRequestName, err);
                        return;
                    }
                    // A response without a valid value leaves the cache untouched and raises no
                    // event.
                    if (!result.IsValueValid)
                    {
                        return;
                    }
                    BelmeRixConnectionParametersChangedEventArg.BelmeRixConnectionParameters oldParameters = null;
                    bool changed = false;
                    // Example: the cache holds a minimum interval of 6 and the device reports 8,
                    // with everything else equal. The comparison is true, the old snapshot records
                    // 6, the field becomes 8, and the event carries 6 as old and 8 as new.
                    if ((m_minConnectionInterval != result.Value.ConnectionIntervalMin.Value) ||
                    (m_maxConnectionInterval != result.Value.ConnectionIntervalMax.Value) ||
                    (m_slaveLatency != result.Value.SlaveLatency.Value) ||
                    (m_connectionSuperVisionTimeout != result.Value.SupervisionTimeout.Value) ||
                    (m_minCeLength != result.Value.MinimumCeLength.Value) ||
                    (m_maxCeLength != result.Value.MaximumCeLength.Value) ||
                    (m_connectionOwnBdAddrType != (BelmeRixAutoOwnBdAddrType)result.Value.LocalBDAddrType.Value) ||
                    (m_connectionInitiatorFilterPolicy != (BelmeRixAutoConnectionInitiatorFilterPolicy)result.Value.InitiatorFilterPolicy.Value) ||
                    (m_connectionScanInterval != result.Value.ConnectionScanInterval.Value) ||
                    (m_connectionScanWindow != result.Value.ConnectionScanWindow.Value))
                    {
                        // The snapshot must be taken before the assignments below. Built
                        // afterwards, the old and new values would be identical.
                        oldParameters = new BelmeRixConnectionParametersChangedEventArg.BelmeRixConnectionParameters(m_minConnectionInterval,
                            m_maxConnectionInterval,
                            m_slaveLatency,
                            m_connectionSuperVisionTimeout,
                            m_connectionInitiatorFilterPolicy,
                            m_connectionOwnBdAddrType,
                            m_minCeLength,
                            m_maxCeLength,
                            m_connectionScanInterval,
                            m_connectionScanWindow);

                        changed = true;
                    }
                    // The fields are overwritten even when nothing changed, which just rewrites
                    // the same values.
                    m_minConnectionInterval = result.Value.ConnectionIntervalMin.Value;
                    m_maxConnectionInterval = result.Value.ConnectionIntervalMax.Value;
                    m_slaveLatency = result.Value.SlaveLatency.Value;
                    m_connectionSuperVisionTimeout = result.Value.SupervisionTimeout.Value;
                    m_connectionInitiatorFilterPolicy = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoConnectionInitiatorFilterPolicy, byte>(result.Value.InitiatorFilterPolicy.Value);
                    m_connectionOwnBdAddrType = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoOwnBdAddrType, byte>(result.Value.LocalBDAddrType.Value);
                    m_minCeLength = result.Value.MinimumCeLength.Value;
                    m_maxCeLength = result.Value.MaximumCeLength.Value;
                    m_connectionScanInterval = result.Value.ConnectionScanInterval.Value;
                    m_connectionScanWindow = result.Value.ConnectionScanWindow.Value;

                    if (changed)
                    {
                        // The new snapshot is built from the fields just written, so it matches
                        // the device response after enum conversion.
                        OnConnectionParametersChanged(new BelmeRixConnectionParametersChangedEventArg(oldParameters,
                            new BelmeRixConnectionParametersChangedEventArg.BelmeRixConnectionParameters(m_minConnectionInterval,
                            m_maxConnectionInterval,
                            m_slaveLatency,
                            m_connectionSuperVisionTimeout,
                            m_connectionInitiatorFilterPolicy,
                            m_connectionOwnBdAddrType,
                            m_minCeLength,
                            m_maxCeLength,
                            m_connectionScanInterval,
                            m_connectionScanWindow)));
                    }
                }, null, sync);
        }

        /// <summary>
        /// Same pattern as SetConnectionParameters. After a completed, error-free request,
        /// RefreshScanParameters reads the values back from the device, and any change event comes
        /// from that read-back.
        /// </summary>
        public void SetScanParameters(BelmeRixCmdSetScanParameters info, bool sync)
        {
            Communicator.SetScanParameters<object>(m_profile, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.SetScanParametersRequestName, err);
                        return;
                    }
                    if (result.IsRequestCompleted)
                    {
                        RefreshScanParameters(false);
                    }
                }, null, sync);
        }

        /// <summary>
        /// Requests the scan parameters and applies the compare, snapshot, overwrite and raise
        /// sequence over eight scan fields. ScanParametersChanged fires only when at least one
        /// field differs.
        /// </summary>
        public void RefreshScanParameters(bool sync)
        {
            Communicator.GetScanParameters<object>(m_profile, new BelmeRixCmdGetScanParameters(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetScanParametersRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetScanParametesRequestName, err);
                        return;
                    }
                    if (!result.IsValueValid)
                    {
                        return;
                    }

                    BelmeRixScanParametersChangedEventArgs.Parameters oldParameters = null;
                    bool changed = false;
                    // Example: the cached scan interval is 0x0010 and the device reports 0x0020.
                    // The old snapshot keeps 0x0010, the field becomes 0x0020, and the event
                    // carries both values.
                    if ((m_scanInterval != result.Value.ScanInterval.Value) ||
                        (m_scanWindow != result.Value.ScanWindow.Value) ||
                        (m_scanType != (BelmeRixAutoScanType)result.Value.ScanType.Value) ||
                        (m_scanOwnBdAddrType != (BelmeRixAutoOwnBdAddrType)result.Value.LocalBDAddrType.Value) ||
                        (m_scanFilterPolicy != (BelmeRixAutoScanInitiatorFilterPolicy)result.Value.ScanFilterPolicy.Value) ||
                        (m_scanProcedureType != (BelmeRixAutoDiscoveryType)result.Value.ScanProcedureType.Value) ||
                        (m_scanTimeout != result.Value.ScanTimeout.Value) ||
                        (m_duplicateFilterPolicy != (BelmeRixAutoScanDuplicateFilterPolicy)result.Value.DuplicateFilterPolicy.Value))
                    {
                        oldParameters = new BelmeRixScanParametersChangedEventArgs.Parameters(m_scanInterval,
                            m_scanWindow,
                            m_scanType,
                            m_scanOwnBdAddrType,
                            m_scanFilterPolicy,
                            m_scanProcedureType,
                            m_scanTimeout,
                            m_duplicateFilterPolicy);

                        changed = true;
                    }

                    // The assignments run whether or not anything changed, so the cache always
                    // ends up equal to the latest valid response.
                    m_scanInterval = result.Value.ScanInterval.Value;
                    m_scanWindow = result.Value.ScanWindow.Value;
                    m_scanType = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoScanType, byte>(result.Value.ScanType.Value);
                    m_scanOwnBdAddrType = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoOwnBdAddrType, byte>(result.Value.LocalBDAddrType.Value);
                    m_scanFilterPolicy = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoScanInitiatorFilterPolicy, byte>(result.Value.ScanFilterPolicy.Value);
                    m_scanProcedureType = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoDiscoveryType, byte>(result.Value.ScanProcedureType.Value);
                    m_scanTimeout = result.Value.ScanTimeout.Value;
                    m_duplicateFilterPolicy = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoScanDuplicateFilterPolicy, byte>(result.Value.DuplicateFilterPolicy.Value);

                    if (changed)
                    {
                        OnScanParametersChanged(new BelmeRixScanParametersChangedEventArgs(oldParameters,
                            new BelmeRixScanParametersChangedEventArgs.Parameters(m_scanInterval,
                            m_scanWindow,
                            m_scanType,
                            m_scanOwnBdAddrType,
                            m_scanFilterPolicy,
                            m_scanProcedureType,
                            m_scanTimeout,
                            m_duplicateFilterPolicy)));
                    }
                }, null, sync);
        }

        /// <summary>
        /// Sends the new IO capabilities. After a completed, error-free request,
        /// RefreshDeviceIoCapabilities reads them back, and any change event comes from that
        /// read-back.
        /// </summary>
        public void SetDeviceIoCapabilities(BelmeRixCmdSetDeviceIoCapabilities info, bool sync)
        {
            Communicator.SetDeviceIoCapabilities<object>(m_profile, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.SetDeviceIoCapabilitiesRequestName, err);
                        return;
                    }
                    if (result.IsRequestCompleted)
                    {
                        RefreshDeviceIoCapabilities(false);
                    }
                }, null, sync);
        }

        public void RefreshDeviceIoCapabilities(bool sync)
        {
            Communicator.GetDeviceIoCapabilities<object>(m_profile, new BelmeRixCmdGetDeviceIoCapabilities(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetDeviceIoCapabilitiesRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetDeviceIoCapabilitiesRequestName, err);
                        return;
                    }
                    if (!result.IsValueValid)
                    {
                        return;
                    }
                    // A reported value that is not defined in the enum is skipped entirely. The
                    // cached capabilities stay as they were and no event is raised.
                    if (Enum.IsDefined(typeof(BelmeRixAutoDeviceIoCapabilities), result.Value.IoCapabilities.Value))
                    {
                        // Enum.ToObject turns the raw numeric value into the enum type.
                        BelmeRixAutoDeviceIoCapabilities ioCapabilities = (BelmeRixAutoDeviceIoCapabilities)Enum.ToObject(typeof(BelmeRixAutoDeviceIoCapabilities), result.Value.IoCapabilities.Value);
                        // The event arguments are built before the field is replaced, so they
                        // still hold the previous capabilities as the old value.
                        BelmeRixDeviceIoCapabilitiesChangedEventArg eventArg = null;
                        if (ioCapabilities != m_deviceIoCapabilities)
                        {
                            eventArg = new BelmeRixDeviceIoCapabilitiesChangedEventArg(m_deviceIoCapabilities, ioCapabilities);
                        }

                        m_deviceIoCapabilities = ioCapabilities;
                        if (eventArg != null)
                        {
                            OnDeviceIoCapabilitesChanged(eventArg);
                        }
                    }
                }, null, sync);
        }

        /// <summary>
        /// Sends the security settings. On a completed, error-free request it stores the
        /// secure-connection-only flag from the request, then reads the remaining security values
        /// back from the device.
        /// </summary>
        public void SetLocalDeviceSecurity(BelmeRixCmdSetLocalDeviceSecurity info, bool sync)
        {
            Communicator.SetLocalDeviceSecurity<object>(m_profile, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.SetDeviceSecurityLevelRequestName, err);
                        return;
                    }
                    if (result.IsRequestCompleted)
                    {
                        if (err.IsOK)
                        {
                            // Only the exact byte 0x01 yields true. For example, 0x00 or 0x02 both
                            // store false.
                            SecureConnectionOnlyMode = info.SecureConnectionOnlyMode.Value == 0x01;
                        }
                        // The refresh is issued after the flag has been stored, so both snapshots
                        // it may build already contain the new SecureConnectionOnlyMode.
                        RefreshLocalDeviceSecurity(false);
                    }
                }, null, sync);
        }

        /// <summary>
        /// Reads the security settings and decodes them into mode, level, bonding, key size and
        /// pairing properties. It replaces the cached values and raises SecuritySettingsChanged
        /// only when one of those five differs.
        /// </summary>
        public void RefreshLocalDeviceSecurity(bool sync)
        {
            Communicator.GetLocalDeviceSecurity<object>(m_profile, new BelmeRixCmdGetLocalDeviceSecurity(),
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceSecurityRsp, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetDeviceSecurityLevelRequestName, err);
                        return;
                    }
                    if (!result.IsValueValid)
                    {
                        return;
                    }
                    BelmeRixSecuritySettingsChangedEventArg eventArg = null;
                    // Security level and security mode are both decoded from the response's single
                    // SecurityLevel byte, each by its own MelreLinUtils helper. Both locals start
                    // at their enum default.
                    BelmeRixAutoSecurityLevel securityLevel = default(BelmeRixAutoSecurityLevel);
                    MelreLinUtils.TryGetSecurityLevelFromSecurityValue(result.Value.SecurityLevel.Value, out securityLevel);
                    BelmeRixAutoSecurityMode securityMode = default(BelmeRixAutoSecurityMode);
                    MelreLinUtils.TryGetSecurityModeFromSecurityValue(result.Value.SecurityLevel.Value, out securityMode);
                    BelmeRixAutoBondingModes bonding;
                    MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoBondingModes, byte>(result.Value.Bonding.Value, out bonding);
                    BelmeRixAutoPairingProperties pairingProperties;
                    byte encriptionKeysize = result.Value.EncryptionKeySize.Value;
                    // A direct cast accepts any byte, including combinations of pairing-property
                    // bits that the enum does not name.
                    pairingProperties = (BelmeRixAutoPairingProperties)result.Value.PairingProperties.Value;
                    // SecureConnectionOnlyMode is not part of this comparison. It is only copied
                    // into both snapshots, so its old and new values are always the same here.
                    if ((securityMode != m_securityMode) ||
                        (securityLevel != m_securityLevel) ||
                        (bonding != m_bonding) ||
                        (pairingProperties != m_pairingProperties) ||
                        (encriptionKeysize != m_encryptionKeySize))
                    {
                        // The old snapshot is taken before the five fields are overwritten. The
                        // new one is taken right after, and both are passed to the event.
                        BelmeRixSecuritySettingsChangedEventArg.Parameters oldParameters = new BelmeRixSecuritySettingsChangedEventArg.Parameters(m_bonding, m_securityMode, m_securityLevel, m_pairingProperties, SecureConnectionOnlyMode, m_encryptionKeySize);
                        m_bonding = bonding;
                        m_securityMode = securityMode;
                        m_securityLevel = securityLevel;
                        m_encryptionKeySize = encriptionKeysize;
                        m_pairingProperties = pairingProperties;
                        BelmeRixSecuritySettingsChangedEventArg.Parameters newParameters = new BelmeRixSecuritySettingsChangedEventArg.Parameters(m_bonding, m_securityMode, m_securityLevel, m_pairingProperties, SecureConnectionOnlyMode, m_encryptionKeySize);

                        eventArg = new BelmeRixSecuritySettingsChangedEventArg(oldParameters, newParameters);
                    }
                    if (eventArg != null)
                    {
                        OnDeviceSecurityChanged(eventArg);
                    }
                }, null, sync);
        }

        /// <summary>
        /// Sets a local address on the device. On completion it reads back only the address type
        /// that was just set, so the matching cache slot is refreshed and the other slot is left
        /// alone.
        /// </summary>
        public void SetLocalBdAddr(BelmeRixCmdSetLocalBDAddr info, bool sync)
        {
            Communicator.SetLocalBDAddress<object>(m_profile, info,
                delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.SetLocalBdAddrRequestName, err);
                        return;
                    }
                    if (result.IsRequestCompleted)
                    {
                        // The read-back command is built from the type of the address in the
                        // request, cast to a byte.
                        RefreshLocalBdAddr(new BelmeRixCmdGetLocalBDAddr(new BelmeRixByte((byte)info.LocalBDAddr.BluetoothDeviceAddressType)), false);
                    }
                }, null, sync);
        }

        /// <summary>
        /// Reads a local address of the requested type and stores it by the type the response
        /// reports. No change event is raised for addresses.
        /// </summary>
        public void RefreshLocalBdAddr(BelmeRixCmdGetLocalBDAddr info, bool sync)
        {
            Communicator.GetLocalBDAddress<object>(info,
                m_profile, delegate(BelmeRixCommandIoResult<BelmeRixEvtGetLocalBDAddrRsp, object> result, CyErr err)
                {
                    if (err.IsNotOk)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetLocalBdAddrRequestName, err);
                        return;
                    }
                    if (result.IsValueValid)
                    {
                        // Only PUBLIC and RANDOM responses update a slot. A response of any other
                        // type is dropped.
                        if (result.Value.LocalBDAddr.BluetoothDeviceAddressType == BelmeRixAutoBdAddrType.PUBLIC)
                        {
                            m_localPublicBdAddr = result.Value.LocalBDAddr;
                        }
                        else if (result.Value.LocalBDAddr.BluetoothDeviceAddressType == BelmeRixAutoBdAddrType.RANDOM)
                        {
                            m_localRandomBdAddr = result.Value.LocalBDAddr;
                        }
                    }
                }, null, sync);
        }

        /// <summary>
        /// On completion this refreshes the security keys rather than an address. The identity
        /// address is cached in SecurityKeyInfo.IdentityAddress.
        /// </summary>
        public void SetIdentityAddress(BelmeRixCmdSetIdentitiyAddress info, bool sync)
        {
            Communicator.SetIdentityAddress<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SetIdentityAddressRequestName, err);
                    return;
                }

                if (result.IsRequestCompleted)
                {
                    RefreshSecurityKeys(false);
                }
            }, null, sync);
        }

        /// <summary>
        /// Builds the exchange command from the connection handle and the current GattMtuSize. To
        /// request a different size, set GattMtuSize before calling.
        /// </summary>
        public void ExchangeGattMtuSize(object sender, ushort connectionHandle, bool sync)
        {
            ExchangeGattMtuSize(sender, new BelmeRixCmdExchangeGattMtuSize(new BelmeRixWord(connectionHandle), new BelmeRixWord(GattMtuSize)), sync);
        }

        /// <summary>
        /// The caller's sender, not m_profile, is what goes to the communicator as the first
        /// argument.
        /// </summary>
        public void ExchangeGattMtuSize(object sender, BelmeRixCmdExchangeGattMtuSize info, bool sync)
        {
            Communicator.ExchangeGattMtuSize<object>(sender, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtExchangeGattMtuSizeRsp, object> result, CyErr err)
            {
                if (err.IsNotOk)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ExchangeGattMtuSizeRequestName, err);
                    // On error the negotiated size falls back to 23 instead of keeping the
                    // previous value.
                    NegotiatedGattMtuSize = 23;
                    return;
                }

                // If there is no error and no valid value, the previous negotiated size stays.
                // That is 65535 if no exchange callback has run before.
                if (result.IsValueValid)
                {
                    NegotiatedGattMtuSize = result.Value.MtuSize.Value;
                }
            }, null, sync);
        }

        
        /// <summary>
        /// Asks the device to generate an address and passes it to BdAddrGenerated handlers. The
        /// local address caches are not changed.
        /// </summary>
        public void GenerateBdAddr(BelmeRixCmdGenerateBdAddr info, bool sync)
        {
            Communicator.GenerateBdAddr<object>(m_profile, info,
            delegate(BelmeRixCommandIoResult<BelmeRixEvtGenerateBdAddrRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GenerateBdAddrRequestName, err);
                    return;
                }

                if (result.IsValueValid)
                {
                    OnBdAddrGenerated(new BelmeRixBdAddrGeneratedEventArg(result.Value.GeneratedBdAddr));
                }

            }, null, sync);
        }

        /// <summary>
        /// Only reports errors. OOBSettings is not updated from the request, so OOBSettingsChanged
        /// does not fire here.
        /// </summary>
        public void SetOOBData(BelmeRixCmdSetOOBData info, bool sync)
        {
            Communicator.SetOOBData<object>(m_profile, info,
            delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SetOOBDataRequestName, err);
                    return;
                }
            }, null, sync);
        }

        /// <summary>
        /// Reads the local security keys and writes them into the existing SecurityKeyInfo object,
        /// field by field. Here the key flags come from the response byte. No event is raised.
        /// </summary>
        public void RefreshSecurityKeys(bool sync)
        {
            Communicator.GetLocalDeviceSecurityKeys<object>(m_profile, new BelmeRixCmdGetLocalDeviceSecurityKeys(),
            delegate(BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceSecurityKeysRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GetLocalDeviceSecurityKeyRequestName, err);
                    return;
                }

                if (err.IsOK)
                {
                    if (result.IsValueValid)
                    {
                        SecurityKeyInfo.LTK = result.Value.Ltk.Data;
                        SecurityKeyInfo.IRK = result.Value.Irk.Data;
                        SecurityKeyInfo.MasterID = result.Value.MId.Data;
                        SecurityKeyInfo.CSRK = result.Value.Csrk.Data;
                        SecurityKeyInfo.IdentityAddress = result.Value.IdAddr;
                        SecurityKeyInfo.KeyFlags = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag,byte>(result.Value.KeyFlags.Value);
                    }
                }
            }, null, sync);
        }
        /// <summary>
        /// Asks the device to generate keys, caches them in SecurityKeyInfo, and then raises
        /// KeysGenerated.
        /// </summary>
        public void GenerateAuthenticationKeys(BelmeRixCmdGenerateKeys info, bool sync)
        {
            Communicator.GenerateAuthenticationKeys<object>(m_profile, info,
            delegate(BelmeRixCommandIoResult<BelmeRixEvtGenerateKeysRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GenerateAuthenticationKeysRequestName, err);
                    return;
                }

                if (result.IsValueValid)
                {
                    SecurityKeyInfo.LTK = result.Value.Ltk.Data;
                    SecurityKeyInfo.IRK = result.Value.Irk.Data;
                    SecurityKeyInfo.MasterID = result.Value.MId.Data;
                    SecurityKeyInfo.CSRK = result.Value.Csrk.Data;
                    SecurityKeyInfo.IdentityAddress = result.Value.IdAddr;
                    // Unlike RefreshSecurityKeys, the key flags are taken from the request, not
                    // from the response.
                    SecurityKeyInfo.KeyFlags = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag, byte>(info.KeyFlags.Value);

                    // The event arguments are built only when a handler is attached. They are read
                    // from SecurityKeyInfo after the update above.
                    if (m_keysGenerated != null)
                    {
                        BelmeRixGeneratedKeysEventArg keysEvenArg = new BelmeRixGeneratedKeysEventArg(SecurityKeyInfo.LTK, SecurityKeyInfo.IRK, SecurityKeyInfo.CSRK,
                            SecurityKeyInfo.MasterID);
                        CyBasic.RaiseEvent(m_keysGenerated, this, keysEvenArg);
                    }
                }
            }, null, sync);
        }

        /// <summary>
        /// The callback does nothing. SecurityKeyInfo keeps its previous contents after this call,
        /// and no read-back is issued.
        /// </summary>
        public void SetAuthenticationKeys(BelmeRixCmdSetAuthenticationKeys info, bool sync)
        {
            Communicator.SetAuthenticationKeys<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
            }, null, sync);
        }

        /// <summary>
        /// Reads the transmit power for the channel group named in the request and stores it in the
        /// matching cached slot. No event is raised.
        /// </summary>
        public void GetTxPowerLevel(BelmeRixCmdGetTxPower info, Boolean sync)
        {
            Communicator.GetTxPower<object>(m_profile, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtGetTxPowerRsp, object> result, CyErr err)
            {
                if (err.IsNotOk)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GetTxPowerRequestName, err);
                    return;
                }

                BelmeRixAutoPowerLevel convertedVal;
                // A power byte that does not map to BelmeRixAutoPowerLevel is ignored, so the cached
                // level stays unchanged.
                if (result.IsValueValid &&
                MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoPowerLevel, byte>(result.Value.PowerLevel.Value,
                out convertedVal))
                {
                    // The slot is chosen by the request's channel group id, not by anything in the
                    // response. For example, 0x00 updates the advertising level, 0x01 the
                    // connection level, and 0x02 updates neither.
                    if (info.ChannelGroupId.Value == 0x00)
                    {
                        m_advChannelPowerLevel = convertedVal;
                    }
                    else if (info.ChannelGroupId.Value == 0x01)
                    {
                        m_connectionChannelPowerLevel = convertedVal;
                    }
                }

            }, null, sync);
        }

        /// <summary>
        /// Sets the transmit power. On completion it reads the level back for the same channel
        /// group, so the cache holds the value the device reports.
        /// </summary>
        public void SetTxPowerLevel(BelmeRixCmdSetTxPower info, bool sync)
        {
            Communicator.SetTxPower<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SetTxPowerRequestName, err);
                    return;
                }

                if (result.IsRequestCompleted)
                {
                    // The new get command reuses the request's ChannelGroupId object, so the
                    // read-back targets exactly the group that was set.
                    GetTxPowerLevel(new BelmeRixCmdGetTxPower(info.ChannelGroupId), false);
                }

            }, null, sync);
        }

        /// <summary>
        /// Sets the default data length. On completion it copies the requested suggested octets and
        /// time into DleSettings without a device read-back. The supported values are left
        /// unchanged.
        /// </summary>
        public void SetDefaultDleSettings(BelmeRixCmdSetDefaultDataLength info, bool sync)
        {
            Communicator.SetDefaultDataLength<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SetDefaultDataLengthSettingsRequestName, err);
                    return;
                }

                if (result.IsRequestCompleted)
                {
                    DleSettings.SuggestedMaxTxOctet = info.SuggestedMaxTxOctects.Value;
                    DleSettings.SuggestedMaxTxTime = info.SuggestedMaxTxTime.Value;
                }

            }, null, sync);
        }

        /// <summary>
        /// Reads the default data length settings. It writes all six suggested and supported values
        /// into DleSettings under m_lock, so the six values are written as one locked step.
        /// </summary>
        public void GetDefaultDataLengthSettings(Boolean sync)
        {
            Communicator.GetDefaultDataLength<object>(m_profile, new BelmeRixCmdGetDefaultDataLength(), delegate(BelmeRixCommandIoResult<BelmeRixEvtGetDataLengthRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GetDefaultDataLengthSettingRequestName, err);
                    return;
                }

                if(result.IsValueValid)
                {
                    lock(m_lock)
                    {
                        DleSettings.SuggestedMaxTxOctet = result.Value.SuggestedMaxTxOctets.Value;
                        DleSettings.SuggestedMaxTxTime = result.Value.SuggestedMaxTxTime.Value;
                        DleSettings.SupportedMaxTxOctet = result.Value.SupportedMaxTxOctets.Value;
                        DleSettings.SupportedMaxTxTime = result.Value.SupportedMaxTxTime.Value;
                        DleSettings.SupportedMaxRxOctet = result.Value.SupportedMaxRxOctets.Value;
                        DleSettings.SupportedMaxRxTime = result.Value.SupportedMaxRxTime.Value;
                    }
                }

            }, null, sync);
        }

        /// <summary>
        /// Asks the device to convert an octet count into a time. The outcome is delivered only
        /// through OctetToTimeConversionCompleted, on both the error and the success path.
        /// </summary>
        public void ConvertOctetToTime(BelmeRixCmdConvertOctetToTime info, bool sync)
        {
            Communicator.ConvertOctetToTime<object>(m_profile, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtConvertOctetToTimeRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.ConvertOctetToTimeRequestName, err);
                    // On error, handlers still get an event carrying the requested octet count and
                    // the error.
                    OnOctetToTimeConversionCompleted(new BelmeRixConvertOctetToTimeEventArg(info.Octects.Value, err));
                    return;
                }

                if(err.IsOK)
                {
                    // The success event carries the octet count from the response, which need not
                    // be the requested one, together with the converted time. A response with no
                    // error but no valid value raises no event.
                    if (result.IsValueValid)
                    {
                        OnOctetToTimeConversionCompleted(new BelmeRixConvertOctetToTimeEventArg(result.Value.Octects.Value, result.Value.Time.Value));
                    }
                }
            }, null, sync);
        }

        /// <summary>
        /// On completion this stores the requested control value in PrivacySettings, converted to
        /// BelmeRixAutoAddrResolutionControl. Nothing is read back from the device.
        /// </summary>
        public void SetAddressResolutionControl(BelmeRixCmdAddressResolutionControl info, bool sync)
        {
            Communicator.AddressResolutionControl<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.AddressResolutionControlRequestName, err);
                    return;
                }

                if (result.IsRequestCompleted)
                {
                    PrivacySettings.AddressResolutionControl = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAddrResolutionControl, byte>(info.Control.Value);
                }

            }, null, sync);
        }

        /// <summary>
        /// On completion this stores the requested timeout in seconds as
        /// PrivacySettings.RpaInterval. Nothing is read back from the device.
        /// </summary>
        public void SetRpaInterval(BelmeRixCmdSetResolvableAddressTimeout info, bool sync)
        {
            Communicator.SetResolvableAddressTimeout<object>(m_profile, info, delegate(BelmeRixCommandIoResult<object, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.SetRpaTimeoutIntervalRequestName, err);
                    return;
                }

                if (result.IsRequestCompleted)
                {
                    PrivacySettings.RpaInterval = info.TimeoutInSeconds.Value;
                }

            }, null, sync);
        }

        /// <summary>
        /// Generates secure-connection out-of-band data. It stores the request's random number
        /// together with the returned key and data, then signals completion with an event.
        /// </summary>
        public void GenerateSecureConnectionOOBData(BelmeRixCmdGenerateSecuredConnectionOobData info, bool sync)
        {
            Communicator.GenerateSecureConnectionOobData<object>(m_profile, info, delegate(BelmeRixCommandIoResult<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GenerateSecureConnectionOobDataRequestName, err);
                }
                else if (result.IsValueValid)
                {
                    // The random number comes from the request, while the key and data come from
                    // the response. Together they make one matching set in
                    // SecureConnectionSettings.
                    SecureConnectionSettings.RandomNumber = info.Rand.Data;
                    SecureConnectionSettings.OOBKey = result.Value.OobKey.Data;
                    SecureConnectionSettings.OOBData = result.Value.OobData.Data;                                
                }

                // Checked separately from the error branch. The event fires whenever the request
                // reports completion, so SecureConnectionSettings may still hold earlier data when
                // handlers run.
                if (result.IsRequestCompleted)
                {
                    CyBasic.RaiseEvent(m_secureConnectionOobDataGenerated, this, EventArgs.Empty);
                }

            }, null, sync);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Each raise helper checks its delegate for null before calling CyBasic.RaiseEvent.
        /// OnOctetToTimeConversionCompleted is the exception: it passes its field on without that
        /// check.
        /// </summary>
        private void OnConnectionParametersChanged(BelmeRixConnectionParametersChangedEventArg e)
        {
            if (m_connectionParametersChanged != null)
            {
                CyBasic.RaiseEvent(m_connectionParametersChanged, this, e);
            }
        }

        private void OnScanParametersChanged(BelmeRixScanParametersChangedEventArgs e)
        {
            if (m_scanParametersChanged != null)
            {
                CyBasic.RaiseEvent(m_scanParametersChanged, this, e);
            }
        }

        private void OnDeviceSecurityChanged(BelmeRixSecuritySettingsChangedEventArg e)
        {
            if (m_securitySettingsChanged != null)
            {
                CyBasic.RaiseEvent(m_securitySettingsChanged, this, e);
            }
        }

        /// <summary>
        /// Public, so code outside the class can raise DeviceIoCapabilitesChanged with any
        /// arguments. It does not touch the cached capabilities.
        /// </summary>
        public void OnDeviceIoCapabilitesChanged(BelmeRixDeviceIoCapabilitiesChangedEventArg e)
        {
            if (m_deviceIoCapabilitiesChanged != null)
            {
                CyBasic.RaiseEvent(m_deviceIoCapabilitiesChanged, this, e);
            }
        }

        private void OnBdAddrGenerated(BelmeRixBdAddrGeneratedEventArg e)
        {
            if (m_bdAddrGenerated != null)
            {
                CyBasic.RaiseEvent(m_bdAddrGenerated, this, e);
            }
        }

        /// <summary>
        /// Hands the delegate field straight to CyBasic.RaiseEvent, with no null check of its own.
        /// </summary>
        private void OnOctetToTimeConversionCompleted(BelmeRixConvertOctetToTimeEventArg e)
        {
            CyBasic.RaiseEvent(m_octetToTimeConversionCompleted, this, e);
        }
        #endregion Private Methods

        #region Internal Methods
        /// <summary>
        /// Returns a new automation proxy on every call. The proxy is built from the profile, not
        /// from this instance.
        /// </summary>
        internal IBelmeRixAutoTargetGAPSettings CreateAutomationProxy()
        {
            return new RensaTor.Profiles.GenericProfile.Automation.BelmeRixAutoMasterGapSettings(m_profile);
        }
        #endregion //Internal Methods
    }
}
