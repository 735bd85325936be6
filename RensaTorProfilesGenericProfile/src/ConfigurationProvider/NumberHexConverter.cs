/*
 * Converts values of an integer type T to and from hexadecimal text, optionally prefixed with
 * "0x". ConvertFrom trims the text, drops a leading "0x" and calls TryConvertFrom, which picks a
 * parser by T's type. ConvertTo calls TryConvertTo, which pads the digits to T's width. Both
 * helpers are protected, so BelmeRixCloneableListTypeConverter applies them to each list element.
 * A T outside the seven handled integer types makes both directions give null.
 */
using System.Globalization;
using System.ComponentModel;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class NumberHexConverter<T> : TypeConverter where T : struct
    {
        /// <summary>
        /// When true, TryConvertTo writes "0x" before the digits; ConvertFrom accepts text with or
        /// without the prefix.
        /// </summary>
        private bool m_prefixHexIdentifier;

        public NumberHexConverter()
            : this(true)
        {
        }

        public NumberHexConverter(bool prefixHexIdentifier)
        {
            m_prefixHexIdentifier = prefixHexIdentifier;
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

            // The prefix check ignores case, so "0X1f" and "1F" both reach the parser as bare hex
            // digits.
            string str = ((string)value).Trim();
            if (str.StartsWith("0x", System.StringComparison.OrdinalIgnoreCase))
            {
                str = str.Substring(2);
            }

            object obj;
            // Parse exceptions from TryConvertFrom are not caught here, so bad digits or overflow
            // throw; only an unsupported T gives null.
            if (TryConvertFrom(str, culture, out obj))
            {
                return obj;
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            object str;
            if (TryConvertTo(value, out str))
            {
                return str;
            }

            return null;
        }

        protected bool TryConvertFrom(string value, CultureInfo culture, out object obj)
        {
            bool ret = false;
            // obj holds a boxed default(T) when T is unsupported and false is returned.
            obj = default(T);

            // The typeof checks pick the parser for T, and the parsed value is boxed as that exact
            // type, so callers can unbox it as T.
            if (typeof(T) == typeof(byte))
            {
                obj = byte.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(ushort))
            {
                obj = ushort.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(uint))
            {
                obj = uint.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(ulong))
            {
                obj = ulong.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(short))
            {
                // HexNumber reads signed types as two's complement: "FFFF" gives -1 for short, and
                // "8000" gives -32768.
                obj = short.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(int))
            {
                obj = int.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }
            else if (typeof(T) == typeof(long))
            {
                obj = long.Parse(value, NumberStyles.HexNumber, culture);
                ret = true;
            }

            return ret;
        }

        protected bool TryConvertTo(object value, out object ret)
        {
            bool retVal = false;
            ret = string.Empty;

            string format = "{0:X}";
            if (typeof(T) == typeof(byte))
            {
                // Widths match T's size in hex digits, so a byte 0x5 prints as "05" and a ushort
                // 0x1A as "001A".
                format = "{0:X2}";
                retVal = true;
            }
            else if (typeof(T) == typeof(ushort) || typeof(T) == typeof(short))
            {
                format = "{0:X4}";
                retVal = true;
            }
            else if (typeof(T) == typeof(uint) || typeof(T) == typeof(int))
            {
                format = "{0:X8}";
                retVal = true;
            }
            else if (typeof(T) == typeof(ulong) || typeof(T) == typeof(long))
            {
                format = "{0:X16}";
                retVal = true;
            }

            if (m_prefixHexIdentifier)
            {
                format = "0x" + format;
            }

            if (retVal)
            {
                // The value is formatted by its own runtime type at T's width. A short -1 gives
                // "FFFF", or "0xFFFF" when the prefix flag is set.
                ret = string.Format(format, value);
            }

            return retVal;
        }
    }
}
