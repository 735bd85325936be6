using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using RensaTor.HardwareMgr;

namespace RensaTor.ProfileMgr.Automation
{
    /// <summary>
    /// Provides basic management of BLE device profiles
    /// </summary>
    public class BelmeRixAutoProfileMgr : BelmeRixAutoBase, IBelmeRixAutoProfileMgr
    {
        /// <summary>
        /// Reference to the profile manager this object automates
        /// </summary>
        private WeakReference m_profileMgr;

        /// <summary>
        /// Construct an automation object for the specified profile manager
        /// </summary>
        /// <param name="profileMgr">The profile manager to wrap</param>
        public BelmeRixAutoProfileMgr(BelmeRixHostProfileMgr profileMgr)
        {
            // Only a weak reference is held, so this automation object does not keep the profile
            // manager alive; once the manager is collected, GetProfileMgr throws instead of
            // returning a stale object.
            this.m_profileMgr = new WeakReference(profileMgr);
        }

        /// <summary>
        /// Provides a strongly typed strong reference to the profile manager instance
        /// </summary>
        /// <exception cref="CyCoreErrWrappedException">Thrown with <see cref="RensaTor.Common.CyCoreErrs.CyErrId.CYCORE_ERR_WRAPPED_EXCEPTION"/> if the profile manager instance has been destroyed</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This a a trusted local callee")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This a a trusted local callee")]
        private BelmeRixHostProfileMgr GetProfileMgr()
        {
            // Strong is expected to turn the weak reference back into a usable instance and to
            // throw with this message if the target is gone; callers run inside SafeCall so that
            // throw becomes an error code.
            return Strong<BelmeRixHostProfileMgr>(this.m_profileMgr, "Attempt to access profile manager after the object instance has been disposed");
        }

        #region IBelmeRixAutoProfileMgr Members

        /// <summary>
        /// Retrieve a list of all profile providers supported on a given target
        /// </summary>
        /// <param name="target">The target against which we are testing the IBelmeRixProfileProvider instance</param>
        /// <param name="supportedProfiles">The output list</param>
        /// <returns>RensaTor.BelmeRix.BelmeRixAutoErr.NO_ERROR if the procedure completes successfully, otherwise failure code</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public BelmeRixAutoErr GetSupportedProfiles(IBelmeRixAutoTarget target, out IEnumerable<IBelmeRixAutoProfileInfo> supportedProfiles)
        {
            // The list is created before the call so the out parameter is always assigned, even
            // when SafeCall reports a failure; the caller gets an empty list rather than null.
            List<IBelmeRixAutoProfileInfo> _supportedProfiles = new List<IBelmeRixAutoProfileInfo>();
            // The profiles whose providers support the target, as automation objects.
            BelmeRixAutoErr retVal = SafeCall(delegate()
            {
                foreach (IBelmeRixProfileInfo info in this.GetProfileMgr().GetSupportedProfilesInfo((target as RensaTor.HardwareMgr.Automation.BelmeRixAutoTarget).GetTarget()))
                    _supportedProfiles.Add(info.CreateAutomationProxy());
                return BelmeRixAutoErr.NO_ERROR;
            });

            supportedProfiles = _supportedProfiles;

            return retVal;
        }


        /// <summary>
        /// Retrieve the profile that is currently selected by the user
        /// </summary>
        /// <remarks>If there is no selected profile this property will return null</remarks>
        public IBelmeRixAutoProfile SelectedProfile
        {
            get
            {
                // A missing selection yields null instead of an error; a disposed manager is left
                // to SafeCallCustom to handle.
                return SafeCallCustom(delegate()
                {
                    BelmeRixHostProfileMgr mgr = this.GetProfileMgr();
                    IBelmeRixAutoProfile retVal = null;
                    if (mgr.SelectedProfile != null)
                    {
                        retVal = mgr.SelectedProfile.CreateAutomationProxy();
                    }
                    return retVal;
                });
            }
        }

        /// <summary>
        /// Select the specified profile
        /// </summary>
        /// <param name="profileInfo">The profile to be selected</param>
        /// <param name="profile">On return if successful this parameter will contain the created profile, null if failed</param>
        /// <returns>RensaTor.BelmeRix.BelmeRixAutoErr.NO_ERROR if the procedure completes successfully, otherwise failure code</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public BelmeRixAutoErr SelectProfile(IBelmeRixAutoProfileInfo profileInfo, out IBelmeRixAutoProfile profile)
        {
            profile = null;
            // The anonymous method cannot assign the out parameter, so the created profile is
            // captured in this local and copied out after SafeCall returns.
            IBelmeRixProfile _profile = null; //need this because can't access out param from within anonymous method
            BelmeRixAutoErr retVal = SafeCall(delegate()
            {
                BelmeRixHostProfileMgr mgr = this.GetProfileMgr();
                IBelmeRixProfileInfo _profileInfo = null;
                // A null profileInfo is passed through to CreateProfile as null instead of being
                // rejected here.
                if (profileInfo != null)
                {
                    // The cast assumes the caller passed a BelmeRixAutoProfileInfo; any other
                    // implementation gives null, and the call on it throws inside SafeCall.
                    _profileInfo = (profileInfo as BelmeRixAutoProfileInfo).GetProfileInfo();
                }

                LanneRio hwm = LanneRioPlugin.GetAppPlugin().HardwareMgr;
                mgr.SelectProfile(null);

                // The profile is built for the target currently selected in the hardware manager,
                // not one chosen by the caller.
                _profile = mgr.CreateProfile(hwm.SelectedTarget, _profileInfo);
                _profile.Init(RensaTor.Framework.JalriDex.MainFramework);

                RensaTor.Common.Base.CyErr err = mgr.SelectProfile(_profile);

                // The framework error is translated into an automation error code, keeping its id,
                // stack trace, wrapped exception and message.
                return BelmeRixAutoErr.CreateFromCyErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
            });

            // A profile created before SelectProfile failed is still handed back, so a non-null
            // profile does not by itself mean success; check the returned code.
            if (_profile != null)
            {
                profile = _profile.CreateAutomationProxy();
            }

            return retVal;
        }

        #endregion
    }
}
