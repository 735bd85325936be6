/*
 * Exposes a profile's name and description to automation clients through a weakly held profile
 * info object. Both getters resolve the object with GetProfileInfo inside SafeCallCustom and
 * return its values unchanged. Once the object is gone, Strong is given the disposed-object
 * message.
 */
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using RensaTor.ProfileMgr;
using System;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoGenericProfileInfo : BelmeRixAutoBase, IBelmeRixAutoProfileInfo
    {
        /// <summary>
        /// Weak, so this proxy does not keep the profile info alive.
        /// </summary>
        private WeakReference m_profileInfo;

        public BelmeRixAutoGenericProfileInfo(IBelmeRixProfileInfo profileInfo)
        {
            m_profileInfo = new WeakReference(profileInfo);
        }

        private IBelmeRixProfileInfo GetProfileInfo()
        {
            return Strong<IBelmeRixProfileInfo>(m_profileInfo, "Attempt to access the profile info object after it has been disposed");
        }

        public string Name
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixProfileInfo info = GetProfileInfo();
                    return info.Name;
                });
            }
        }

        public string Description
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    IBelmeRixProfileInfo info = GetProfileInfo();
                    return info.Description;
                });
            }
        }
    }
}
