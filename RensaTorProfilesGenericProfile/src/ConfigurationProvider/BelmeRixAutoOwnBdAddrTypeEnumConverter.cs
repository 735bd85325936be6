/*
 * Converts BelmeRixAutoOwnBdAddrType values to and from display texts kept in CyneRenResource, so
 * the four members appear under those texts rather than their member names. ConvertFrom matches
 * strings against the same four resource texts that ConvertTo produces, which keeps the two
 * directions in step. Input that is not a string, and output to any type other than string, falls
 * through to EnumConverter. BdAddrTypePublic and RandomAddressEnumText are the same texts that
 * BelmeRixBdAddrTypeEnumConverter uses for its own enum.
 */
using System.Windows.Forms.Design;
using System.Globalization;
using System.ComponentModel;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAutoOwnBdAddrTypeEnumConverter : EnumConverter
    {
        public BelmeRixAutoOwnBdAddrTypeEnumConverter() : base(typeof(BelmeRixAutoOwnBdAddrType))
        {}

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Non-string input, such as an enum value or a number, is left to EnumConverter.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string str = (string)value;
            // Matching is exact and case-sensitive. Text that equals none of the four resources
            // yields null rather than an exception.
            if (str.Equals(CyneRenResource.BdAddrTypePublic))
            {
                return BelmeRixAutoOwnBdAddrType.PublicBdAddr;
            }
            else if (str.Equals(CyneRenResource.RandomAddressEnumText))
            {
                return BelmeRixAutoOwnBdAddrType.RandomBdAddr;
            }
            else if (str.Equals(CyneRenResource.OwnBdAddrTypeRpaPublic))
            {
                return BelmeRixAutoOwnBdAddrType.RpaPublic;
            }
            else if (str.Equals(CyneRenResource.OwnBdAddrTypeRpaRandom))
            {
                return BelmeRixAutoOwnBdAddrType.RpaRandom;
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The value must unbox as this enum. Anything outside the four named members falls to
            // the default branch and yields null.
            BelmeRixAutoOwnBdAddrType type = (BelmeRixAutoOwnBdAddrType)(value);
            switch (type)
            {
                case BelmeRixAutoOwnBdAddrType.PublicBdAddr:
                    return CyneRenResource.BdAddrTypePublic;
                case BelmeRixAutoOwnBdAddrType.RandomBdAddr:
                    return CyneRenResource.RandomAddressEnumText;
                case BelmeRixAutoOwnBdAddrType.RpaPublic:
                    return CyneRenResource.OwnBdAddrTypeRpaPublic;
                case BelmeRixAutoOwnBdAddrType.RpaRandom:
                    return CyneRenResource.OwnBdAddrTypeRpaRandom;
                default:
                    break;
            }
            return null;
        }
    }
}
