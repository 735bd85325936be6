/*
 * Converts the four BelmeRixAutoLocalBdAddrType values to and from their CyneRenResource texts,
 * for use inside this assembly only. ConvertFrom tries each text in turn and returns the matching
 * value. ConvertTo uses a switch for the reverse mapping. Other input types and destination types
 * fall back to EnumConverter for the same enum. RANDOM_RESOLVABLE_PRIVATE and
 * RANDOM_NON_RESOLVABLE_PRIVATE pair with resources named without "Private", so the names do not
 * match one for one.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Represents a class that converts type BelmeRixAutoLocalBdAddrType.
    /// </summary>
    internal class BelmeRixAutoLocalBdAddrTypeConverter : EnumConverter
    {
        public BelmeRixAutoLocalBdAddrTypeConverter() : base(typeof(global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType))
        {
        }

        /// <summary>
        /// Non-string input, for example a boxed enum value, goes to EnumConverter. A string must
        /// equal one of the four resource texts exactly.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value.GetType().Equals(typeof(String))))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String strValue = (String)value;

            if (strValue.Equals(CyneRenResource.LocalBdAddrTypePublic))
            {
                return global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.PUBLIC;
            }

            if (strValue.Equals(CyneRenResource.LocalBdAddrTypeRandomStatic))
            {
                return global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_STATIC;
            }

            // The resolvable and non-resolvable texts are checked separately, so each must differ
            // from the other three for the conversion to round-trip.
            if (strValue.Equals(CyneRenResource.LocalBdAddrTypeRandomResolvable))
            {
                return global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_RESOLVABLE_PRIVATE;
            }

            if (strValue.Equals(CyneRenResource.LocalBdAddrTypeRandomNonResolvable))
            {
                return global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_NON_RESOLVABLE_PRIVATE;
            }

            // An unrecognised string gives null rather than throwing.
            return null;
        }

        /// <summary>
        /// Any destination type other than string is delegated to EnumConverter; for string, value
        /// must be a BelmeRixAutoLocalBdAddrType or the cast throws.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!(destinationType.Equals(typeof(String))))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The value is unboxed directly, so it must be a BelmeRixAutoLocalBdAddrType; an
            // unnamed numeric value falls to default and gives null.
            global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType attributeValue = (global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType)value;

            switch (attributeValue)
            {
                case global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.PUBLIC:
                    return CyneRenResource.LocalBdAddrTypePublic;

                case global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_STATIC:
                    return CyneRenResource.LocalBdAddrTypeRandomStatic;

                case global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_RESOLVABLE_PRIVATE:
                    return CyneRenResource.LocalBdAddrTypeRandomResolvable;

                case global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_NON_RESOLVABLE_PRIVATE:
                    return CyneRenResource.LocalBdAddrTypeRandomNonResolvable;

                default:
                    return null;
            }
        }
    }
}
