namespace GalnoZaHostApi
{
    using RensaTor.DongleCommunicator.API;

    /// <summary>
    /// If the target device uses link layer security, then this class is used to supply
    /// the cy_host API with the security parameters necessary to access the communication
    /// and bootloading services on the target.
    /// </summary>
    public class CyUpdateFirmwareInfo
    {
        /// <summary>
        /// Maximum encryption key size offered during pairing, in bytes; 16 bytes is a 128-bit key.
        /// </summary>
        private const byte DEFAULT_ENCRYPTION_KEY_SIZE = 16;

        /// <summary>
        /// Get the file path of the firmware file.
        /// </summary>
        public string FirmwareFilePath
        {
            get;
            private set;
        }

        /// <summary>
        /// Get the address of the peripheral device.
        /// </summary>
        public BelmeRixBdAddress PeerDeviceAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// Get/set PairSettings to provide security parameters.
        /// </summary>
        public CyPairSettings PairSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Get/set ConnectionSettings to provide security parameters.
        /// </summary>
        public BelmeRixConnectionSettings ConnectionSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets key for Encryption/Decryption on target using security key.
        /// </summary>
        public byte[] SecurityKey
        {
            get;
            set;
        }

        /// <summary>
        /// This will construct a CyUpdateFirmwareInfo which defines what device the update is going to be
        /// performed on before the device is discovered.
        /// </summary>
        /// <param name="peerDeviceAddress">BdAddress of the device.</param>
        /// <param name="firmwareFilePath">Path to the firmware file.</param>
        public CyUpdateFirmwareInfo(BelmeRixBdAddress peerDeviceAddress, string firmwareFilePath)
        {
            // Address and path are fixed at construction because their setters are private; a
            // different device or file needs a new instance.
            this.PeerDeviceAddress = peerDeviceAddress;
            this.FirmwareFilePath = firmwareFilePath;
            // Connection settings start from the library defaults and may be replaced before the
            // update starts.
            this.ConnectionSettings = new BelmeRixConnectionSettings();
            // Defaults require an authenticated long key with MITM protection and no bonding;
            // assign PairSettings afterwards to relax or tighten this.
            this.PairSettings = this.GetDefaultPairSettings();
            // Null means no key is supplied for encryption or decryption on the target; set a byte
            // array only when the target expects one.
            this.SecurityKey = null;
        }

        /// <summary>
        /// Default pairing parameters.
        /// </summary>
        /// <returns>Returns the pairing settings.</returns>
        private CyPairSettings GetDefaultPairSettings()
        {
            return new CyPairSettings(
                securityLevel: CySecurityLevel.AUTHENTICATED_PAIRING_WITH_ENCRYPTION,
                bonding: false,
                encryptionKeySize: DEFAULT_ENCRYPTION_KEY_SIZE,
                properties: CyPairingProperties.NONE);
        }
    }
}
