/*
 * Converts between separator-delimited hexadecimal text and BelmeRixClonableList<T>, reusing
 * NumberHexConverter<T> to parse and format each element. ConvertFrom may first tidy the text with
 * MelreLinUtils.FormatValueText, then splits it on the separator and parses each entry, so one bad
 * entry makes the whole result null. ConvertTo formats every element and joins them with the
 * separator. The prefix flag from the constructor reaches the base and decides whether formatted
 * elements carry "0x".
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixCloneableListTypeConverter<T> : NumberHexConverter<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// The same character is used to split input and to join output, so text written by
        /// ConvertTo parses back through the same converter.
        /// </summary>
        private readonly char m_splitChar;
        protected bool m_formatValueText;

        /// <summary>
        /// With this constructor, formatted elements carry the "0x" prefix.
        /// </summary>
        public BelmeRixCloneableListTypeConverter(char splitChar)
            : this(splitChar, true)
        {
        }

        public BelmeRixCloneableListTypeConverter(char splitChar, bool prefixHexIdentifier)
            : base(prefixHexIdentifier)
        {
            m_splitChar = splitChar;
            // Text is tidied by MelreLinUtils.FormatValueText before splitting unless a
            // subclass clears this flag.
            m_formatValueText = true;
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

            try
            {
                string str = (string)value;
                if (m_formatValueText)
                {
                    str = MelreLinUtils.FormatValueText(str, m_splitChar);
                }
                // Empty entries are dropped. If the text reaching this point is "a;;0x1F" with
                // ';', two entries remain, and text with no entries yields an empty list rather
                // than null.
                string[] values = str.Split(new char[] { m_splitChar }, StringSplitOptions.RemoveEmptyEntries);
                BelmeRixClonableList<T> list = new BelmeRixClonableList<T>();
                foreach (string s in values)
                {
                    string v = s;

                    // Entries are not trimmed first, so the prefix is removed only when it is the
                    // entry's first character. Whitespace around bare digits is still accepted by
                    // the hex parse.
                    if (v.StartsWith("0x", System.StringComparison.OrdinalIgnoreCase))
                    {
                        v = v.Substring(2);
                    }

                    object obj = null;
                    // False means T is not one of the integer types NumberHexConverter handles,
                    // and the whole list is then abandoned.
                    if (!TryConvertFrom(v, culture, out obj))
                    {
                        return null;
                    }

                    list.Add((T)obj);
                }
                return list;
            }
            catch
            {
            }
            // This line is reached when parsing throws, for example on a non-hex digit or a value
            // too large for T, so bad input gives null instead of an exception.
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A value that is not a BelmeRixClonableList<T> makes this cast throw.
            BelmeRixClonableList<T> list = (BelmeRixClonableList<T>)value;
            if (list == null)
            {
                return null;
            }
            StringBuilder builder = new StringBuilder();

            foreach (T element in list)
            {
                object str = null;
                if (!TryConvertTo(element, out str))
                {
                    return null;
                }
                // Each element is followed by the separator, and the trailing one is trimmed
                // below. With ':' and no prefix, bytes 0x0A and 0xFF become "0A:FF:" and then
                // "0A:FF"; an empty list gives an empty string.
                builder.AppendFormat("{0}{1}", (string)str, m_splitChar);
            }

            return builder.ToString().TrimEnd(new char[] { m_splitChar });
        }
    }
}
