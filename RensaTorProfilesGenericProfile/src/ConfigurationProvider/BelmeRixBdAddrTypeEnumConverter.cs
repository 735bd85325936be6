/*
 * Converts BelmeRixAutoBdAddrType values to and from two display texts in CyneRenResource. These
 * are the same BdAddrTypePublic and RandomAddressEnumText texts that
 * BelmeRixAutoOwnBdAddrTypeEnumConverter uses. Only string input and string output are handled
 * here; other types go to EnumConverter.
 */
using System.Windows.Forms.Design;
using System.Globalization;
using System.ComponentModel;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixBdAddrTypeEnumConverter : EnumConverter
    {
        public BelmeRixBdAddrTypeEnumConverter() : base(typeof(BelmeRixAutoBdAddrType))
        {}

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string str = (string)value;
            // Only an exact, case-sensitive match on one of the two texts converts; any other
            // string gives null.
            if (str.Equals(CyneRenResource.BdAddrTypePublic))
            {
                return BelmeRixAutoBdAddrType.PublicAddress;
            }
            else if (str.Equals(CyneRenResource.RandomAddressEnumText))
            {
                return BelmeRixAutoBdAddrType.RandomAddress;
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Members other than PublicAddress and RandomAddress fall to the default branch and
            // yield null.
            BelmeRixAutoBdAddrType type = (BelmeRixAutoBdAddrType)(value);
            switch (type)
            {
                case BelmeRixAutoBdAddrType.PublicAddress:
                    return CyneRenResource.BdAddrTypePublic;
                case BelmeRixAutoBdAddrType.RandomAddress:
                    return CyneRenResource.RandomAddressEnumText;
                default:
                    break;
            }
            return null;
        }
    }
}
