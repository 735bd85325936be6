/*
 * Parses text into a BelmeRixUUID and formats one back, choosing the 16-, 32- or 128-bit form by
 * how many hex digits remain after cleanup. ConvertFrom strips braces, parentheses, a 0x prefix
 * and dashes, then parses according to length. ConvertTo writes 16- and 32-bit values with a 0x
 * prefix, which ConvertFrom removes again. Parse failures and unsupported lengths give null rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RensaTor.Common.Datatypes;
using RensaTor.Common;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixUUIDTypeConverter : TypeConverter
    {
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
            // A null value throws at GetType before the String test.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // TrimStart and TrimEnd remove any number of these characters, so "{1234}" and
            // "((1234))" both reduce to "1234".
            String stringAsStringValToConvert = ((String)value).Trim().TrimStart(new char[] { '{', '(' });
            String stringAsTmpStringValToConvert = stringAsStringValToConvert.TrimEnd(new char[] { '}', ')' });
            // The prefix is removed because NumberStyles.HexNumber does not accept it.
            if (stringAsTmpStringValToConvert.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                stringAsTmpStringValToConvert = stringAsTmpStringValToConvert.Substring(2);
            }

            //Determine any '-' separator characters
            int sepIndex = -1;

            // Every dash is removed, so a dashed 36-character form shrinks to 32 hex digits.
            while ((sepIndex = stringAsTmpStringValToConvert.IndexOf('-')) >= 0)
            {
                stringAsTmpStringValToConvert = stringAsTmpStringValToConvert.Remove(sepIndex, 1);
            }

            //Determine length of the string data
            int stringlen = stringAsTmpStringValToConvert.Length;
            // The result stays null for lengths 9 to 31 or above 32, because no branch below
            // handles them.
            BelmeRixUUID resultUUID = null;
            try
            {
                 // Four hex digits always fit in 16 bits and eight fit in 32, so these parses
                 // cannot overflow. An empty string reaches UInt16.Parse and throws, and the catch
                 // turns that into null.
                 if (stringlen <= 4) //Its UUID-16bit value
                 {
                     ushort resultUUID16 = UInt16.Parse(stringAsTmpStringValToConvert, NumberStyles.HexNumber, culture);
                     resultUUID = new BelmeRixUUID(resultUUID16);
                 }
                 else if (stringlen <= 8) //Its UUID-32bit value
                 {
                     uint resultUUID32 = UInt32.Parse(stringAsTmpStringValToConvert, NumberStyles.HexNumber, culture);
                     resultUUID = new BelmeRixUUID(resultUUID32);
                 }
                 else if (stringlen == 32) //Its UUID128 value
                 {
                     // Any ':' is dropped, then one is inserted after every two characters and the
                     // final ':' is trimmed. The leading digits "0011" thus become "00:11", the
                     // form TryConvertDataByteStringToRawBytes reads with ':' as separator.
                     stringAsTmpStringValToConvert = System.Text.RegularExpressions.Regex.Replace(stringAsTmpStringValToConvert, @"(" + ':' + "{1})", "");
                     stringAsTmpStringValToConvert = System.Text.RegularExpressions.Regex.Replace(stringAsTmpStringValToConvert, @"(.{2})", "$1" + ':');
                     stringAsTmpStringValToConvert = stringAsTmpStringValToConvert.TrimEnd(new char[]{ ':' });

                     byte[] hexBytes;
                     bool success = MelreLinUtils.TryConvertDataByteStringToRawBytes(stringAsTmpStringValToConvert, ':', out hexBytes);
                     // The text is read most significant byte first, and the reversed array is
                     // what BelmeRixUUID is given. ConvertTo reverses again, so the round trip
                     // keeps the order.
                     Array.Reverse(hexBytes);     

                     // If the byte conversion reports failure, no UUID is built and null is
                     // returned.
                     if (success)
                     {
                         resultUUID = new BelmeRixUUID(hexBytes);
                     }
                 }
             }
             catch (Exception )
             {
                 resultUUID = null;
             }

             return resultUUID;
        }

         public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
         {
             if (!destinationType.Equals(typeof(String)))
             {
                 return base.ConvertTo(context, culture, value, destinationType);
             }

             BelmeRixUUID valueUuidToConvert = value as BelmeRixUUID;

             if (valueUuidToConvert != null)
             {
                 if (valueUuidToConvert.IsUUID16Valid)
                 {
                     // X4 pads to four upper-case digits, so 0x1A formats as "0x001A".
                     return (String.Format("0x{0:X4}", valueUuidToConvert.UUID16));
                 }
                 else if (valueUuidToConvert.IsUUID32Valid)
                 {
                     // X8 likewise pads 32-bit values to eight digits.
                     return (String.Format("0x{0:X8}", valueUuidToConvert.UUID32));
                 }
                 else //Its UUID-128 bit value
                 {
                     byte[] bytearray = valueUuidToConvert.UUID128;
                     Array.Reverse(bytearray);
                     String valueAsString = MelreLinUtils.GetRawDataBytesAsString(bytearray, '\0');
                     return (valueAsString);
                 }
             }             

             // A null value, or any object that is not a BelmeRixUUID, formats as null.
             return null;
         }
    }
}
