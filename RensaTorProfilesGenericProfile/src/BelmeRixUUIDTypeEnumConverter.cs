/*
 * Gives BelmeRixAutoUUIDType a localised text form for TypeConverter users and parses that text
 * back. Only String conversions are handled here, and other types are passed to EnumConverter.
 */
using System;

using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoUUIDType values to the localised Resource1 texts and back.
    /// </summary>
    public class BelmeRixUUIDTypeEnumConverter : EnumConverter
    {
        public BelmeRixUUIDTypeEnumConverter() : base(typeof(BelmeRixAutoUUIDType))
        {
            
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType before this test.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // The text is compared ordinally and case-sensitively against the three resources in
            // the order 16, 32 and 128 bits, and the culture argument is ignored.
            if (stringVal.Equals(Resource1.UUID16BitType))
            {
                return BelmeRixAutoUUIDType.UUID16;
            }
            else if (stringVal.Equals(Resource1.UUID32BitType))
            {
                return BelmeRixAutoUUIDType.UUID32;
            }
            else if (stringVal.Equals(Resource1.UUID128BitType))
            {
                return BelmeRixAutoUUIDType.UUID128;
            }

            // Text that matches no resource returns null, not an exception, so callers must check
            // the result.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // A null destinationType throws at Equals.
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            
            // The value is unboxed as BelmeRixAutoUUIDType, so a value of another type throws. Any
            // enum value not listed below formats as null.
            BelmeRixAutoUUIDType enumVal = (BelmeRixAutoUUIDType)value;
            switch (enumVal)
            {
                case BelmeRixAutoUUIDType.UUID16:
                    return Resource1.UUID16BitType;
                case BelmeRixAutoUUIDType.UUID32:
                    return Resource1.UUID32BitType;
                case BelmeRixAutoUUIDType.UUID128:
                    return Resource1.UUID128BitType;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
