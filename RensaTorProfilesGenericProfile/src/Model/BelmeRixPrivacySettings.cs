/*
 * Holds the privacy settings: the address resolution control and the resolvable private address
 * interval, given defaults on creation.
 */
using System;

using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Privacy settings
    /// </summary>
    [Serializable]
    public class BelmeRixPrivacySettings : MarshalByRefObject, IBelmeRixAutoPrivacySettings
    {
        /// <summary>
        /// Address resolution control
        /// </summary>
        public BelmeRixAutoAddrResolutionControl AddressResolutionControl { get; internal set; }

        /// <summary>
        /// Resolvable private address timeout
        /// </summary>
        public ushort RpaInterval { get; internal set; }

        /// <summary>
        /// Both the constructor and the setters are internal, so only this assembly creates
        /// instances or changes their values.
        /// </summary>
        internal BelmeRixPrivacySettings()
        {
            AddressResolutionControl = BelmeRixAutoAddrResolutionControl.ADDR_RESOLUTION_ENABLE;
            RpaInterval = CyneRenUtils.PRIVACY_RPA_INTERVAL_DEFAULT;
        }
    }
}
