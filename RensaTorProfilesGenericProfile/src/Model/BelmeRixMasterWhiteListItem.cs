/*
 * Pairs a peer device address with a bonded flag and exposes both through the whitelist info
 * interface; the address is fixed at construction, while the flag can later change inside this
 * assembly.
 */
namespace RensaTor.Profiles.GenericProfile.Model
{
    class BelmeRixMasterWhiteListItem : global::RensaTor.Automation.IBelmeRixAutoMasterWhitelistInfo
    {
        global::RensaTor.Automation.IBelmeRixAutoBDAddr m_peerDeviceAddr;

        /// <summary>
        /// Entries built from an address alone start as not bonded.
        /// </summary>
        public BelmeRixMasterWhiteListItem(global::RensaTor.Automation.IBelmeRixAutoBDAddr peerDeviceAddr)
            : this(peerDeviceAddr, false)
        {
        }

        public BelmeRixMasterWhiteListItem(global::RensaTor.Automation.IBelmeRixAutoBDAddr peerDeviceAddr, bool isBonded)
        {
            m_peerDeviceAddr = peerDeviceAddr;
            this.IsBonded = isBonded;
        }
        #region IBelmeRixAutoMasterWhitelistInfo Members

        public global::RensaTor.Automation.IBelmeRixAutoBDAddr PeerDeviceBdAddr
        {
            get { return m_peerDeviceAddr; }
        }

        public bool IsBonded
        {
            get;
            // Code outside this assembly can only read the bond state.
            internal set;
        }

        #endregion
    }
}
