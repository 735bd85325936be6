/*
 * Binds the generic list converter to byte items, splitting on the caller's character with
 * prefixHexIdentifier left true.
 */
using RensaTor.Automation;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixAttrValueOffsetListTypeConverter : BelmeRixCloneableListTypeConverter<byte>
    {
        public BelmeRixAttrValueOffsetListTypeConverter(char splitChar) : base(splitChar)
        {
           
        }
    }
}
