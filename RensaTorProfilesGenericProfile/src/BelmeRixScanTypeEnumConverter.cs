/*
 * Shows BelmeRixAutoScanType as localised text and reads it back. It converts only to and from
 * String itself and leaves other types to EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoScanType (Active or Passive) to its Resource1 display text and back.
    /// </summary>
    public class BelmeRixScanTypeEnumConverter : EnumConverter
    {
        public BelmeRixScanTypeEnumConverter() : base(typeof(BelmeRixAutoScanType))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType here.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // The comparison is exact and case-sensitive, with Active tested before Passive, and
            // the culture argument is not consulted.
            if (stringVal.Equals(Resource1.ScanTypeActiveEnumText))
            {
                return BelmeRixAutoScanType.Active;
            }
            else if (stringVal.Equals(Resource1.ScanTypePassiveEnumText))
            {
                return BelmeRixAutoScanType.Passive;
            }

            // Any other text returns null, so callers must check for it.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and a value other than Active or Passive reaches default
            // and gives null.
            BelmeRixAutoScanType enumVal = (BelmeRixAutoScanType)value;
            switch (enumVal)
            {
                case BelmeRixAutoScanType.Active:
                    return Resource1.ScanTypeActiveEnumText;
                case BelmeRixAutoScanType.Passive:
                    return Resource1.ScanTypePassiveEnumText;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
