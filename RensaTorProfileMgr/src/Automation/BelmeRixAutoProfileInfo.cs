using System;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Automation;
using RensaTor.Framework.Automation;

namespace RensaTor.ProfileMgr.Automation
{
    /// <summary>
    /// Describes a scriptable profile
    /// </summary>
    public class BelmeRixAutoProfileInfo : BelmeRixAutoBase, IBelmeRixAutoProfileInfo
    {
        /// <summary>
        /// Reference to the profile info object this object automates
        /// </summary>
        private WeakReference m_profileInfo;

        /// <summary>
        /// Construct an automation object for the specified profile
        /// </summary>
        /// <param name="profileInfo">The profile to wrap</param>
        public BelmeRixAutoProfileInfo(IBelmeRixProfileInfo profileInfo)
        {
            // Weakly referenced like the other proxies, so a script holding this description
            // cannot keep the underlying profile info alive.
            this.m_profileInfo = new WeakReference(profileInfo);
        }

        /// <summary>
        /// Provides a strongly typed strong reference to the profile info instance
        /// </summary>
        /// <exception cref="CyCoreErrWrappedException">Thrown with <see cref="RensaTor.Common.CyCoreErrs.CyErrId.CYCORE_ERR_WRAPPED_EXCEPTION"/> if the profile info instance has been destroyed</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is a trusted local callee")]
        internal IBelmeRixProfileInfo GetProfileInfo()
        {
            // Internal so BelmeRixAutoProfileMgr.SelectProfile can unwrap the proxy back to the
            // host-side profile info.
            return Strong<IBelmeRixProfileInfo>(this.m_profileInfo, "Attempt to access the profile info object after it has been disposed");
        }

        #region IBelmeRixProfileInfo Members

        /// <summary>
        /// Retrieves the friendly name of this profile type
        /// </summary>
        public string Name
        {
            get
            {
                // Runs through SafeCallCustom so that a collected profile info is handled there
                // instead of throwing into the script.
                return SafeCallCustom(delegate()
                {
                    IBelmeRixProfileInfo profileInfo = this.GetProfileInfo();
                    return profileInfo.Name;
                });
            }
        }

        /// <summary>
        /// Retrieves the description of this profile type
        /// </summary>
        public string Description
        {
            get
            {
                // Same pattern as Name: each read resolves the weak reference again, so the result
                // reflects whether the info still exists.
                return SafeCallCustom(delegate()
                {
                    IBelmeRixProfileInfo profileInfo = this.GetProfileInfo();
                    return profileInfo.Description;
                });
            }
        }

        #endregion
    }
}
