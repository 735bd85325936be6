/*
 * Gives BelmeRixAutoConnectionInitiatorFilterPolicy a localised text form and parses it back for
 * TypeConverter users. Only String conversions are handled here, and other types go to
 * EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoConnectionInitiatorFilterPolicy to its Resource1 text and back. The
    /// PeerDeviceParams and WhiteList pairings must match in both methods.
    /// </summary>
    public class BelmeRixConnectionInitiatorFilterPolicyEnumConverter : EnumConverter
    {
        public BelmeRixConnectionInitiatorFilterPolicyEnumConverter() : base(typeof(BelmeRixAutoConnectionInitiatorFilterPolicy))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType before the String test.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // The resource names say UsePeerDeviceAddr and UseWhitelist, while the enum says
            // PeerDeviceParams and WhiteList, so match by the pairing here and not by name. The
            // comparison is ordinal, case-sensitive and ignores culture.
            if (stringVal.Equals(Resource1.ConnectionInitiatorFilterPolicyEnumUsePeerDeviceAddr))
            {
                return BelmeRixAutoConnectionInitiatorFilterPolicy.PeerDeviceParams;
            }
            else if (stringVal.Equals(Resource1.ConnectionInitiatorFilterPolicyEnumUseWhitelist))
            {
                return BelmeRixAutoConnectionInitiatorFilterPolicy.WhiteList;
            }

            // Unmatched text returns null, which callers must read as a failure.
            return null;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and any other enum value formats as null through default.
            BelmeRixAutoConnectionInitiatorFilterPolicy enumVal = (BelmeRixAutoConnectionInitiatorFilterPolicy)value;
            switch (enumVal)
            {
                case BelmeRixAutoConnectionInitiatorFilterPolicy.PeerDeviceParams:
                    return Resource1.ConnectionInitiatorFilterPolicyEnumUsePeerDeviceAddr;
                case BelmeRixAutoConnectionInitiatorFilterPolicy.WhiteList:
                    return Resource1.ConnectionInitiatorFilterPolicyEnumUseWhitelist;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
