/*
 * Converts lists of Byte values split on a given character, relying wholly on the generic base
 * converter.
 */
using System;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{

    public class BelmeRixAttrValueOffsetListTypeConverter : BelmeRixCloneableListTypeConverter<Byte>
    {
        public BelmeRixAttrValueOffsetListTypeConverter(char splitChar)
            : base(splitChar)
        {
        }
    }
}
