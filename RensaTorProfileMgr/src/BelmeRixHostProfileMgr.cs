/*
 * Keeps a registry of profile providers and one selected profile for host operation. Callers
 * register providers, ask which provider infos support a transport target, create a profile from a
 * chosen info, then select it. Selecting a different profile raises ProfileChanged with the new
 * and previous profile. Adding and removing providers and event subscription share one lock
 * object. Closing defers to the selected profile, and Dispose disposes that profile and drops the
 * provider list.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Framework;

using RensaTor.Automation;
using RensaTor.ProfileMgr.Automation;

namespace RensaTor.ProfileMgr
{
    public class BelmeRixHostProfileMgr : IDisposable
    {
        #region Definitions
        /// <summary>
        /// Null until a profile is selected; Dispose disposes whatever profile is held here.
        /// </summary>
        private IBelmeRixProfile m_selectedProfile;

        /// <summary>
        /// Holds each provider at most once, in registration order, which decides the order of
        /// results in GetSupportedProfilesInfo.
        /// </summary>
        private List<IBelmeRixProfileProvider> m_profileProviders;
        #endregion

        #region Properties

        /// <summary>
        /// Backing delegate for ProfileChanged; the accessors below update it under m_lock.
        /// </summary>
        private event EventHandler<BelmeRixProfileChangedEventArgs> m_profileChanged;

        private readonly object m_lock = new object();
        
        public event EventHandler<BelmeRixProfileChangedEventArgs> ProfileChanged
        {
            add
            {
                lock (m_lock)
                {
                	m_profileChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_profileChanged -= value;
                }
            }
        }

        public IEnumerable<IBelmeRixProfileProvider> ProfileProviders
        {
            get { return m_profileProviders; }
        }

        // Gets the selected profile.
        public IBelmeRixProfile SelectedProfile
        {
            get { return m_selectedProfile; }
            private set
            {
                // Selecting the profile that is already selected raises no event.
                if (m_selectedProfile != value)
                {
                    // The event args are built before assignment so they capture the previous
                    // profile as the old value.
                    BelmeRixProfileChangedEventArgs eventArgs = new BelmeRixProfileChangedEventArgs(value, m_selectedProfile);
                    m_selectedProfile = value;
                    OnProfileChanged(eventArgs);
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructs the BLE host profile manager.
        /// </summary>
        internal BelmeRixHostProfileMgr()
        {
            m_selectedProfile = null;
            m_profileProviders = new List<IBelmeRixProfileProvider>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the specified profile to the profile manager.
        /// </summary>
        /// <param name="provider">
        /// profile to be added to the manager.
        /// </param>
        public void AddProfileProvider(IBelmeRixProfileProvider provider)
        {
            lock (m_lock)
            {
                // Adding a provider that is already registered is a no-op, so duplicates cannot
                // accumulate.
                if (!m_profileProviders.Contains(provider))
                {
                    m_profileProviders.Add(provider);
                }
            }
        }

        public void RemoveProfileProvider(IBelmeRixProfileProvider provider)
        {
            lock (m_lock)
            {
                if (m_profileProviders.Contains(provider))
                {
                    m_profileProviders.Remove(provider);
                }
            }
        }
        
        /// <summary>
        /// Builds a new list on each call; it is empty when no registered provider supports the
        /// target.
        /// </summary>
        public IList<IBelmeRixProfileInfo> GetSupportedProfilesInfo(IBelmeRixTransportTarget target)
        {
            var profileInfos = new List<IBelmeRixProfileInfo>();
            foreach (IBelmeRixProfileProvider profileProvider in m_profileProviders)
            {
                if (profileProvider.IsTargetSupported(target))
                {
                    profileInfos.Add(profileProvider.ProfileInfo);
                }
            }

            return profileInfos;
        }

        public IBelmeRixProfile CreateProfile(IBelmeRixTransportTarget target, IBelmeRixProfileInfo profileInfo)
        {
            IBelmeRixProfile profile = null;
            foreach (IBelmeRixProfileProvider profileProvider in m_profileProviders)
            {
                // Interface references are compared by identity, so only the provider that owns
                // this exact info object matches. The loop does not stop at a match, so if several
                // providers match, the profile from the last one is returned. The result is null
                // when none match.
                if (profileProvider.ProfileInfo == profileInfo)
                {
                    profile = profileProvider.CreateProfile( target );
                }
            }

            return profile;
        }

        /// <summary>
        /// Selects the profile to be used for host operation.
        /// </summary>
        /// <param name="profile">
        /// Profile to be selected.
        /// </param>
        /// <returns>
        /// Returns the error if any, while selecting the specified profile.
        /// </returns>
        public CyErr SelectProfile(IBelmeRixProfile profile)
        {
            // Any exception thrown while assigning and notifying is returned as a CyErr instead of
            // propagating. Passing null clears the selection.
            CyErr retValue = CyErr.OK;
            try
            {
                SelectedProfile = profile;
            }
            catch (Exception ex)
            {
                retValue = new CyErr(ex);
            }
            return retValue;
        }

        public IBelmeRixAutoProfileMgr CreateAutomationProxy()
        {
            // The proxy is handed this manager, so it works on the same providers and selection.
            return new BelmeRixAutoProfileMgr(this);
        }
        #endregion

        #region Other Methods

        public  CyClosingResult Closing()
        {
            CyClosingResult recValue = CyClosingResult.CanClose;
            // With no profile selected the manager reports that it can close.
            if (m_selectedProfile != null)
            {
                recValue = m_selectedProfile.Closing();
            }
            return recValue;
        }

        private void OnProfileChanged(BelmeRixProfileChangedEventArgs eventArgs)
        {
            // RaiseEvent is reached only when at least one handler is subscribed.
            if (m_profileChanged != null)
            {
                CyBasic.RaiseEvent(m_profileChanged, this, eventArgs);
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Finalization is suppressed because cleanup has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool wasUser)
        {
            // Only the explicit Dispose path releases the selected profile and provider list; the
            // finalizer path (false) does nothing.
            if (wasUser)
            {
                if (m_selectedProfile != null)
                {
                    m_selectedProfile.Dispose();
                    m_selectedProfile = null;
                }

                m_profileProviders.Clear();
                m_profileProviders = null;
            }
            
        }

        ~BelmeRixHostProfileMgr() 
        {
            // Runs only if Dispose was never called, passing false so the managed objects are left
            // alone.
            Dispose( false );
        }
        #endregion
    }
}
