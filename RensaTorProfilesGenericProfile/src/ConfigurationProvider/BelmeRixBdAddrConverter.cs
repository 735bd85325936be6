/*
 * Converts a 48-bit device address between a ulong and text for property grids. ConvertTo writes
 * the low six bytes as uppercase hex octets joined by colons. ConvertFrom strips separators and an
 * optional 0x prefix, then parses up to twelve hex digits. Any other source or destination type
 * goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Shows a 48-bit device address held as a ulong as six hex octets, most significant first,
    /// joined by ':' ("00:A0:50:12:34:56"), and reads such text (with or without the colons) back.
    /// </summary>
    public class BelmeRixBdAddrConverter : TypeConverter
    {
        private const int BD_ADDR_OCTETS = 6;

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // Colons, dashes and spaces are all removed, so "00-A0-50-12-34-56" and "00 a0 50 12
            // 34 56" both become "00A050123456".
            string hex = str.Trim().Replace(":", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty);
            // The prefix is tested after the separators are gone, so " 0x 1234" is accepted as
            // 0x1234.
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hex = hex.Substring(2);
            }
            // Twelve digits is the most that six octets hold. Fewer digits are allowed, so "1234"
            // reads as 0x1234.
            if (hex.Length == 0 || hex.Length > BD_ADDR_OCTETS * 2)
            {
                throw new FormatException(CyneRenResource.ErrMsgBdAddrInvalid);
            }
            // A character that is not a hex digit makes ulong.Parse throw FormatException.
            return ulong.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string) || !(value is ulong))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            ulong addr = (ulong)value;
            StringBuilder sb = new StringBuilder();
            // Octet i holds bits 8i to 8i+7, and i runs from 5 down to 0. So 0x00A050123456 gives
            // 00, A0, 50, 12, 34, 56, and bits above 48 are never shown.
            for (int i = BD_ADDR_OCTETS - 1; i >= 0; i--)
            {
                sb.Append(((addr >> (8 * i)) & 0xFF).ToString("X2"));
                if (i > 0)
                {
                    sb.Append(':');
                }
            }
            return sb.ToString();
        }
    }
}
