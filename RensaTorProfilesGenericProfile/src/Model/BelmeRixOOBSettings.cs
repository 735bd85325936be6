using System;

using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Out of band settings
    /// </summary>
    [Serializable]
    public class BelmeRixOOBSettings : MarshalByRefObject, IBelmeRixAutoOOBSettings
    {
        /// <summary>
        /// Out of band flag
        /// </summary>
        public BelmeRixAutoOOBFlag OOBFlag { get; private set; }

        /// <summary>
        /// Out of band key
        /// </summary>
        public byte[] OOBKey { get; private set; }

        /// <summary>
        /// Out of band data
        /// </summary>
        public byte[] OOBData { get; private set; }

        /// <summary>
        /// Default out of band settings
        /// </summary>
        public BelmeRixOOBSettings()
            : this(default(BelmeRixAutoOOBFlag), new byte[16], new byte[0])
        {
        }

        /// <summary>
        /// Out of band settings
        /// </summary>
        /// <param name="oobFlag">Out of band flag</param>
        /// <param name="oobKey">Out of band key</param>
        /// <param name="oobData">Out of band data</param>
        public BelmeRixOOBSettings(BelmeRixAutoOOBFlag oobFlag, byte[] oobKey, byte[] oobData)
        {
            // The arrays are stored as given, with no length check or copy. The default
            // constructor passes a 16-byte zero key and empty data.
            OOBFlag = oobFlag;
            OOBKey = oobKey;
            OOBData = oobData;
        }
    }
}
