/*
 * Converts between text and BelmeRixUUID. The 16-bit, 32-bit or 128-bit form is chosen from how
 * many hex digits remain once outer braces or parentheses, a "0x" prefix and all dashes are
 * removed. Text that fits none of the lengths, or fails to parse, becomes null instead of an
 * exception. ConvertTo writes the shortest valid form, giving 16- and 32-bit values a "0x" prefix.
 * The 128-bit bytes are reversed on the way in and on the way out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixUUIDTypeConverter : TypeConverter
    {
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

            string uuidText = ((string)value).Trim();
            // Only the outer brackets are stripped, so "{1234}" and "(1234)" both reduce to
            // "1234".
            uuidText = uuidText.TrimStart(new char[] { '{', '(' });
            string val = uuidText.TrimEnd(new char[] { '}', ')' });
            
            if(val.StartsWith("0x",System.StringComparison.OrdinalIgnoreCase))
            {
                val = val.Substring(2);
            }
 
           int index = -1;
           // Every dash is removed, so a dashed 128-bit UUID shrinks to its 32 hex digits.
           while((index = val.IndexOf('-'))>=0)
           {
               val = val.Remove(index, 1);
           }

           int nLength = val.Length;
           BelmeRixUUID bleUUID = null;
            try
            {
                // The branch follows the digit count, not the value: "0x1234" has four digits and
                // becomes a 16-bit UUID, while "00001234" has eight and becomes a 32-bit one.
                // Empty text makes the parse throw and ends as null. Lengths from 9 to 31, or
                // above 32, match no branch and also give null.
                if (nLength <= 4)
                {
                    ushort uuid16 = ushort.Parse(val, NumberStyles.HexNumber, culture);
                    bleUUID = new BelmeRixUUID(uuid16);
                }
                else if(nLength <= 8)
                {
                    uint uuid32 = uint.Parse(val, NumberStyles.HexNumber, culture);
                    bleUUID = new BelmeRixUUID(uuid32);
                }
                else if (nLength == 32)
                {
                    //// Convert string like "C05A26AB5CA14FBFBE5B0183A19827FF" 
                    val = Regex.Replace(val, "(" + ':' + "{1})", "");
                    // A ':' is inserted after every two characters and the trailing one is
                    // trimmed, so "C05A...FF" becomes "C0:5A:...:FF", the form handed to the
                    // byte-string parser with ':' as separator.
                    val = Regex.Replace(val, "(.{2})", "$1" + ':');
                    val = val.TrimEnd(':');

                    byte[] bytes;
                    bool bRet = MelreLinUtils.TryConvertDataByteStringToRawBytes(val, ':', out bytes);
                    // The digits are read from the most significant byte first, and the reverse
                    // flips them to the order BelmeRixUUID takes.
                    Array.Reverse(bytes);
                    if (bRet)
                    {
                        // If the byte parse reports failure, bleUUID stays null.
                        bleUUID = new BelmeRixUUID(bytes);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is only written to debug output; callers see null.
                System.Diagnostics.Debug.WriteLine("Exception Message: " + e.Message);
                bleUUID = null;
            }
            return bleUUID;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixUUID uuid = value as BelmeRixUUID; 
            if (uuid != null)
            {
                // The 16-bit check comes first, so a UUID valid in more than one form is written
                // in the shortest.
                if (uuid.IsUUID16Valid)
                {
                    // X4 pads to four uppercase digits, so 0x1A becomes "0x001A"; the 32-bit
                    // branch pads to eight digits the same way.
                    return string.Format("0x{0:X4}",uuid.UUID16);
                }
                else if (uuid.IsUUID32Valid)
                {
                    return string.Format("0x{0:X8}",uuid.UUID32);
                }
                else
                {
                    byte[] _uuidBytes = uuid.UUID128;
                    // This undoes the reversal done in ConvertFrom, so the bytes are written in
                    // the order they were read from text.
                    Array.Reverse(_uuidBytes);
                    return MelreLinUtils.GetRawDataBytesAsString(_uuidBytes, '\0');
                }
                
            }
            // Values that are not a BelmeRixUUID, including null, give null.
            return null;
        }
    }
}
