/*
 * Holds a device's security and pairing settings (mode, level, bonding, key size, pairing
 * properties and IO capabilities), all fixed once constructed.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoDeviceSecurityInfo : MarshalByRefObject
    {
        public BelmeRixAutoSecurityMode SecurityMode { get; private set; }
        public BelmeRixAutoSecurityLevel SecurityLevel { get; private set; }
        public BelmeRixAutoBondingModes BondingMode { get; private set; }
        public BelmeRixAutoPairingProperties PairingProperties { get; private set; }
        public BelmeRixAutoDeviceIoCapabilities DeviceIoCapabilities { get; private set; }
        public byte EncryptionKeySize { get; private set; }

        /// <summary>
        /// The key size is a plain byte placed fourth, between the bonding mode and the pairing
        /// properties, and is stored without a range check, so 0 or 255 is kept as given.
        /// </summary>
        public BelmeRixAutoDeviceSecurityInfo(BelmeRixAutoSecurityMode securityMode, BelmeRixAutoSecurityLevel securityLevel, BelmeRixAutoBondingModes bondingMode, byte encryptionKeySize, BelmeRixAutoPairingProperties pairingProperties, BelmeRixAutoDeviceIoCapabilities deviceIoCapabilities)
        {
            this.SecurityMode = securityMode;
            this.SecurityLevel = securityLevel;
            this.BondingMode = bondingMode;
            this.EncryptionKeySize = encryptionKeySize;
            this.PairingProperties = pairingProperties;
            this.DeviceIoCapabilities = deviceIoCapabilities;
        }
    }
}
