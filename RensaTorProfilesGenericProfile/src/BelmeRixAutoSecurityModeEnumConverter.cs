/*
 * Gives BelmeRixAutoSecurityMode a localised text form and parses it back, handling only String
 * conversions itself and passing other types to EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoSecurityMode (Mode1 or Mode2) to its Resource1 text and back.
    /// </summary>
    public class BelmeRixAutoSecurityModeEnumConverter : EnumConverter
    {
        public BelmeRixAutoSecurityModeEnumConverter() : base(typeof(BelmeRixAutoSecurityMode))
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
            // The text must match one of the two resources exactly, including case. The culture
            // argument is not used, and any other text returns null below.
            if (stringVal.Equals(Resource1.SecurityModeEnumMode1))
            {
                return BelmeRixAutoSecurityMode.Mode1;
            }
            else if (stringVal.Equals(Resource1.SecurityModeEnumMode2))
            {
                return BelmeRixAutoSecurityMode.Mode2;
            }

            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // A null destinationType throws at Equals, and this override produces only String.
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null. A value other than Mode1 or Mode2, such as one cast from an
            // unlisted integer, reaches default and returns null.
            BelmeRixAutoSecurityMode enumVal = (BelmeRixAutoSecurityMode)value;
            switch (enumVal)
            {
                case BelmeRixAutoSecurityMode.Mode1:
                    return Resource1.SecurityModeEnumMode1;
                case BelmeRixAutoSecurityMode.Mode2:
                    return Resource1.SecurityModeEnumMode2;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
