/*
 * Shows BelmeRixAutoBdAddrType as localised text and reads it back for TypeConverter users. It
 * does only the String conversions itself and leaves other types to EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoBdAddrType to its Resource1 display text and back. The pairs in both methods
    /// must stay matched.
    /// </summary>
    public class BelmeRixBdAddrTypeEnumConverter : EnumConverter
    {
        public BelmeRixBdAddrTypeEnumConverter() : base(typeof(BelmeRixAutoBdAddrType))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType before any matching.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // Matching is exact and case-sensitive. Random pairs with a resource named
            // RandomAddressEnumText rather than a BdAddrType name, so both methods must use that
            // same resource.
            if (stringVal.Equals(Resource1.BdAddrTypePublic))
            {
                return BelmeRixAutoBdAddrType.Public;
            }
            else if (stringVal.Equals(Resource1.RandomAddressEnumText))
            {
                return BelmeRixAutoBdAddrType.Random;
            }

            // Text that matches neither resource yields null, not an exception.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and an unlisted enum value formats as null.
            BelmeRixAutoBdAddrType enumVal = (BelmeRixAutoBdAddrType)value;
            switch (enumVal)
            {
                case BelmeRixAutoBdAddrType.Public:
                    return Resource1.BdAddrTypePublic;
                case BelmeRixAutoBdAddrType.Random:
                    return Resource1.RandomAddressEnumText;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
