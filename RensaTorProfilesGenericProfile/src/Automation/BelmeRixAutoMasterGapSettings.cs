using System;
using System.Linq;
using RensaTor.Framework.Automation;
using RensaTor.Common.Hardware;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    /// <summary>
    /// Automation view of the central's GAP settings. Getters read the profile's cached
    /// MasterGapSettings. Most setters build a full command and send it to the dongle, and a few
    /// write the cached settings only.
    /// </summary>
    internal class BelmeRixAutoMasterGapSettings : BelmeRixAutoBase, IBelmeRixAutoTargetGAPSettings
    {
        /// <summary>
        /// Held weakly so this automation wrapper does not keep the profile alive. Every member
        /// gets the profile through GetGenericProfile, which throws once the profile has been
        /// collected.
        /// </summary>
        private WeakReference m_profile;
        private BelmeRixAutoBdAddrGeneratedCallback m_bdAddrGeneratedCb;
        private readonly object m_lock = new object();
        
        public BelmeRixAutoMasterGapSettings( CyneRen profile )
        {
            m_profile = new WeakReference(profile);
            m_bdAddrGeneratedCb = null;
        }

        /// <summary>
        /// Gets the generic profile or throws an exception if it has been disposed
        /// </summary>
        /// <returns></returns>
        private CyneRen GetGenericProfile()
        {
            // Every getter and setter goes through this check, so any use after the profile is
            // disposed fails with this message instead of a null reference.
            return Strong<CyneRen>(m_profile, "Attempt to access the generic profile object after it has been disposed");
        }
        /// <summary>
        /// Fires when the generate BdAddr command response has been received
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void profile_BdAddrGenerated(object sender, BelmeRixGeneratedBdAddrEventArgs e)
        {
            CyneRen profile = GetGenericProfile();
            // Unsubscribes before invoking the callback, so one generate request produces at most
            // one callback, and later BdAddrGenerated events from the profile do not reach this
            // handler.
            profile.BdAddrGenerated -= profile_BdAddrGenerated;

            BelmeRixAutoBdAddrGeneratedCallback cb = null;
            lock (m_lock)
            {
                cb = m_bdAddrGeneratedCb;
            }

            // Copies the callback under the lock and invokes it outside, so a caller-supplied
            // callback never runs while the lock is held and cannot deadlock against another call
            // that takes it.
            if (!object.ReferenceEquals(cb, null))
            {
                cb(e.GeneratedBdAddr);
            }

            // Cleared after the callback returns. If another GeneratedBdAddr call stored a new
            // callback while this one ran, that newer callback is also wiped here.
            lock(m_lock)
            {
                m_bdAddrGeneratedCb = null;
            }
        }
        /// <summary>
        /// Minimum connection interval
        /// </summary>
        public ushort MinimumConnectionInterval
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.MinimumConnectionInterval; }); } }
        /// <summary>
        /// Maximum connection interval
        /// </summary>
        public ushort MaximumConnectionInterval
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.MaximumConnectionInterval; }); } }
        /// <summary>
        /// Slave latency
        /// </summary>
        public ushort SlaveLatency
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SlaveLatency; }); } }
        /// <summary>
        /// Connection supervision timeout
        /// </summary>
        public ushort ConnectionSupervisionTimeout
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionSupervisionTimeout; }); } }
        /// <summary>
        /// Determines whether the white list will be used or not and whether to filter anonymous and directed advertisements 
        /// </summary>
        public BelmeRixAutoConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy
        { get { return SafeCallCustom<BelmeRixAutoConnectionInitiatorFilterPolicy>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionInitiatorFilterPolicy; }); } }
        /// <summary>
        /// Determines whether to use the public address or a random address assigned by the master
        /// </summary>
        public BelmeRixAutoOwnBdAddrType ConnectionInitiatorBdAddrType
        { get { return SafeCallCustom<BelmeRixAutoOwnBdAddrType>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionInitiatorBdAddrType; }); } }
        /// <summary>
        /// Minimum CE length
        /// </summary>
        public ushort MinimumCeLength
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.MinimumCeLength; }); } }
        /// <summary>
        /// Maximum CE length
        /// </summary>
        public ushort MaximumCeLength
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.MaximumCeLength; }); } }
        /// <summary>
        /// Connection scan interval
        /// </summary>
        public ushort ConnectionScanInterval
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionScanInterval; }); } }
        /// <summary>
        /// Connection scan window
        /// </summary>
        public ushort ConnectionScanWindow
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionScanWindow; }); } }
        /// <summary>
        /// Scan type
        /// </summary>
        public BelmeRixAutoScanType ScanType
        { 
            get { return SafeCallCustom<BelmeRixAutoScanType>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanType; }); } 
            set 
            {
                // The scan command carries every scan field, so changing one field resends all the
                // others with the values currently read from the profile. Each of those reads is a
                // separate call, so a change made between them can produce a mixed set.
                BelmeRixAutoScanParametersInfo info = new BelmeRixAutoScanParametersInfo(value, this.ScanInterval, this.ScanWindow, this.ScanOwnBdAddrType, this.ScanInitiatorFilterPolicy,
                                                                                    this.ScanProcedureType, this.ScanTimeout, this.ScanDuplicateFilterPolicy);
                this.SetScanParameters(info);
            } 
        }
        /// <summary>
        /// Scan interval
        /// </summary>
        public ushort ScanInterval
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanInterval; }); } }
        /// <summary>
        /// Scan window
        /// </summary>
        public ushort ScanWindow
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanWindow; }); } }
        /// <summary>
        /// Determines whether to use a Public or Random address
        /// </summary>
        public BelmeRixAutoOwnBdAddrType ScanOwnBdAddrType
        { get { return SafeCallCustom<BelmeRixAutoOwnBdAddrType>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanOwnBdAddrType; }); } }
        /// <summary>
        /// Scan initiator filter policy
        /// </summary>
        public BelmeRixAutoScanInitiatorFilterPolicy ScanInitiatorFilterPolicy
        { get { return SafeCallCustom<BelmeRixAutoScanInitiatorFilterPolicy>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanInitiatorFilterPolicy; }); } }
        /// <summary>
        /// Type of advertisements that are picked up on the listen pipe
        /// </summary>
        public BelmeRixAutoDiscoveryType ScanProcedureType
        { get { return SafeCallCustom<BelmeRixAutoDiscoveryType>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanProcedureType; }); } }
        /// <summary>
        /// Scan timeout
        /// </summary>
        public ushort ScanTimeout
        { get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanTimeout; }); } }
        /// <summary>
        /// Duplication filtering policy
        /// </summary>
        public BelmeRixAutoScanDuplicateFilterPolicy ScanDuplicateFilterPolicy
        { get { return SafeCallCustom<BelmeRixAutoScanDuplicateFilterPolicy>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ScanDuplicateFilteringPolicy; }); } }
        /// <summary>
        /// Security mode
        /// </summary>
        public BelmeRixAutoSecurityMode SecurityMode
        { get { return SafeCallCustom<BelmeRixAutoSecurityMode>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SecurityMode; }); } }
        /// <summary>
        /// Security level
        /// </summary>
        public BelmeRixAutoSecurityLevel SecurityLevel
        { get { return SafeCallCustom<BelmeRixAutoSecurityLevel>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SecurityLevel; }); }
          set { SafeCallAutomationThread(() => { CyneRen profile = GetGenericProfile();
              // The security command needs the mode, bonding, key size, pairing properties and
              // secure-connection flag as well, so all of them are read back from the current
              // settings and only the level changes. The fourth byte is always sent as 0.
              profile.SetDeviceSecurity( new BelmeRixCmdSetLocalDeviceSecurity(new BelmeRixByte( MelreLinUtils.GetSecurityValue(this.SecurityMode, value)), new BelmeRixByte((byte) this.BondingMode),
                                                                            new BelmeRixByte(this.EncryptionKeySize), new BelmeRixByte(0),
                                                                            new BelmeRixByte((byte) this.PairingProperties), new BelmeRixByte((byte) (this.SecureConnectionOnlyMode ? 1 : 0))), true); 
              return BelmeRixAutoErr.OK;});
          }
        }
        /// <summary>
        /// Bonding mode
        /// </summary>
        public BelmeRixAutoBondingModes BondingMode
        { get { return SafeCallCustom<BelmeRixAutoBondingModes>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.Bonding; }); } }
        /// <summary>
        /// Encryption key size
        /// </summary>
        public byte EncryptionKeySize
        { get { return SafeCallCustom<byte>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.EncryptionKeySize; }); } }
        /// <summary>
        /// Pairing properties settings
        /// </summary>
        public BelmeRixAutoPairingProperties PairingProperties
        { get { return SafeCallCustom<BelmeRixAutoPairingProperties>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.PairingProperties; }); } }
        /// <summary>
        /// Indicates whether to require that all encrypted sessions use a secure connection
        /// </summary>
        public bool SecureConnectionOnlyMode
        { get { return SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SecureConnectionOnlyMode; }); } }
        /// <summary>
        /// The device IO capabilities
        /// </summary>
        public BelmeRixAutoDeviceIoCapabilities IoCapabilities
        { 
            get { return SafeCallCustom<BelmeRixAutoDeviceIoCapabilities>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.DeviceIoCapabilities; }); }
            // Sends the IO capabilities command to the dongle. The getter keeps returning the
            // cached MasterGapSettings value until the profile updates it.
            set { SafeCallAutomationThread(() => { CyneRen profile = GetGenericProfile(); profile.SetDeviceIoCapabilities(new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)value)), true); return BelmeRixAutoErr.OK;}); }
        }
        /// <summary>
        /// The local public BD Address
        /// </summary>
        public ulong LocalPublicBdAddr
        {
            get { return SafeCallCustom<ulong>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.LocalPublicBdAddr.BluetoothDeviceAddress; }); }
        }
        /// <summary>
        /// The local random bd address
        /// </summary>
        public ulong LocalRandomBdAddr
        {
            get { return SafeCallCustom<ulong>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress; }); }
        }
        /// <summary>
        /// GATT MTU size in bytes
        /// </summary>
        public ushort GattMtuSize
        {
            get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.GattMtuSize; }); }
            // Unlike the command-based setters, this writes only the cached setting and sends
            // nothing to the dongle. SafeCallCustom is used here only to wrap the write.
            set { SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); profile.MasterGapSettings.GattMtuSize = value; return value; }); }
        }
        /// <summary>
        /// Enable GATT MTU exchange
        /// </summary>
        public bool EnableGattMtuExchange
        {
            get { return SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.EnableGattMtuExchange; }); }
            // Only the cached setting changes. No command goes to the dongle here.
            set { SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); profile.MasterGapSettings.EnableGattMtuExchange = value; return value; }); }
        }
        /// <summary>
        /// Negotiated GATT MTU in bytes
        /// </summary>
        public ushort NegotiatedGattMtuSize
        {
            get { return SafeCallCustom<ushort>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.NegotiatedGattMtuSize; }); }
        }
        /// <summary>
        /// Automatically accept or reject L2CAP connection parameter update request event
        /// </summary>
        public bool AutoL2CapConnectionParameterUpdateResponse
        {
            get { return SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse; }); }
            // Only the cached setting changes, and it is used when a connection parameter update
            // request is handled.
            set { SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); profile.MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse = value; return value; }); }
        }
        /// <summary>
        /// Response on L2CAP connection parameter update request event
        /// </summary>
        public BelmeRixAutoUpdateConnectionParametersResponse L2CapConnectionParameterUpdateResponse
        {
            get { return SafeCallCustom<BelmeRixAutoUpdateConnectionParametersResponse>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.L2CapConnectionParameterUpdateResponse; }); }
            // Stored response used when AutoL2CapConnectionParameterUpdateResponse applies. Only
            // the cached setting changes.
            set { SafeCallCustom<BelmeRixAutoUpdateConnectionParametersResponse>(() => { CyneRen profile = GetGenericProfile(); profile.MasterGapSettings.L2CapConnectionParameterUpdateResponse = value; return value; }); }
        }
        /// <summary>
        /// Automatically accept or reject read device name attribute event
        /// </summary>
        public bool AutoReadDeviceNameAttribute
        {
            get { return SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.AutoReadDeviceNameAttribute; }); }
            // Only the cached setting changes. No command is sent.
            set { SafeCallCustom<bool>(() => { CyneRen profile = GetGenericProfile(); profile.MasterGapSettings.AutoReadDeviceNameAttribute = value; return value; }); }
        }
        /// <summary>
        /// Advertisement Channel Power Level
        /// </summary>
        public BelmeRixAutoPowerLevel AdvChannelPowerLevel
        {
            get { return SafeCallCustom<BelmeRixAutoPowerLevel>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.AdvChannelPowerLevel; }); }
        }
        /// <summary>
        /// Connection Channel Power Level
        /// </summary>
        public BelmeRixAutoPowerLevel ConnectionChannelPowerLevel
        {
            get { return SafeCallCustom<BelmeRixAutoPowerLevel>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.ConnectionChannelPowerLevel; }); }
        }
        /// <summary>
        /// BLE v4.2 DLE settings
        /// </summary>
        public IBelmeRixAutoDleSettings DleSettings
        {
            get { return SafeCallCustom<IBelmeRixAutoDleSettings>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.DleSettings; }); }
        }
        /// <summary>
        /// BLE v4.2 Privacy Settings
        /// </summary>
        public IBelmeRixAutoPrivacySettings PrivacySettings
        {
            get { return SafeCallCustom<IBelmeRixAutoPrivacySettings>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.PrivacySettings; }); }
        }
        /// <summary>
        /// BLE v4.2 Secure Connection Commands Settings
        /// </summary>
        public IBelmeRixAutoSecureConnectionSettings SecureConnectionSettings
        {
            get { return SafeCallCustom<IBelmeRixAutoSecureConnectionSettings>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SecureConnectionSettings; }); }
        }
        /// <summary>
        /// BLE v4.2 Secure Connection OOB Data
        /// </summary>
        public IBelmeRixAutoOOBSettings OOBSettings
        {
            get { return SafeCallCustom<IBelmeRixAutoOOBSettings>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.OOBSettings; }); }
        }
        /// <summary>
        /// Host security keys
        /// </summary>
        public IBelmeRixAutoSecurityKeyInfo SecurityKeys
        {
            get { return SafeCallCustom<IBelmeRixAutoSecurityKeyInfo>(() => { CyneRen profile = GetGenericProfile(); return profile.MasterGapSettings.SecurityKeyInfo; }); }
        }
        /// <summary>
        /// Set the connection parameters minimum and maximum interval
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        public BelmeRixAutoErr SetConnectionInterval(ushort minimum, ushort maximum)
        {
            // The connection command sets every field at once, so the fields not being changed are
            // read from the current settings. This method, SetSlaveLatency and
            // SetConnectionSupervisionTimeout differ only in which argument replaces a current
            // value.
            BelmeRixAutoConnectionParametersInfo info = new BelmeRixAutoConnectionParametersInfo(minimum, maximum, MinimumCeLength, MaximumCeLength, ConnectionInitiatorFilterPolicy, 
                                                        ConnectionInitiatorBdAddrType, SlaveLatency, ConnectionSupervisionTimeout,
                                                        ConnectionScanInterval, ConnectionScanWindow);
            return this.SetConnectionParameters(info);
        }
        /// <summary>
        /// Set the slave latency
        /// </summary>
        /// <param name="latency"></param>
        public BelmeRixAutoErr SetSlaveLatency(ushort latency)
        {
            BelmeRixAutoConnectionParametersInfo info = new BelmeRixAutoConnectionParametersInfo(MinimumConnectionInterval, MaximumConnectionInterval, MinimumCeLength, MaximumCeLength, ConnectionInitiatorFilterPolicy,
                                                        ConnectionInitiatorBdAddrType, latency, ConnectionSupervisionTimeout,
                                                        ConnectionScanInterval, ConnectionScanWindow);
            return this.SetConnectionParameters(info);
        }
        /// <summary>
        /// Set the connection supervision timeout multiplier
        /// </summary>
        /// <param name="timeoutMultiplier"></param>
        public BelmeRixAutoErr SetConnectionSupervisionTimeout(ushort timeoutMultiplier)
        {
            BelmeRixAutoConnectionParametersInfo info = new BelmeRixAutoConnectionParametersInfo(MinimumConnectionInterval, MaximumConnectionInterval, MinimumCeLength, MaximumCeLength, ConnectionInitiatorFilterPolicy,
                                                        ConnectionInitiatorBdAddrType, SlaveLatency, timeoutMultiplier,
                                                        ConnectionScanInterval, ConnectionScanWindow);
            return this.SetConnectionParameters(info);
        }
        /// <summary>
        /// Set the scan interval
        /// </summary>
        /// <param name="interval"></param>
        public BelmeRixAutoErr SetScanInterval(ushort interval)
        {
            // As with the ScanType setter, the other scan fields are resent with their current
            // values so that only the interval changes.
            BelmeRixAutoScanParametersInfo info = new BelmeRixAutoScanParametersInfo(ScanType, interval, ScanWindow, ScanOwnBdAddrType, ScanInitiatorFilterPolicy,
                                                                                ScanProcedureType, ScanTimeout, ScanDuplicateFilterPolicy);
            return SetScanParameters(info);
        }
        /// <summary>
        /// Set the scan window
        /// </summary>
        /// <param name="window"></param>
        public BelmeRixAutoErr SetScanWindow(ushort window)
        {
            BelmeRixAutoScanParametersInfo info = new BelmeRixAutoScanParametersInfo(ScanType, ScanInterval, window, ScanOwnBdAddrType, ScanInitiatorFilterPolicy,
                                                                                ScanProcedureType, ScanTimeout, ScanDuplicateFilterPolicy);
            return SetScanParameters(info);
        }
        
        /// <summary>
        /// Set the BLE connection parameters according to the specified description - Uses BelmeRixCmdSetConnectionParameters
        /// </summary>
        /// <param name="info"></param>
        public BelmeRixAutoErr SetConnectionParameters(BelmeRixAutoConnectionParametersInfo info)
        {
            return this.SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();

                // The peer address is sent as a public all-zero placeholder. The own-address type
                // comes from info.ConnectionInitiatorBdAddrType.
                BelmeRixCmdSetConnectionParameters cmdSetConnectionParams
                    = new BelmeRixCmdSetConnectionParameters(new BelmeRixWord(info.ConnectionScanInterval), new BelmeRixWord(info.ConnectionScanWindow), new BelmeRixByte((byte)info.ConnectionInitiatorFilterPolicy),
                        new BelmeRixBdAddr(BelmeRixAutoBdAddrType.Public, 0), new BelmeRixByte((byte)info.ConnectionInitiatorBdAddrType),
                        new BelmeRixWord(info.MinimumConnectionInterval), new BelmeRixWord(info.MaximumConnectionInterval), new BelmeRixWord(info.SlaveLatency), new BelmeRixWord(info.ConnectionSupervisionTimeout),
                        new BelmeRixWord(info.MinimumCeLength), new BelmeRixWord(info.MaximumCeLength));
                // no need to send the public bd addr as the hardware will use the public one unless you're using a random one
                profile.SetConnectionParameters(cmdSetConnectionParams, true);
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// Sets the scan parameters according to the specifications provided using the BelmeRixCmdSetScanParameters
        /// </summary>
        /// <param name="info"></param>
        public BelmeRixAutoErr SetScanParameters(BelmeRixAutoScanParametersInfo info)
        {
            return this.SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();

                // The argument order here follows the command's field order, which differs from
                // the order in BelmeRixAutoScanParametersInfo. The procedure type comes first.
                BelmeRixCmdSetScanParameters cmdSetScanParams = new BelmeRixCmdSetScanParameters(new BelmeRixByte((byte)info.ScanProcedureType), new BelmeRixByte((byte)info.ScanType), new BelmeRixWord(info.ScanInterval),
                                                                    new BelmeRixWord(info.ScanWindow), new BelmeRixByte((byte)info.ScanOwnBdAddrType), new BelmeRixByte((byte)info.ScanInitiatorFilterPolicy), 
                                                                    new BelmeRixWord(info.ScanTimeout), new BelmeRixByte((byte)info.ScanDuplicateFilterPolicy));
                profile.SetScanParameters(cmdSetScanParams, true);
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// Sets the device's security requirements using the BelmeRixCmdSetLocalDeviceSecurity command
        /// </summary>
        /// <param name="info"></param>
        public BelmeRixAutoErr SetDeviceSecurityParameters(BelmeRixAutoDeviceSecurityInfo info)
        {
            return this.SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();
                // Runs the IoCapabilities setter, which queues its own command, before the
                // security command, so the IO capabilities are sent first. The
                // secure-connection-only flag is taken from the current setting, not from info.
                this.IoCapabilities = info.DeviceIoCapabilities;
                profile.SetDeviceSecurity(new BelmeRixCmdSetLocalDeviceSecurity(new BelmeRixByte(MelreLinUtils.GetSecurityValue(info.SecurityMode, info.SecurityLevel)), new BelmeRixByte((byte)info.BondingMode),
                    new BelmeRixByte(info.EncryptionKeySize), new BelmeRixByte(0), new BelmeRixByte((byte)info.PairingProperties), new BelmeRixByte((byte)(this.SecureConnectionOnlyMode ? 1 : 0))), true);
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// Generates a BD address based on the parameters provided using the BelmeRixCmdGenerateBdAddr command
        /// </summary>
        /// <param name="info"></param>
        public BelmeRixAutoErr GeneratedBdAddr(BelmeRixAutoGenerateBdAddrInfo info)
        {
            // The callback is stored before the command is sent, so a response that arrives
            // quickly still finds it. Only one callback is held at a time, and a second call
            // before the first response replaces the first callback.
            lock (m_lock)
            {
                m_bdAddrGeneratedCb = info.Cb;
            }

            // Unlike the other setters this uses SafeCall rather than SafeCallAutomationThread,
            // and the result reaches the caller only through the stored callback when
            // BdAddrGenerated fires.
            return SafeCall(() =>
            {
                CyneRen profile = GetGenericProfile();
                // Each call adds one more subscription. The handler removes a single subscription
                // per event, so a subscription left over from a call whose response never came can
                // cause an extra invocation on a later response.
                profile.BdAddrGenerated += profile_BdAddrGenerated;
                // The IRK is taken from the profile's current security key info, so keys generated
                // earlier through GenerateSecurityKeys decide which address is produced.
                profile.GenerateBdAddr(new BelmeRixCmdGenerateBdAddr(new BelmeRixByte((byte)info.BdAddrType), new BelmeRixData<byte>(profile.MasterGapSettings.SecurityKeyInfo.IRK)));
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// Sets the local bd address using the BelmeRixCmdSetLocalBDAddr command
        /// </summary>
        /// <param name="addrType"></param>
        /// <param name="bdAddr"></param>
        public BelmeRixAutoErr SetLocalBdAddr(BelmeRixAutoBdAddrType addrType, ulong bdAddr)
        {
            return SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();
                profile.SetLocalBdAddr(new BelmeRixCmdSetLocalBDAddr(new BelmeRixBdAddr(addrType, bdAddr)), true);
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// Restores the gap settings to its default values
        /// </summary>
        public BelmeRixAutoErr SetDefaultSettings()
        {
            return SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();
                // Restores the defaults in the profile and then applies them to the dongle.
                // Reversing these two calls would apply the old settings.
                profile.RestoreMasterGapConfigDefaults();
                profile.ApplyProfileConfigSettings(true);
                return BelmeRixAutoErr.OK;
            });
        }
        /// <summary>
        /// Configures the power level for the specified channel group
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="powerLevel"></param>
        public BelmeRixAutoErr SetTxPowerLevel(BelmeRixAutoChannelGroupId channelID, BelmeRixAutoPowerLevel powerLevel)
        {
            return SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();
                // Enum values are cast straight to bytes, so the enum values must match the
                // dongle's encoding for channel group and power level.
                profile.SetTxPower(new BelmeRixCmdSetTxPower(new BelmeRixByte((byte)channelID), new BelmeRixByte((byte)powerLevel)), true);
                return BelmeRixAutoErr.OK;
            });
        }
        /// <summary>
        /// Sends the generate keys command to the BLE device
        /// </summary>
        /// <param name="flag"></param>
        public BelmeRixAutoErr GenerateSecurityKeys(BelmeRixAutoAuthenticationKeyFlag flag)
        {
            return SafeCallAutomationThread(() =>
            {
                CyneRen profile = GetGenericProfile();
                profile.GenerateSecurityKeys(new BelmeRixCmdGenerateKeys( new BelmeRixByte((byte)flag)), true);
                return BelmeRixAutoErr.OK;
            });
        }

        /// <summary>
        /// BLE v4.2 Enable or disable address resolution
        /// </summary>
        /// <param name="enable"></param>
        public BelmeRixAutoErr SetAddressResolutionControl(bool enable)
        {
            return SafeCallAutomationThread(() =>
            {
                BelmeRixAutoErr ret = BelmeRixAutoErr.OK;
                CyneRen profile = GetGenericProfile();
                // The privacy and secure-connection commands exist only on the 4.2 profile. Older
                // profiles get an error result back instead of an exception.
                CyneRen4Dot2 profile4Dot2 = (profile as CyneRen4Dot2);
                if (profile4Dot2 != null)
                {
                    // The flag is sent as 1 for enable and 0 for disable.
                    profile4Dot2.SetAddressResolutionControl(new BelmeRixCmdAddressResolutionControl(new BelmeRixByte((byte)(enable ? 1 : 0))), true);
                }
                else
                {
                    ret = new BelmeRixAutoErr("This command is supported only in BLE v4.2 and higher");
                }
                return ret;
            });
        }

        /// <summary>
        /// BLE v4.2 Set RPA timeout interval
        /// </summary>
        /// <param name="timeInSeconds"></param>
        public BelmeRixAutoErr SetRpaTimeoutInterval(ushort timeInSeconds)
        {
            return SafeCallAutomationThread(() =>
            {
                BelmeRixAutoErr ret = BelmeRixAutoErr.OK;
                CyneRen profile = GetGenericProfile();
                CyneRen4Dot2 profile4Dot2 = (profile as CyneRen4Dot2);
                if (profile4Dot2 != null)
                {
                    // The interval goes out as a 16-bit word in seconds, so the full ushort range
                    // is passed without any check here.
                    profile4Dot2.SetRpaTimeoutInterval(new BelmeRixCmdSetResolvableAddressTimeout(new BelmeRixWord(timeInSeconds)), true);
                }
                else
                {
                    ret = new BelmeRixAutoErr("This command is supported only in BLE v4.2 and higher");
                }
                return ret;
            });
        }

        /// <summary>
        /// BLE v4.2 Generates the secure connection OOB data
        /// </summary>
        public BelmeRixAutoErr GenerateSecureConnectionOobData()
        {
            return SafeCallAutomationThread(() =>
            {
                // The error value is set only on the pre-4.2 path. A successful send returns OK
                // even though the OOB data arrives later.
                BelmeRixAutoErr ret = BelmeRixAutoErr.OK;
                CyneRen profile = GetGenericProfile();
                CyneRen4Dot2 profile4Dot2 = (profile as CyneRen4Dot2);
                if (profile4Dot2 != null)
                {
                    // any 16 byte random number will work - randomize a Guid and get the bytes from it
                    profile4Dot2.GenerateSecureConnectionOobData(new BelmeRixCmdGenerateSecuredConnectionOobData(new BelmeRixData<byte>(Guid.NewGuid().ToByteArray())), true);
                }
                else
                {
                    ret = new BelmeRixAutoErr("This command is supported only in BLE v4.2 and higher");
                }
                return ret;
            });
        }
    }
}
