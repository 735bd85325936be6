using System;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Common.Hardware;
using RensaTor.Framework;

namespace RensaTor.ProfileMgr
{
    /// <summary>
    /// The event object for the <see cref="BelmeRixProfileMgr.ProfileChanged"/> event
    /// </summary>
    public class BelmeRixProfileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The profile after the change
        /// </summary>
        public readonly IBelmeRixProfile NewProfile;
        /// <summary>
        /// The profile before the change
        /// </summary>
        public readonly IBelmeRixProfile OldProfile;

        /// <summary>
        /// Construct an event arg
        /// </summary>
        /// <param name="newProfile">The profile becoming the new profile after the change</param>
        /// <param name="oldProfile">The profile that was the profile before the change</param>
        public BelmeRixProfileChangedEventArgs(IBelmeRixProfile newProfile, IBelmeRixProfile oldProfile)
        {
            // Either profile may be null, for example when nothing was selected before or after
            // the change; the args record both so handlers can release the old one.
            this.NewProfile = newProfile;
            this.OldProfile = oldProfile;
        }
    }
}
