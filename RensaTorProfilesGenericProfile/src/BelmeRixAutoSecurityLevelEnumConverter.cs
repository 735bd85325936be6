/*
 * Gives BelmeRixAutoSecurityLevel a localised text form for TypeConverter users and parses that
 * text back. Only conversions to and from String are done here, and everything else goes to
 * EnumConverter. The resource names differ from the enum names, so the if chain and the switch
 * must be edited together.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoSecurityLevel to its Resource1 text and back. The "WithEncryption" resources
    /// pair with the UnauthenticatedPaired and AuthenticatedPaired values.
    /// </summary>
    public class BelmeRixAutoSecurityLevelEnumConverter : EnumConverter
    {
        public BelmeRixAutoSecurityLevelEnumConverter() : base(typeof(BelmeRixAutoSecurityLevel))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType before any conversion is tried.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // Each resource is compared in turn with an ordinal, case-sensitive comparison, and
            // the first match wins. The culture argument plays no part.
            if (stringVal.Equals(Resource1.SecurityLevelEnumNoSecurity))
            {
                return BelmeRixAutoSecurityLevel.NoSecurity;
            }
            else if (stringVal.Equals(Resource1.SecurityLevelEnumUnauthenticatedWithEncryption))
            {
                return BelmeRixAutoSecurityLevel.UnauthenticatedPaired;
            }
            else if (stringVal.Equals(Resource1.SecurityLevelEnumAuthenticatedWithEncryption))
            {
                return BelmeRixAutoSecurityLevel.AuthenticatedPaired;
            }

            // Text that matches none of the three resources yields null rather than an exception.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and any enum value besides the three listed formats as
            // null.
            BelmeRixAutoSecurityLevel enumVal = (BelmeRixAutoSecurityLevel)value;
            switch (enumVal)
            {
                case BelmeRixAutoSecurityLevel.NoSecurity:
                    return Resource1.SecurityLevelEnumNoSecurity;
                case BelmeRixAutoSecurityLevel.UnauthenticatedPaired:
                    return Resource1.SecurityLevelEnumUnauthenticatedWithEncryption;
                case BelmeRixAutoSecurityLevel.AuthenticatedPaired:
                    return Resource1.SecurityLevelEnumAuthenticatedWithEncryption;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
