/*
 * Turns BelmeRixAutoScanDuplicateFilterPolicy into localised text and back for TypeConverter
 * users. It converts only to and from String and passes other types to EnumConverter.
 */
using System;

using RensaTor.Automation;
using System.ComponentModel;
using System.Globalization;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Maps BelmeRixAutoScanDuplicateFilterPolicy (Disable or Enable) to its Resource1 text and
    /// back.
    /// </summary>
    public class BelmeRixScanDuplicateFilterPolicyEnumConverter : EnumConverter
    {
        public BelmeRixScanDuplicateFilterPolicyEnumConverter() : base(typeof(BelmeRixAutoScanDuplicateFilterPolicy))
        {
        }

        #region Overridden Methods

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value throws at GetType here.
            if (!value.GetType().Equals(typeof(String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            String stringVal = (String)value;
            // Disable is compared first, then Enable, each exactly and case-sensitively, and the
            // culture argument is ignored. If both resources held the same text, Disable would
            // always win.
            if (stringVal.Equals(Resource1.ScanDuplicateFilterPolicyDisable))
            {
                return BelmeRixAutoScanDuplicateFilterPolicy.Disable;
            }
            else if (stringVal.Equals(Resource1.ScanDuplicateFilterPolicyEnable))
            {
                return BelmeRixAutoScanDuplicateFilterPolicy.Enable;
            }

            // Any other text returns null instead of throwing.
            return null;
        }

        /// <summary>
        /// destinationType must not be null, because Equals is called on it.
        /// </summary>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (!destinationType.Equals(typeof(String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Unboxing throws on null, and a value outside Disable and Enable formats as null.
            BelmeRixAutoScanDuplicateFilterPolicy enumVal = (BelmeRixAutoScanDuplicateFilterPolicy)value;
            switch (enumVal)
            {
                case BelmeRixAutoScanDuplicateFilterPolicy.Disable:
                    return Resource1.ScanDuplicateFilterPolicyDisable;
                case BelmeRixAutoScanDuplicateFilterPolicy.Enable:
                    return Resource1.ScanDuplicateFilterPolicyEnable;
                default:
                    return null;
            }
        }
    
        #endregion
    }
}
