/*
 * Translates BelmeRixAutoSecurityMode to and from its two resource display strings and leaves
 * non-string conversions to EnumConverter. Unknown text or an unlisted enum value yields null
 * rather than an exception.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAutoSecurityModeEnumConverter : EnumConverter
    {
        public BelmeRixAutoSecurityModeEnumConverter() : base(typeof(BelmeRixAutoSecurityMode))
        {
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value)
        {
            // A null value throws NullReferenceException at GetType before the base converter is
            // reached.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }
            
            var strEnumValue = (string) value;
            // The match is exact and case-sensitive through string.Equals, and the culture
            // argument plays no part.
            if (strEnumValue.Equals(CyneRenResource.SecurityModeEnumMode1))
            {
                return BelmeRixAutoSecurityMode.Mode1;
            }

            if (strEnumValue.Equals(CyneRenResource.SecurityModeEnumMode2))
            {
                return BelmeRixAutoSecurityMode.Mode2;
            }
            
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A boxed object of another type makes this cast throw InvalidCastException; a mode
            // value other than Mode1 or Mode2 falls past the switch and returns null.
            var securityMode = (BelmeRixAutoSecurityMode) value;
            switch (securityMode)
            {
                case BelmeRixAutoSecurityMode.Mode1:
                    return CyneRenResource.SecurityModeEnumMode1;
                
                case BelmeRixAutoSecurityMode.Mode2:
                    return CyneRenResource.SecurityModeEnumMode2;
            }

            return null;
        }
    }
}
