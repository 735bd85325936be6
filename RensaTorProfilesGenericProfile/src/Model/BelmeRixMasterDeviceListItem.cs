/*
 * Keeps one peer device's entry for the master's device lists. The entry holds the peer address,
 * the list membership flags, the local IRK, a device handle and the peer's security keys with a
 * validity flag. Changing DeviceList to a new value runs ResetInvalidValues, which wipes whatever
 * the new membership no longer covers. SetSecurityKeyInfo and SetIdentityInformation fill the keys
 * in and mark them valid.
 */
using System;

using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Representation of the device
    /// </summary>
    [Serializable]
    class BelmeRixMasterDeviceListItem : MarshalByRefObject, IBelmeRixAutoMasterDeviceListItem
    {
        /// <summary>
        /// Set only in the constructor, so PeerDeviceBdAddr reads it without taking the lock.
        /// </summary>
        private IBelmeRixAutoBDAddr m_peerDeviceAddr;

        /// <summary>
        /// Bit flags that ResetInvalidValues tests separately for the white list and GAP bonded
        /// bits; 0 means the device is in neither list.
        /// </summary>
        private BelmeRixAutoDeviceListType m_deviceListType;
        private byte[] m_localIRK;
        private byte m_deviceHandle;
        private BelmeRixSecurityKeysInfo m_peerSecurityKeyInfo;
        private bool m_isPeerSecurityKeyInfoValid;

        /// <summary>
        /// Guards every field except the peer address. Monitor locks are reentrant, so
        /// ResetInvalidValues can use the locked properties while the DeviceList setter already
        /// holds this lock.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Public address of the peer device
        /// </summary>
        public IBelmeRixAutoBDAddr PeerDeviceBdAddr
        {
            get
            {
                return m_peerDeviceAddr;
            }
        }

        /// <summary>
        /// Specifies the list of devices to which to add the device to
        /// </summary>
        public BelmeRixAutoDeviceListType DeviceList
        {
            get
            {
                lock (m_lock)
                {
                    return m_deviceListType;
                }
            }
            set
            {
                lock (m_lock)
                {
                    // Writing the same value again skips the reset, so existing keys survive a
                    // no-op assignment.
                    if (m_deviceListType != value)
                    {
                        m_deviceListType = value;
                        ResetInvalidValues();
                    }
                }
            }
        }

        /// <summary>
        /// Local Identity Resolving Key
        /// </summary>
        public byte[] LocalIRK
        {
            get
            {
                lock (m_lock)
                {
                    return m_localIRK;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_localIRK = value;
                }
            }
        }

        /// <summary>
        /// Local device handle
        /// </summary>
        public byte DeviceHandle
        {
            get
            {
                lock (m_lock)
                {
                    return m_deviceHandle;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_deviceHandle = value;
                }
            }
        }

        /// <summary>
        /// Security Key Information
        /// </summary>
        public IBelmeRixAutoSecurityKeyInfo PeerSecurityKeyInfo
        {
            get
            {
                lock (m_lock)
                {
                    // Returns the live key object, so later resets and key updates on this item
                    // show through to anyone holding the reference.
                    return m_peerSecurityKeyInfo;
                }
            }
        }

        /// <summary>
        /// Checks if the Security Key Information is valid
        /// </summary>
        public bool IsPeerSecurityKeysValid
        {
            get
            {
                lock (m_lock)
                {
                    return m_isPeerSecurityKeyInfoValid;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_isPeerSecurityKeyInfoValid = value;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="peerDeviceAddr">Public address of the pair device</param>
        public BelmeRixMasterDeviceListItem(IBelmeRixAutoBDAddr peerDeviceAddr)
        {
            m_peerDeviceAddr = peerDeviceAddr;
            // Fields are set directly here, so building an item never runs ResetInvalidValues.
            m_deviceListType = 0;
            m_peerSecurityKeyInfo = new BelmeRixSecurityKeysInfo();
            // Starts as 16 zero bytes, but ResetInvalidValues replaces it with an empty array when
            // the bonded bit is clear.
            LocalIRK = new byte[16];
            // ResetInvalidValues restores this same value when the white list bit is cleared.
            m_deviceHandle = 255;
            m_isPeerSecurityKeyInfoValid = false;
        }

        /// <summary>
        /// Set the peer Security Key information
        /// </summary>
        /// <param name="info">Security Key Information</param>
        internal void SetSecurityKeyInfo(BelmeRixEvtGetPeerDeviceSecurityKeysRsp info)
        {
            m_peerSecurityKeyInfo.LTK = info.Ltk.Data;
            m_peerSecurityKeyInfo.MasterID = info.MId.Data;
            m_peerSecurityKeyInfo.CSRK = info.Csrk.Data;
            SetIdentityInformation(info.IdAddr, info.Irk.Data);

            // Replaces the whole flag set with the response's flags, including the IRK valid bit
            // that SetIdentityInformation just ORed in. Moving this line above that call would
            // leave the IRK bit forced on.
            m_peerSecurityKeyInfo.KeyFlags = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag, byte>(info.KeyFlags.Value);
            IsPeerSecurityKeysValid = true;
        }

        /// <summary>
        /// Set the peer Identity information
        /// </summary>
        /// <param name="idAddr">Identity Address</param>
        /// <param name="irk">IRK</param>
        internal void SetIdentityInformation(BelmeRixBdAddr idAddr, byte[] irk)
        {
            m_peerSecurityKeyInfo.IdentityAddress = idAddr;
            m_peerSecurityKeyInfo.IRK = irk;
            // ORs in only the IRK bit and leaves any LTK or CSRK bits unchanged.
            m_peerSecurityKeyInfo.KeyFlags |= BelmeRixAutoAuthenticationKeyFlag.KEY_FLAG_IRK_VALID;
            IsPeerSecurityKeysValid = true;
        }

        /// <summary>
        /// Reset values that are no longer valid for the current device lists
        /// </summary>
        private void ResetInvalidValues()
        {
            // Records whether white list membership still keeps the encryption keys; identity data
            // is wiped only when both flags are gone.
            bool ltk = true;
            // Leaving the white list drops the LTK, master ID and CSRK along with their valid
            // bits, and puts the handle back to 255.
            if ((DeviceList & BelmeRixAutoDeviceListType.DEVICE_LIST_WHITE_LIST) == 0)
            {
                m_peerSecurityKeyInfo.ResetEncryptionInformation();
                m_peerSecurityKeyInfo.ResetSignatureKey();
                DeviceHandle = 255;
                ltk = false;
            }
            if ((DeviceList & BelmeRixAutoDeviceListType.DEVICE_LIST_GAP_BONDED_DEVICES) == 0)
            {
                LocalIRK = new byte[0];
                // If DeviceList becomes 0, both blocks run, identity is reset and
                // IsPeerSecurityKeysValid goes false. If only the white list bit stays, LocalIRK
                // is emptied but the IRK and the validity flag stay. If only the bonded bit stays,
                // identity and validity are kept.
                if (!ltk)
                {
                    m_peerSecurityKeyInfo.ResetIdentityInformation();
                    IsPeerSecurityKeysValid = false;
                }
            }
        }
    }
}
