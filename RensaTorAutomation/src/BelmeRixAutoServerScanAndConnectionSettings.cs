/*
 * Holds the local settings for scanning, connecting, security, address, power and GATT MTU, with
 * read-only views of DLE, privacy, secure connection, OOB and key data. Most values have only
 * getters and are changed through the Set and Generate methods, each of which returns a
 * BelmeRixAutoErr. A few values, such as ScanType, SecurityLevel, IoCapabilities, the GATT MTU
 * options and the L2CAP update response choices, have direct setters instead.
 */
using System;

namespace RensaTor.Automation
{
    public interface IBelmeRixAutoTargetGAPSettings
    {
        UInt16 MinimumConnectionInterval { get; }
        UInt16 MaximumConnectionInterval { get; }
        UInt16 SlaveLatency { get; }
        UInt16 ConnectionSupervisionTimeout { get; }
        BelmeRixAutoConnectionInitiatorFilterPolicy ConnectionInitiatorFilterPolicy { get; }
        BelmeRixAutoOwnBdAddrType ConnectionInitiatorBdAddrType { get; }
        UInt16 MinimumCeLength { get; }
        UInt16 ConnectionScanInterval { get; }
        UInt16 ConnectionScanWindow { get; }
        UInt16 MaximumCeLength { get; }
        BelmeRixAutoScanType ScanType { get; set; }
        UInt16 ScanInterval { get; }
        UInt16 ScanWindow { get; }
        BelmeRixAutoOwnBdAddrType ScanOwnBdAddrType { get; }
        BelmeRixAutoScanInitiatorFilterPolicy ScanInitiatorFilterPolicy { get; }
        BelmeRixAutoDiscoveryType ScanProcedureType { get; }
        UInt16 ScanTimeout { get; }
        BelmeRixAutoScanDuplicateFilterPolicy ScanDuplicateFilterPolicy { get; }
        BelmeRixAutoSecurityMode SecurityMode { get; }
        BelmeRixAutoSecurityLevel SecurityLevel { get; set; }
        BelmeRixAutoBondingModes BondingMode { get; }
        BelmeRixAutoPairingProperties PairingProperties { get; }
        Boolean SecureConnectionOnlyMode { get; }
        BelmeRixAutoDeviceIoCapabilities IoCapabilities { get; set; }
        Byte EncryptionKeySize { get; }
        UInt64 LocalPublicBdAddr { get; }
        UInt64 LocalRandomBdAddr { get; }
        /// <summary>
        /// GattMtuSize and EnableGattMtuExchange can be set, while NegotiatedGattMtuSize has only a
        /// getter.
        /// </summary>
        UInt16 GattMtuSize { get; set; }
        Boolean EnableGattMtuExchange { get; set; }
        UInt16 NegotiatedGattMtuSize { get; }
        Boolean AutoL2CapConnectionParameterUpdateResponse { get; set; }
        BelmeRixAutoUpdateConnectionParametersResponse L2CapConnectionParameterUpdateResponse { get; set; }
        Boolean AutoReadDeviceNameAttribute { get; set; }
        BelmeRixAutoPowerLevel AdvChannelPowerLevel { get; }
        BelmeRixAutoPowerLevel ConnectionChannelPowerLevel { get; }
        IBelmeRixAutoDleSettings DleSettings { get; }
        IBelmeRixAutoPrivacySettings PrivacySettings { get; }
        IBelmeRixAutoSecureConnectionSettings SecureConnectionSettings { get; }
        IBelmeRixAutoOOBSettings OOBSettings { get; }
        IBelmeRixAutoSecurityKeyInfo SecurityKeys { get; }
        /// <summary>
        /// The minimum and maximum connection intervals have no setters of their own; both change
        /// together through this call.
        /// </summary>
        BelmeRixAutoErr SetConnectionInterval(UInt16 minimum, UInt16 maximum);
        BelmeRixAutoErr SetSlaveLatency(UInt16 latency);
        BelmeRixAutoErr SetConnectionSupervisionTimeout(UInt16 timeoutMultiplier);
        BelmeRixAutoErr SetScanInterval(UInt16 interval);
        BelmeRixAutoErr SetScanWindow(UInt16 window);
        BelmeRixAutoErr SetConnectionParameters(BelmeRixAutoConnectionParametersInfo info);
        BelmeRixAutoErr SetScanParameters(BelmeRixAutoScanParametersInfo info);
        BelmeRixAutoErr SetDeviceSecurityParameters(BelmeRixAutoDeviceSecurityInfo info);
        /// <summary>
        /// The local public and random addresses are UInt64 getters. They can be set directly by
        /// type through SetLocalBdAddr or produced from an info struct through GeneratedBdAddr.
        /// </summary>
        BelmeRixAutoErr GeneratedBdAddr(BelmeRixAutoGenerateBdAddrInfo info);
        BelmeRixAutoErr SetLocalBdAddr(BelmeRixAutoBdAddrType addrType, UInt64 bdAddr);
        BelmeRixAutoErr SetTxPowerLevel(BelmeRixAutoChannelGroupId channelID, BelmeRixAutoPowerLevel powerLevel);
        /// <summary>
        /// The flag's type is the same as SecurityKeys.KeyFlags, so one type describes both the
        /// request and the keys that are held.
        /// </summary>
        BelmeRixAutoErr GenerateSecurityKeys(BelmeRixAutoAuthenticationKeyFlag flag);
        BelmeRixAutoErr SetAddressResolutionControl(Boolean enable);
        BelmeRixAutoErr SetRpaTimeoutInterval(UInt16 timeInSeconds);
        BelmeRixAutoErr GenerateSecureConnectionOobData();
        BelmeRixAutoErr SetDefaultSettings();
    }

    /// <summary>
    /// AddressResolutionControl here is a BelmeRixAutoAddrResolutionControl, while
    /// SetAddressResolutionControl on the GAP settings takes a Boolean, so the value set and the
    /// value read back are of different types.
    /// </summary>
    public interface IBelmeRixAutoPrivacySettings
    {
        BelmeRixAutoAddrResolutionControl AddressResolutionControl { get; }
        UInt16 RpaInterval { get; }
    }
    
    public interface IBelmeRixAutoOOBSettings
    {
        BelmeRixAutoOOBFlag OOBFlag { get; }
        Byte[] OOBKey { get; }
        Byte[] OOBData { get; }
    }
}
