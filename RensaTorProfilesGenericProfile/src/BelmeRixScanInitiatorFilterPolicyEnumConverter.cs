/*
 * Gives BelmeRixAutoScanInitiatorFilterPolicy a localised text form and parses it back. The String
 * conversions are done here, and other types pass to EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoScanInitiatorFilterPolicy to its Resource1 text and back. The two directions
    /// must use the same pairs.
    /// </summary>
    public class BelmeRixScanInitiatorFilterPolicyEnumConverter : EnumConverter
    {
        public BelmeRixScanInitiatorFilterPolicyEnumConverter() : base(typeof(BelmeRixAutoScanInitiatorFilterPolicy))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType before any matching.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // AcceptFromWhiteListOnly pairs with ScanFilterPolicyAcceptFromWhiteListOnly, a
            // resource name without the Initiator part. Matching is ordinal, case-sensitive and
            // independent of culture.
            if (stringVal.Equals(Resource1.ScanFilterPolicyAcceptAll))
            {
                return BelmeRixAutoScanInitiatorFilterPolicy.AcceptAll;
            }
            else if (stringVal.Equals(Resource1.ScanFilterPolicyAcceptFromWhiteListOnly))
            {
                return BelmeRixAutoScanInitiatorFilterPolicy.AcceptFromWhiteListOnly;
            }

            // Text that matches neither resource gives null rather than an exception.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            // destinationType is dereferenced, so null throws, and only String is produced here.
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and an unlisted value formats as null.
            BelmeRixAutoScanInitiatorFilterPolicy enumVal = (BelmeRixAutoScanInitiatorFilterPolicy)value;
            switch (enumVal)
            {
                case BelmeRixAutoScanInitiatorFilterPolicy.AcceptAll:
                    return Resource1.ScanFilterPolicyAcceptAll;
                case BelmeRixAutoScanInitiatorFilterPolicy.AcceptFromWhiteListOnly:
                    return Resource1.ScanFilterPolicyAcceptFromWhiteListOnly;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
