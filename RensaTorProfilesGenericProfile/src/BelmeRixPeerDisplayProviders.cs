using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Holds the peer display providers that have been implemented to be used along with 
    /// the Generic Profile, grouped by BLE version and protocol version.  The host application
    /// calls the providers to get the peer displays supported by a peer device and to create
    /// the selected peer display.
    /// </summary>
    public class BelmeRixPeerDisplayProviders : IDisposable
    {
        #region Members
        /// <summary>
        /// dictionary of providers and each contained protocol versions
        /// </summary>
        private Dictionary<BelmeRixVersion, List<KeyValuePair<Version, IBelmeRixPeerDisplayProvider>>> m_providers;

        /// <summary>
        /// used to lock during access
        /// </summary>
        private readonly object m_lock = new object();
        #endregion // Members
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixPeerDisplayProviders"/> class.
        /// </summary>
        public BelmeRixPeerDisplayProviders()
        {
            m_providers = new Dictionary<BelmeRixVersion, List<KeyValuePair<Version, IBelmeRixPeerDisplayProvider>>>();
        }

        #region Adding / Removing Providers
        /// <summary>
        /// Adds the peer display provider.
        /// </summary>
        /// <param name="bleVersion">The ble version.</param>
        /// <param name="protocolVersion">The protocol version.</param>
        /// <param name="provider">The provider.</param>
        public void AddPeerDisplayProvider(BelmeRixVersion bleVersion, Version protocolVersion, IBelmeRixPeerDisplayProvider provider)
        {
            KeyValuePair<Version, IBelmeRixPeerDisplayProvider> pair = new KeyValuePair<Version, IBelmeRixPeerDisplayProvider>(protocolVersion, provider);
            lock (m_lock)
            {
                // Lists are created on first add for each BLE version. Removing the last provider
                // leaves an empty list, so the key stays present afterwards.
                if (!m_providers.ContainsKey(bleVersion))
                {
                    m_providers[bleVersion] = new List<KeyValuePair<Version, IBelmeRixPeerDisplayProvider>>();
                }

                // There is no duplicate check, so adding the same provider twice for the same
                // versions lists its display twice and needs two removals.
                m_providers[bleVersion].Add(pair);
            }
        }

        /// <summary>
        /// Removes the peer display provider.
        /// </summary>
        /// <param name="bleVersion">The ble version.</param>
        /// <param name="provider">The provider.</param>
        public void RemovePeerDisplayProvider(BelmeRixVersion bleVersion, IBelmeRixPeerDisplayProvider provider)
        {
            
            lock (m_lock)
            {
                if (m_providers.ContainsKey(bleVersion))
                {
                    KeyValuePair<Version, IBelmeRixPeerDisplayProvider> removePair = new KeyValuePair<Version, IBelmeRixPeerDisplayProvider>();
                    bool foundIt = false;
                    // The match is found first and removed after the loop, because a List cannot
                    // be changed while foreach enumerates it. The protocol version is not
                    // compared, so a provider registered under several protocol versions loses
                    // only its earliest entry per call.
                    foreach (KeyValuePair<Version, IBelmeRixPeerDisplayProvider> pair in this.m_providers[bleVersion])
                    {
                        if (pair.Value.Equals(provider))
                        {
                            removePair = pair;
                            foundIt = true;
                            break;
                        }
                    }

                    if (foundIt)
                    {
                        m_providers[bleVersion].Remove(removePair);
                    }
                    // Debug.Assert fires only in debug builds; in release a provider that is not
                    // found is ignored silently.
                    Debug.Assert(foundIt, "Failed to find reqiested peer display provider to be removed.");
                }
                else
                {
                    Debug.Assert(false, "Attempting to remove provider from BLE version that was not previously added.");
                }
            }
        }
        #endregion // Adding / Removing Providers
        
        #region Getting Supported Peer Displays
        /// <summary>
        /// Gets a list of peer displays that are supported by the to be connected to peer
        /// </summary>
        /// <param name="bleVersion">The host BLE version</param>
        /// <param name="protocolVersion">The host protocol version</param>
        /// <param name="deviceInfo">The peer device information</param>
        /// <returns>A list of peer displays supported via a peer display provider</returns>
        public List<IBelmeRixPeerDisplayInfo> GetSupportedPeerDisplays(BelmeRixVersion bleVersion, Version protocolVersion, IBelmeRixConnectedPeerDeviceInfo deviceInfo)
        {
            // Returns an empty list, never null, when the BLE version is unknown or no provider
            // matches.
            List<IBelmeRixPeerDisplayInfo> supportedPeers = new List<IBelmeRixPeerDisplayInfo>();
            if (m_providers.ContainsKey(bleVersion))
            {
                foreach (KeyValuePair<Version, IBelmeRixPeerDisplayProvider> pair in this.m_providers[bleVersion])
                {
                    Version ver = pair.Key;
                    IBelmeRixPeerDisplayProvider provider = pair.Value;
                    // Version.Equals compares every component, so 1.0 and 1.0.0 do not match.
                    if (ver.Equals(protocolVersion))
                    {
                        if (provider.IsPeerDeviceSupported(deviceInfo))
                        {
                            supportedPeers.Add(provider.PeerDisplayInfo);
                        }
                    }
                }
            }
            return supportedPeers;
        }
        #endregion // Getting Supported Peer Displays

        #region Create Peer Display
        /// <summary>
        /// Creates a new peer display.
        /// </summary>
        /// <param name="bleVersion">The host BLE version</param>
        /// <param name="protocolVersion">The host protocol version</param>
        /// <param name="selectedDisplayInfo">The selected display info.</param>
        /// <param name="deviceInfo">The device info.</param>
        /// <param name="host">The peer display host.</param>
        /// <returns>The created peer display, or null if no provider matched</returns>
        public IBelmeRixPeerDisplay CreatePeerDisplay(BelmeRixVersion bleVersion, Version protocolVersion, IBelmeRixPeerDisplayInfo selectedDisplayInfo, 
                                                    IBelmeRixConnectedPeerDeviceInfo deviceInfo, IBelmeRixPeerDisplayHost host)
        {
            // Stays null when the BLE version is unknown or no provider's display info equals
            // selectedDisplayInfo.
            IBelmeRixPeerDisplay display = null;
            if (m_providers.ContainsKey(bleVersion))
            {
                foreach (KeyValuePair<Version, IBelmeRixPeerDisplayProvider> pair in this.m_providers[bleVersion])
                {
                    IBelmeRixPeerDisplayProvider provider = pair.Value;
                    // The scan runs to the end, so when several providers match, the display from
                    // the last one in the list is returned.
                    if (provider.PeerDisplayInfo.Equals(selectedDisplayInfo))
                    {
                        display = provider.CreatePeerDisplay(deviceInfo, host);
                    }
                }
            }
            return display;

        }
        #endregion // Create Peer Display

        #region IDisposable Members
        /// <summary>
        /// Disposes the resources used by the object
        /// </summary>
        /// <param name="wasUser">True if unmanaged and managed resources should be freedd, false
        /// if only unmanaged resources should be freed.</param>
        protected void Dispose(bool wasUser)
        {
            // Only the managed map is released. The finalizer passes false and does nothing, since
            // every field here is managed.
            if (wasUser)
            {
                m_providers.Clear();
                m_providers = null;
            }
        }

        /// <summary>
        /// Dispose void.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose skips the finalizer, which would
            // do nothing anyway.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="BelmeRixPeerDisplayProviders"/> class.
        /// </summary>
        ~BelmeRixPeerDisplayProviders()
        {
            Dispose(false);
        }

        #endregion
    } // class BelmeRixPeerDisplayProviders
} // namespace RensaTor.Profiles.GenericProfile
