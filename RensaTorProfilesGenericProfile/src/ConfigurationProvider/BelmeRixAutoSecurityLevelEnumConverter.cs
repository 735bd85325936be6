/*
 * Maps BelmeRixAutoSecurityLevel values to and from resource display strings. The CurrentMode set
 * on the instance picks one of two separate vocabularies. ConvertFrom and ConvertTo handle string
 * input or string output themselves and pass all other conversions to EnumConverter. For strings,
 * they dispatch to the Mode1 pair, which covers four encryption and connection levels, or to the
 * Mode2 pair, which covers two data-signing levels. A value outside the active mode's set converts
 * to null in either direction instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAutoSecurityLevelEnumConverter : EnumConverter
    {
        /// <summary>
        /// Guards m_mode so CurrentMode can be set on one thread while a conversion reads it on
        /// another; each access holds the lock only for a single read or write.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Until CurrentMode is assigned, this holds the enum's default value, and conversions take
        /// whichever branch that value selects.
        /// </summary>
        private BelmeRixAutoSecurityMode m_mode;

        public BelmeRixAutoSecurityMode CurrentMode
        {
            // The getter is private, so outside code can set the mode but cannot read it back
            // through this property.
            private get
            {
                lock (m_lock)
                {
                    return m_mode;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_mode = value;
                }
            }
        }

        public BelmeRixAutoSecurityLevelEnumConverter() : base(typeof(BelmeRixAutoSecurityLevel))
        {
        }
        
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // GetType is called on value directly, so a null value throws NullReferenceException
            // before the base converter is reached.
            if (!value.GetType().Equals(typeof(string)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            var strEnumValue = (string) value;

            if (CurrentMode == BelmeRixAutoSecurityMode.Mode1)
            {
                return Mode1ConvertFrom(strEnumValue);
            }
            
            return Mode2ConvertFrom(strEnumValue);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The cast throws InvalidCastException if value is not a BelmeRixAutoSecurityLevel.
            var securityLevel = (BelmeRixAutoSecurityLevel)value;

            // Same split as ConvertFrom: in Mode1, UnauthenticatedWithDataSigning falls through
            // the Mode1 switch and returns null rather than a string.
            if (CurrentMode == BelmeRixAutoSecurityMode.Mode1)
            {
                return Mode1ConvertTo(securityLevel);
            }

            return Mode2ConvertTo(securityLevel);
        }

        private object Mode1ConvertFrom(string value)
        {
            // string.Equals compares ordinally and case-sensitively, and the culture argument is
            // never consulted, so only an exact resource string converts.
            if (value.Equals(CyneRenResource.SecurityLevelEnumNoSecurity))
            {
                return BelmeRixAutoSecurityLevel.NoSecurity;
            }

            if (value.Equals(CyneRenResource.SecurityLevelEnumUnauthenticatedWithEncryption))
            {
                return BelmeRixAutoSecurityLevel.UnauthenticatedWithEncryption;
            }

            if (value.Equals(CyneRenResource.SecurityLevelEnumAuthenticatedWithEncryption))
            {
                return BelmeRixAutoSecurityLevel.AuthenticatedWithEncryption;
            }

            if (value.Equals(CyneRenResource.SecurityLevelSecureConnection))
            {
                return BelmeRixAutoSecurityLevel.SecureConnection;
            }

            // Unrecognised text returns null rather than throwing, so callers can receive a null
            // level.
            return null;
        }

        private object Mode1ConvertTo(BelmeRixAutoSecurityLevel value)
        {
            var securityLevel = value;
            switch (securityLevel)
            {
                case BelmeRixAutoSecurityLevel.NoSecurity:
                    return CyneRenResource.SecurityLevelEnumNoSecurity;
                
                case BelmeRixAutoSecurityLevel.UnauthenticatedWithEncryption:
                    return CyneRenResource.SecurityLevelEnumUnauthenticatedWithEncryption;
                
                case BelmeRixAutoSecurityLevel.AuthenticatedWithEncryption:
                    return CyneRenResource.SecurityLevelEnumAuthenticatedWithEncryption;
                
                case BelmeRixAutoSecurityLevel.SecureConnection:
                    return CyneRenResource.SecurityLevelSecureConnection;
            }

            return null;
        }

        /// <summary>
        /// Recognises only the two data-signing strings; each Mode1 level string returns null here.
        /// </summary>
        private object Mode2ConvertFrom(string value)
        {
            if (value.Equals(CyneRenResource.SecurityLevelEnumUnauthenticatedWithDataSigning))
            {
                return BelmeRixAutoSecurityLevel.UnauthenticatedWithDataSigning;
            }

            if (value.Equals(CyneRenResource.SecurityLevelEnumAuthenticationWithDataSigning))
            {
                return BelmeRixAutoSecurityLevel.AuthenticatedWithDataSigning;
            }

            return null;
        }

        private object Mode2ConvertTo(BelmeRixAutoSecurityLevel value)
        {
            var securityLevel = value;
            switch (securityLevel)
            {
                case BelmeRixAutoSecurityLevel.UnauthenticatedWithDataSigning:
                    return CyneRenResource.SecurityLevelEnumUnauthenticatedWithDataSigning;
                
                case BelmeRixAutoSecurityLevel.AuthenticatedWithDataSigning:
                    return CyneRenResource.SecurityLevelEnumAuthenticationWithDataSigning;
            }

            return null;
        }
    }
}
