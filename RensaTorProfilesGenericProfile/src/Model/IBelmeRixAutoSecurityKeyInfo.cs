/*
 * Stores a peer's security keys: the LTK with its master ID, the IRK with its identity address,
 * and the CSRK. A flag set records which of these are valid, and every property reads and writes
 * under one lock. The three reset methods each swap one key group for fresh zero-filled arrays and
 * clear only that group's valid bit. This lets a device list item drop encryption, identity or
 * signing data independently.
 */
using System;

using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// BelmeRixSecurityKeysInfo class implements interface IBelmeRixAutoSecurityKeyInfo
    /// </summary>
    [Serializable]
    public class BelmeRixSecurityKeysInfo : MarshalByRefObject, IBelmeRixAutoSecurityKeyInfo
    {
        /// <summary>
        /// Shared by every property. The reset methods take it once per property access, not across
        /// a whole reset.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Key flags
        /// </summary>
        public BelmeRixAutoAuthenticationKeyFlag KeyFlags
        {
            get
            {
                lock (m_lock)
                {
                    return m_keyFlags;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_keyFlags = value;
                }
            }
        }
        private BelmeRixAutoAuthenticationKeyFlag m_keyFlags;

        /// <summary>
        /// Long term key
        /// </summary>
        public byte[] LTK
        {
            get
            {
                lock (m_lock)
                {
                    return m_ltk;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_ltk = value;
                }
            }
        }
        private byte[] m_ltk;

        /// <summary>
        /// Master device identifier
        /// </summary>
        public byte[] MasterID
        {
            get
            {
                lock (m_lock)
                {
                    return m_masterID;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_masterID = value;
                }
            }
        }
        private byte[] m_masterID;

        /// <summary>
        /// Identity resolving key
        /// </summary>
        public byte[] IRK
        {
            get
            {
                lock (m_lock)
                {
                    return m_irk;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_irk = value;
                }
            }
        }
        private byte[] m_irk;

        /// <summary>
        /// Identity Address
        /// </summary>
        public IBelmeRixAutoBDAddr IdentityAddress
        {
            get
            {
                lock (m_lock)
                {
                    return m_idAddress;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_idAddress = value;
                }
            }
        }
        private IBelmeRixAutoBDAddr m_idAddress;

        /// <summary>
        /// Connection signature resolving key
        /// </summary>
        public byte[] CSRK
        {
            get
            {
                lock (m_lock)
                {
                    return m_csrk;
                }
            }
            internal set
            {
                lock (m_lock)
                {
                    m_csrk = value;
                }
            }
        }
        private byte[] m_csrk;

        /// <summary>
        /// Constructor for BelmeRixSecurityKeysInfo class
        /// </summary>
        public BelmeRixSecurityKeysInfo()
        {
            // Runs the three resets so every key field starts as a fixed-length zero array: 16
            // bytes for the LTK, IRK and CSRK, and 10 for the master ID.
            ResetEncryptionInformation();
            ResetIdentityInformation();
            ResetSignatureKey();
            // Writes the field directly, bypassing the locked property, and leaves no key marked
            // valid.
            m_keyFlags = 0;
        }

        /// <summary>
        /// Reset encryption information
        /// </summary>
        public void ResetEncryptionInformation()
        {
            // Assigns new arrays instead of zeroing the old ones, so arrays already handed out
            // through LTK or MasterID keep their previous bytes.
            LTK = new byte[16];
            MasterID = new byte[10];
            // Clears only the LTK bit; for example, flags LTK|IRK become IRK.
            KeyFlags &= ~BelmeRixAutoAuthenticationKeyFlag.KEY_FLAG_LTK_VALID;
        }

        /// <summary>
        /// Reset identity information
        /// </summary>
        public void ResetIdentityInformation()
        {
            IRK = new byte[16];
            IdentityAddress = BelmeRixBdAddr.BD_ADDR_ZERO;
            // Clears the IRK bit that SetIdentityInformation in the device list item sets.
            KeyFlags &= ~BelmeRixAutoAuthenticationKeyFlag.KEY_FLAG_IRK_VALID;
        }

        /// <summary>
        /// Reset the signature key
        /// </summary>
        public void ResetSignatureKey()
        {
            CSRK = new byte[16];
            // Only the CSRK bit drops; the LTK and IRK bits stay as they were.
            KeyFlags &= ~BelmeRixAutoAuthenticationKeyFlag.KEY_FLAG_CSRK_VALID;
        }
    }
}
