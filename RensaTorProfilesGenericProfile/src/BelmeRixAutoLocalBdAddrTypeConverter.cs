/*
 * Converts BelmeRixAutoLocalBdAddrType values to and from their Resource1 texts, and handles only
 * string conversions itself. Any other source or destination type goes to the base EnumConverter.
 * ConvertFrom and ConvertTo are inverse lookups, so a new enum member needs a branch in each.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps the four BelmeRixAutoLocalBdAddrType values to their Resource1 texts and back. Both
    /// directions must keep the same pairing.
    /// </summary>
    internal class BelmeRixAutoLocalBdAddrTypeConverter : EnumConverter
    {
        /// <summary>
        /// Binding the base to this enum type lets the non-string paths below convert this enum.
        /// </summary>
        public BelmeRixAutoLocalBdAddrTypeConverter() : base(typeof(BelmeRixAutoLocalBdAddrType))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws here, because GetType is called before any check.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // String.Equals compares ordinally and case-sensitively, so text differing only in
            // letter case falls through to null.
            if (stringVal.Equals(Resource1.LocalBdAddrTypePublic))
            {
                return BelmeRixAutoLocalBdAddrType.Public;
            }
            else if (stringVal.Equals(Resource1.LocalBdAddrTypeRandomStatic))
            {
                return BelmeRixAutoLocalBdAddrType.RandomStatic;
            }
            else if (stringVal.Equals(Resource1.LocalBdAddrTypeRandomResolvable))
            {
                // The resolvable resource text maps to RPA_Public, and the non-resolvable one to
                // RPA_Random; ConvertTo mirrors this pairing.
                return BelmeRixAutoLocalBdAddrType.RPA_Public;
            }
            else if (stringVal.Equals(Resource1.LocalBdAddrTypeRandomNonResolvable))
            {
               return BelmeRixAutoLocalBdAddrType.RPA_Random;
            }

            // Text that matches none of the resources exactly gives null instead of the base enum
            // parsing.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // A null destinationType throws here instead of reaching the base converter.
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }


            // A value of another type throws on unboxing, and an unlisted value gives null.
            BelmeRixAutoLocalBdAddrType enumVal = (BelmeRixAutoLocalBdAddrType)value;
            switch (enumVal)
            {
                case BelmeRixAutoLocalBdAddrType.Public:
                    return Resource1.LocalBdAddrTypePublic;
                case BelmeRixAutoLocalBdAddrType.RandomStatic:
                    return Resource1.LocalBdAddrTypeRandomStatic;
                case BelmeRixAutoLocalBdAddrType.RPA_Public:
                    return Resource1.LocalBdAddrTypeRandomResolvable;
                case BelmeRixAutoLocalBdAddrType.RPA_Random:
                    return Resource1.LocalBdAddrTypeRandomNonResolvable;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
