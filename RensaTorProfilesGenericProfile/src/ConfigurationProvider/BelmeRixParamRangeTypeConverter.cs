/*
 * Converts a ushort count of fixed-size steps to and from text showing the scaled value followed
 * by a unit. ConvertTo multiplies the count by the multiplier and appends the unit. ConvertFrom
 * removes the unit, divides by the multiplier and rounds down, so text between two steps lands on
 * the lower one.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixParamRangeTypeConverter : TypeConverter
    {
        private readonly double m_multiplier;
        private readonly string m_unit;
        private const string format = "{0} {1}";
        
        public BelmeRixParamRangeTypeConverter(double multiplier, string unit)
        {
            m_multiplier = multiplier;
            m_unit = unit;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType.Equals(typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return destinationType.Equals(typeof(string)) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string str = ((string)value).Trim();
            // The unit is optional on input, so a bare number is accepted too.
            if (str.EndsWith(m_unit))
            {
                str = str.Substring(0, str.Length - m_unit.Length);
                str = str.Trim();
            }

            // Parse failures are not caught here, so bad text throws instead of returning null.
            double doubleValue = double.Parse(str, culture);
            // Rounding down snaps to the step below. With multiplier 1.25 and unit "ms", "100 ms"
            // gives 80, while "101 ms" gives 80.8, which is floored to 80 and shows again as "100
            // ms".
            return (ushort) Math.Floor(doubleValue/m_multiplier);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            
            // The value must be a boxed ushort for this unbox to succeed.
            double doubleValue = ((ushort)value)*m_multiplier;
            return string.Format(format, doubleValue, m_unit);
        }
    }
}
