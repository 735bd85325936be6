/*
 * Binds the generic list converter to byte items with prefixHexIdentifier false. Without an
 * argument, the split character is ':'.
 */
using RensaTor.Automation;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixAttrValueTypeConverter : BelmeRixCloneableListTypeConverter<byte>
    {
        public BelmeRixAttrValueTypeConverter() : base(':', false)
        {
        }

        public BelmeRixAttrValueTypeConverter(char splitChar) : base(splitChar, false)
        {
        }
    }
}
