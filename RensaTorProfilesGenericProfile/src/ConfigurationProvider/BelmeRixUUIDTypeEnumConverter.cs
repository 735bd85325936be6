/*
 * Converts BelmeRixAutoUUIDType values to and from three display texts in CyneRenResource, one per
 * UUID width. ConvertFrom and ConvertTo use the same three resources, so a text produced by one
 * direction converts back through the other. Non-string input and non-string output go to
 * EnumConverter.
 */
using System.Windows.Forms.Design;
using System.Globalization;
using System.ComponentModel;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixUUIDTypeEnumConverter : EnumConverter
    {
        public BelmeRixUUIDTypeEnumConverter() : base(typeof(BelmeRixAutoUUIDType))
        {}

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string str = (string)value;
            // Matching is exact and case-sensitive; a string that matches none of the three texts
            // gives null.
            if (str.Equals(CyneRenResource.UUID16BitType))
            {
                return BelmeRixAutoUUIDType.UUID16;
            }
            else if (str.Equals(CyneRenResource.UUID32BitType))
            {
                return BelmeRixAutoUUIDType.UUID32;
            }
            else if (str.Equals(CyneRenResource.UUID128BitType))
            {
                return BelmeRixAutoUUIDType.UUID128;
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The value must unbox as BelmeRixAutoUUIDType; a member outside the three cases gives
            // null.
            BelmeRixAutoUUIDType type = (BelmeRixAutoUUIDType)(value);
            switch (type)
            {
                case BelmeRixAutoUUIDType.UUID16:
                    return CyneRenResource.UUID16BitType;
                case BelmeRixAutoUUIDType.UUID32:
                    return CyneRenResource.UUID32BitType;
                case BelmeRixAutoUUIDType.UUID128:
                    return CyneRenResource.UUID128BitType;
                default:
                    break;
            }
            return null;
        }
    }
}
