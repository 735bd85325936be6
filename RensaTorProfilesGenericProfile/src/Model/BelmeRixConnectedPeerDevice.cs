namespace RensaTor.Profiles.GenericProfile.Model
{
    using System;

    using RensaTor.Automation;
    using RensaTor.Common;
    using RensaTor.Profiles.GenericProfile.Automation;

    /// <summary>
    /// Model of a connected peer device for the Generic Profile, with its scripting proxy
    /// </summary>
    public class BelmeRixConnectedPeerDevice : IBelmeRixConnectedPeerDevice, IDisposable
    {
        #region members

        /// <summary>
        /// object for synchronization
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// A data model for Peer Device Info
        /// </summary>
        private IBelmeRixConnectedPeerDeviceInfo m_peerDeviceInfo;

        /// <summary>
        /// A data model for Peer Device display
        /// </summary>
        private IBelmeRixPeerDisplay m_display;

        /// <summary>
        /// Current bonding status of the device
        /// </summary>
        private BelmeRixPairingStatus m_pairingStatus;

        /// <summary>
        /// An object to keep track of different settings of the device
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> m_settings;

        #endregion members

        #region properties

        /// <summary>
        /// Get current value of PeerDeviceInfo
        /// </summary>
        public IBelmeRixConnectedPeerDeviceInfo PeerDeviceInfo
        {
            get
            {
                return m_peerDeviceInfo;
            }
        }

        /// <summary>
        /// Get current value of PeerDisplay
        /// </summary>
        public IBelmeRixPeerDisplay PeerDisplay
        {
            get { return m_display; }
        }

        /// <summary>
        /// Get current bonding state of the peer device
        /// </summary>
        public BelmeRixPairingStatus CurrentPairingStatus
        {
            get
            {
                BelmeRixPairingStatus val;

                lock (m_lock)
                {
                    val = m_pairingStatus;
                }

                // The read takes the same lock as the private setter.
                return val;
            }

            private set
            {
                lock (m_lock)
                {
                    // Repeating the same status leaves the field as it is.
                    if (m_pairingStatus != value)
                    {
                        m_pairingStatus = value;
                    }
                }
            }
        }

        /// <summary>
        /// Get bonding state of the peer device
        /// </summary>
        public BelmeRixPairingStatus PairingStatus
        {
            get
            {
                return m_pairingStatus;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Initializes a new instance of the BelmeRixConnectedPeerDevice class.
        /// </summary>
        /// <param name="peerDeviceInfo">peer device properties</param>
        /// <param name="displayView">display instance to show the peer device</param>
        public BelmeRixConnectedPeerDevice(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplay displayView)
        {
            m_peerDeviceInfo = peerDeviceInfo;
            m_display = displayView;
            m_settings = new System.Collections.Generic.Dictionary<string, object>();
        }

        /// <summary>
        /// updates bonding status
        /// </summary>
        /// <param name="bondingStatus">bonding status</param>
        internal void UpdatePairingStatus(BelmeRixPairingStatus bondingStatus)
        {
            // Goes through the property so the write happens under the lock.
            this.CurrentPairingStatus = bondingStatus;
        }

        /// <summary>
        /// Updates the settings dictionary to save more settings regarding the peer device
        /// </summary>
        /// <param name="key">key value</param>
        /// <param name="value">value</param>
        internal void UpdateSettings(string key, object value)
        {
            // The key must not be null, since Dictionary throws on a null key. A null value may be
            // stored. The net effect is to insert or overwrite.
            if (!m_settings.ContainsKey(key))
            {
                m_settings.Add(key, null);
            }

            m_settings[key] = value;
        }

        /// <summary>
        /// Method to clear all values added to Settings dictionary
        /// </summary>
        internal void ClearAllSettings()
        {
            // Only the settings are dropped. The pairing status, display and device info are kept.
            m_settings.Clear();
        }

        /// <summary>
        /// Method to get a settings value from dictionary
        /// </summary>
        /// <typeparam name="T">Expected value type</typeparam>
        /// <param name="key">key</param>
        /// <param name="value">value returned</param>
        /// <returns>true if key found</returns>
        internal bool TryGetSettingsValue<T>(string key, out T value)
        {
            bool isKeyFound = false;
            // When the key is missing, the out value is default(T) and the method returns false.
            value = default(T);
            object valueObj = null;
            if (m_settings.TryGetValue(key, out valueObj))
            {
                // The stored object must be exactly T, or a type assignable to it. A boxed int
                // cannot be read as long. A stored null read as a non-nullable value type throws.
                value = (T)valueObj;
                isKeyFound = true;
            }

            return isKeyFound;
        }

        /// <summary>
        /// Cleaning up
        /// </summary>
        public void Dispose()
        {
            // Managed cleanup runs here. The finalizer is then suppressed, so it does not run
            // afterwards.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="wasUser">If called by a user</param>
        protected void Dispose(bool wasUser)
        {
            // The finalizer path passes false and touches nothing, because the referenced objects
            // may already be finalized.
            if (true == wasUser)
            {
                try
                {
                    // The display is told it is closed before the reference is dropped. If Closed
                    // throws, the settings and device info below are left as they were. A second
                    // Dispose fails at this call and the exception is absorbed.
                    m_display.Closed();
                    m_display = null;

                    m_settings.Clear();
                    m_settings = null;

                    m_peerDeviceInfo = null;
                }
                catch (Exception exc)
                {
                    // dummy call for compiler warning elimination only
                    if (ReferenceEquals(exc, exc))
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Destructor of the class
        /// </summary>
        ~BelmeRixConnectedPeerDevice()
        {
            // Passes false so no managed member is touched during finalization.
            this.Dispose(false);
        }

        /// <summary>
        /// Create an instance of automation proxy for this peer device.
        /// </summary>
        /// <returns>An instance of <see cref="IBelmeRixAutoConnectedBleDevice"/> </returns>
        public IBelmeRixAutoConnectedBleDevice CreateAutomationProxy()
        {
            // Each call creates a new proxy that wraps this same instance.
            return new BelmeRixAutoConnectedPeerDevice(this);
        }

        #endregion methods
    }
}
