using System;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Automation;
using RensaTor.Framework.Automation;

namespace RensaTor.ProfileMgr.Automation
{
    /// <summary>
    /// Base class for scriptable profiles
    /// </summary>
    public abstract class BelmeRixAutoProfile : BelmeRixAutoBase, IBelmeRixAutoProfile
    {
        /// <summary>
        /// Reference to the profile object this object automates
        /// </summary>
        protected WeakReference m_profile;

        /// <summary>
        /// Construct an automation object for the specified profile
        /// </summary>
        /// <param name="profile">The profile to wrap</param>
        public BelmeRixAutoProfile(IBelmeRixProfile profile)
        {
            // Only a weak reference is held, so scripts holding this proxy do not keep a disposed
            // profile alive; access after collection fails in GetProfile.
            this.m_profile = new WeakReference(profile);
        }

        /// <summary>
        /// Provides a strongly typed strong reference to the profile instance
        /// </summary>
        /// <exception cref="CyCoreErrWrappedException">Thrown with <see cref="RensaTor.Common.CyCoreErrs.CyErrId.CYCORE_ERR_WRAPPED_EXCEPTION"/> if the profile instance has been destroyed</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification="This is a trusted local callee")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="This is a trusted local callee")]
        protected IBelmeRixProfile GetProfile()
        {
            // Protected so derived profile proxies reach the wrapped profile through the same
            // disposal check.
            return Strong<IBelmeRixProfile>(this.m_profile, "Attempt to access the profile object after it has been disposed");
        }


        #region IBelmeRixProfile Members
        #region IBelmeRixAutoGenericGapCentralGattClientProfile
        /// <summary>
        /// Tests whether the profile implements the <see cref="IBelmeRixAutoGenericGapCentralGattClientProfile"/> interface
        /// </summary>
        public bool IsGenericGapCentralGattClientProfile { get { return this is IBelmeRixAutoGenericGapCentralGattClientProfile; } }
        /// <summary>
        /// Strongly types the profile object as an <see cref="IBelmeRixAutoGenericGapCentralGattClientProfile"/>
        /// </summary>
        public IBelmeRixAutoGenericGapCentralGattClientProfile AsGenericGapCentralGattClientProfile { get { return this as IBelmeRixAutoGenericGapCentralGattClientProfile; } }
        #endregion

        #endregion
    }
}
