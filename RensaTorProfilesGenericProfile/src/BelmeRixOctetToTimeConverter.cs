/*
 * Converts ushort time values to and from display text with a µs unit. Formatting writes the
 * number, a space and the unit. Parsing trims the text, strips a trailing unit if there is one and
 * parses the rest as UInt16 in the given culture. Non-string sources and targets are handed to the
 * base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        public class BelmeRixOctetToTimeConverter : TypeConverter
        {
            private const string UNIT = "µs";
            private const string FORMAT = "{0} {1}";

            public BelmeRixOctetToTimeConverter()
            {
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return (sourceType.Equals(typeof(string)) || base.CanConvertFrom(context, sourceType));
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return (destinationType.Equals(typeof(string)) || base.CanConvertTo(context, destinationType));
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value.GetType().Equals(typeof(string)))
                {
                    // Example: " 150 µs " trims to "150 µs", then drops the unit to give "150 ",
                    // then trims again to "150", which parses as 150. "150" without a unit gives
                    // the same result.
                    string strValue = ((string)value).Trim();
                    if (strValue.EndsWith(UNIT))
                    {
                        strValue = strValue.Substring(0, strValue.Length - UNIT.Length);
                        strValue = strValue.Trim();
                    }
                    // Text that is not a number, or is outside 0 to 65535, makes UInt16.Parse
                    // throw FormatException or OverflowException, and nothing here catches it.
                    return UInt16.Parse(strValue, culture);
                }
                else
                {
                    return base.ConvertFrom(context, culture, value);
                }
            }

            public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
            {
                if (destinationType.Equals(typeof(string)))
                {
                    // This unboxes directly, so value must be a boxed ushort; 150 becomes "150
                    // µs". Formatting uses the current culture, not the culture argument.
                    return String.Format(FORMAT, (ushort)value, UNIT);
                }
                else
                {
                    return base.ConvertTo(context, culture, value, destinationType);
                }
            }
        }
    }
}
