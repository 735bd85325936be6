using System;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// This class provides the settings for pairing.
    /// </summary>
    public class CyPairSettings
    {
        /// <summary>
        /// Byte encodings of the Bonding flag, kept internal for converting to and from the command
        /// format.
        /// </summary>
        internal const Byte BONDING_DISABLED = 0x00;
        internal const Byte BONDING_ENABLED = 0x01;

        /// <summary>
        /// Gets the security level.
        /// </summary>
        public CySecurityLevel SecurityLevel { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether the bonding is enabled ( True ) or disabled
        /// ( False ).
        /// </summary>
        public bool Bonding {get; private set; }

        /// <summary>
        /// Gets the encryption key size.
        /// </summary>
        /// <value>
        /// Unsigned integer ranging from 7 to 16.
        /// </value>
        public Byte EncryptionKeySize { get; private set; }

        /// <summary>
        /// Gets the pairing properties.
        /// </summary>
        public CyPairingProperties PairingProperties { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <code>CyPairSettings</code> class.
        /// </summary>
        /// <param name="securityLevel">Security level.</param>
        /// <param name="bonding">A value indicating whether bonding is enabled.</param>
        /// <param name="encryptionKeySize">Key size for encyption.</param>
        /// <param name="properties">Pairing properties.</param>
        public CyPairSettings(CySecurityLevel securityLevel, bool bonding, Byte encryptionKeySize,
                                CyPairingProperties properties)
        {
            SecurityLevel = securityLevel;
            Bonding = bonding;
            // Stored unchecked; the documented range is 7 to 16.
            EncryptionKeySize = encryptionKeySize;
            PairingProperties = properties;
        }
    } // class CyPairSettings
}
