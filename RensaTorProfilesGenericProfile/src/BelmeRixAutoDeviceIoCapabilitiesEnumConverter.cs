/*
 * Lets property grids and other TypeConverter users show the I/O capability enum as localised text
 * and read that text back. Only the String case is handled here, and other source and destination
 * types fall through to EnumConverter. Each method keeps its own copy of the pairing. Adding an
 * enum value or resource therefore means editing both methods, or the new value will format as
 * null or fail to parse.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps the five BelmeRixAutoDeviceIoCapabilities values to their Resource1 texts and back. The
    /// resource named KeyboardAndDisplay pairs with the enum value KeyboardDisplay in both
    /// directions.
    /// </summary>
    public class BelmeRixAutoDeviceIoCapabilitiesEnumConverter : EnumConverter
    {
        public BelmeRixAutoDeviceIoCapabilitiesEnumConverter() : base(typeof(BelmeRixAutoDeviceIoCapabilities))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType, because this check runs before any null test.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // Matching uses String.Equals, which is ordinal and case-sensitive, and the culture
            // argument is ignored. A text that differs from the resource only in letter case falls
            // through every branch.
            if (stringVal.Equals(Resource1.SecurityIoCapabilitiesEnumNoInputNoOutput))
            {
                return BelmeRixAutoDeviceIoCapabilities.NoInputNoOutput;
            }
            else if (stringVal.Equals(Resource1.SecurityIoCapabilitiesEnumDisplayOnly))
            {
                return BelmeRixAutoDeviceIoCapabilities.DisplayOnly;
            }
            else if (stringVal.Equals(Resource1.SecurityIoCapabilitiesEnumKeyboardOnly))
            {
                return BelmeRixAutoDeviceIoCapabilities.KeyboardOnly;
            }
            else if (stringVal.Equals(Resource1.SecurityIoCapabilitiesEnumDisplayYesNo))
            {
                return BelmeRixAutoDeviceIoCapabilities.DisplayYesNo;
            }
            else if (stringVal.Equals(Resource1.SecurityIoCapabilitiesEnumKeyboardAndDisplay))
            {
               return BelmeRixAutoDeviceIoCapabilities.KeyboardDisplay;
            }

            // Unmatched text gives null instead of an exception, so callers must treat null as a
            // parse failure.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing a null value throws here. An enum value outside the five cases reaches
            // default and formats as null.
            BelmeRixAutoDeviceIoCapabilities enumVal = (BelmeRixAutoDeviceIoCapabilities)value;
            switch (enumVal)
            {
                case BelmeRixAutoDeviceIoCapabilities.NoInputNoOutput:
                    return Resource1.SecurityIoCapabilitiesEnumNoInputNoOutput;
                case BelmeRixAutoDeviceIoCapabilities.DisplayOnly:
                    return Resource1.SecurityIoCapabilitiesEnumDisplayOnly;
                case BelmeRixAutoDeviceIoCapabilities.KeyboardOnly:
                    return Resource1.SecurityIoCapabilitiesEnumKeyboardOnly;
                case BelmeRixAutoDeviceIoCapabilities.DisplayYesNo:
                    return Resource1.SecurityIoCapabilitiesEnumDisplayYesNo;
                case BelmeRixAutoDeviceIoCapabilities.KeyboardDisplay:
                    return Resource1.SecurityIoCapabilitiesEnumKeyboardAndDisplay;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
