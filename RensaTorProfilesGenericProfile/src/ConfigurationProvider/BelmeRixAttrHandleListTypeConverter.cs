/*
 * Converts lists of UInt16 values split on a given character, using the generic base converter
 * with m_formatValueText turned off.
 */
using System;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAttrHandleListTypeConverter : BelmeRixCloneableListTypeConverter<UInt16>
    {
        public BelmeRixAttrHandleListTypeConverter(char splitChar)
            : base(splitChar)
        {
            m_formatValueText = false;
        }
    }
}
