/*
 * Keeps a registry of peer display providers and builds displays for connected peer devices.
 * Callers register providers, call GetSupportedPeerDisplays to learn which display infos fit a
 * device, then pass one of those infos back to CreatePeerDisplay to build the display from the
 * provider that owns it. Add and remove share one lock.
 */
namespace RensaTor.Profiles.GenericProfile
{
    using System;
    using System.Collections.Generic;
    using RensaTor.Profiles.Common;
    using RensaTor.Profiles.GenericProfile.GUI;

    public class BelmeRixPeerDisplayFactory : IDisposable
    {
        private List<IBelmeRixPeerDisplayProvider> m_peerDisplayProviders ;

        public IEnumerable<IBelmeRixPeerDisplayProvider> PeerDisplayProviders
        {
            get { return m_peerDisplayProviders; }
        }

        readonly object m_lock = new object();

        public BelmeRixPeerDisplayFactory()
        {
            m_peerDisplayProviders = new List<IBelmeRixPeerDisplayProvider>();
        }
        
        public void AddPeerDisplayProvider(IBelmeRixPeerDisplayProvider provider)
        {
            lock (m_lock)
            {
                // The Contains check keeps a provider from being registered twice, judged by the
                // provider's Equals.
                if (!m_peerDisplayProviders.Contains(provider))
                {
                    m_peerDisplayProviders.Add(provider);
                }
            }
        }

        public void RemovePeerDisplayProvider(IBelmeRixPeerDisplayProvider provider)
        {
            lock (m_lock)
            {
                if (m_peerDisplayProviders.Contains(provider))
                {
                    m_peerDisplayProviders.Remove(provider);
                }
            }
        }

        /// <summary>
        /// Builds a fresh list holding the PeerDisplayInfo of each provider that accepts the
        /// device, in registration order. The list is empty when no provider matches.
        /// </summary>
        public List<IBelmeRixPeerDisplayInfo> GetSupportedPeerDisplays(IBelmeRixConnectedPeerDeviceInfo deviceInfo)
        {
            List<IBelmeRixPeerDisplayInfo> supportedList = new List<IBelmeRixPeerDisplayInfo>();

            foreach (IBelmeRixPeerDisplayProvider provider in m_peerDisplayProviders)
            {
                if (provider.IsPeerDeviceSupported(deviceInfo))
                {
                    supportedList.Add(provider.PeerDisplayInfo);
                }
            }

            return supportedList;
        }

        public IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixPeerDisplayInfo selectedDisplayInfo, IBelmeRixConnectedPeerDeviceInfo deviceInfo, IBelmeRixPeerDisplayHost host)
        {
            IBelmeRixPeerDisplay display = null;
            foreach (IBelmeRixPeerDisplayProvider provider in m_peerDisplayProviders)
            {
                // Both sides are interface-typed, so == compares references. With two matches the
                // last provider's display is returned, and null when none match.
                if (provider.PeerDisplayInfo == selectedDisplayInfo)
                {
                    display = provider.CreatePeerDisplay(deviceInfo, host);
                }
            }
            return display;

        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so only an explicit Dispose clears the list. A repeated call
        /// sees null and does nothing.
        /// </summary>
        protected void Dispose(bool wasUser)
        {
            if (wasUser && m_peerDisplayProviders != null)
            {
                m_peerDisplayProviders.Clear();
                m_peerDisplayProviders = null;
            }
        }

        ~BelmeRixPeerDisplayFactory()
        {
            Dispose(false);
        }
        #endregion
    }
}
