/*
 * Binds the generic list converter to UInt16 items, splitting on the caller's character with
 * prefixHexIdentifier left true.
 */
using System;

using RensaTor.Automation;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixAttrHandleListTypeConverter : BelmeRixCloneableListTypeConverter<UInt16>
    {
        public BelmeRixAttrHandleListTypeConverter(char splitChar) : base(splitChar)
        {
           
        }
    }
}
