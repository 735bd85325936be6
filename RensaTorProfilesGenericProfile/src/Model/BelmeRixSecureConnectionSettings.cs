using System;

using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Secure connection settings
    /// </summary>
    [Serializable]
    public class BelmeRixSecureConnectionSettings : MarshalByRefObject, IBelmeRixAutoSecureConnectionSettings
    {
        /// <summary>
        /// Random number
        /// </summary>
        public byte[] RandomNumber { get; internal set; }

        /// <summary>
        /// Out of band key
        /// </summary>
        public byte[] OOBKey { get; internal set; }

        /// <summary>
        /// Out of band data
        /// </summary>
        public byte[] OOBData { get; internal set; }

        internal BelmeRixSecureConnectionSettings()
        {
            // All arrays start empty rather than null, so readers can take Length without a null
            // check.
            RandomNumber = new byte[0];
            OOBKey = new byte[0];
            OOBData = new byte[0];
        }
    }
}
