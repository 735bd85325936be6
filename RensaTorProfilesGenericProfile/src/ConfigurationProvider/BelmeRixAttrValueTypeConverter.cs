using System;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{

    /// <summary>
    /// Represents a class that converts an attribute value to and from a string of bytes.
    /// By default the bytes are separated by ':'.
    /// </summary>
    public class BelmeRixAttrValueTypeConverter : BelmeRixCloneableListTypeConverter<Byte>
    {
        /// <summary>
        /// Uses ':' as the separator, so three bytes appear as "01:02:03".
        /// </summary>
        public BelmeRixAttrValueTypeConverter() : base(':', false)
        {
        }
        
        public BelmeRixAttrValueTypeConverter(char splitChar)
            : base(splitChar, false)
        {
        }
    }
}
