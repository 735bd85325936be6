/*
 * Converts a BelmeRixClonableList<T> of numbers to and from one line of text, with items separated
 * by a chosen character. The NumberHexConverter<T> base parses and formats each item and also
 * receives the prefixHexIdentifier flag; this class only splits, strips and joins. If any item
 * fails, the whole conversion returns null, so callers never get a partial list or string.
 */
using System;
using System.Text;

using RensaTor.Common;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixCloneableListTypeConverter<T> : NumberHexConverter<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// The separator is used to split input text and to join output items, and it is also given
        /// to MelreLinUtils.FormatValueText before splitting.
        /// </summary>
        private readonly char m_splitChar;

        /// <summary>
        /// Defaults prefixHexIdentifier to true.
        /// </summary>
        public BelmeRixCloneableListTypeConverter(char splitChar)
            : this(splitChar, true)
        {
        }

        public BelmeRixCloneableListTypeConverter(char splitChar, bool prefixHexIdentifier)
            : base(prefixHexIdentifier)
        {
            m_splitChar = splitChar;
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.Equals(typeof(String)) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.Equals(typeof(String)) || base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            try
            {
                String stringAsStringToConvert = (String)value;
                stringAsStringToConvert = MelreLinUtils.FormatValueText(stringAsStringToConvert, m_splitChar);
                // RemoveEmptyEntries drops blanks left by doubled or trailing separators, so
                // splitting "01::02:" on ':' gives only "01" and "02". If no item remains, an
                // empty list is returned, not null.
                String[] stringListAsStringsToConvert =
                    stringAsStringToConvert.Split(new char[] { m_splitChar }, StringSplitOptions.RemoveEmptyEntries);

                BelmeRixClonableList<T> resultList = new BelmeRixClonableList<T>();
                foreach (String stringAsStringItemToConvert in stringListAsStringsToConvert)
                {
                    String tmpStringAsStringItemToConvert = stringAsStringItemToConvert;
                    // An optional 0x or 0X prefix is removed from each item before the base parser
                    // sees it, so "0x1A" and "1A" are read the same way.
                    if (tmpStringAsStringItemToConvert.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    {
                        tmpStringAsStringItemToConvert = tmpStringAsStringItemToConvert.Substring(2);
                    }

                    Object convertedLonguint = null;
                    if (!base.TryConvertFrom(tmpStringAsStringItemToConvert, culture, out convertedLonguint))
                    {
                        // One unparsable item discards the items already collected.
                        return null;
                    }

                    resultList.Add((T)convertedLonguint);
                }

                return resultList;
            }
            catch
            {
                // Any exception from formatting, splitting or the cast to T also ends as null
                // instead of propagating.
                return null;
            }
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A value that is not a BelmeRixClonableList<T> makes this cast throw. Only a null
            // value reaches the null return below.
            BelmeRixClonableList<T> convertItemList = ((BelmeRixClonableList<T>)value);
            if (convertItemList == null)
            {
                return null;
            }

            StringBuilder resultStringBuilder = new StringBuilder();
            foreach (T convertItem in convertItemList)
            {
                Object convertedItemText = null;
                if (base.TryConvertTo(convertItem, out convertedItemText))
                {
                    // Each item is written followed by the separator, so items formatted as a and
                    // b with ':' build "a:b:" before the trim.
                    resultStringBuilder.AppendFormat("{0}{1}", (String)convertedItemText, m_splitChar);
                }
                else
                {
                    return null;
                }
            }
            char[] charsToTrim = { m_splitChar };

            // TrimEnd removes the trailing separator, and an empty list gives an empty string.
            return resultStringBuilder.ToString().TrimEnd(charsToTrim);
        }
    }
}
