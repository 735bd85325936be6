/*
 * Converts scan-related and discovery enum values, plus a scan timeout number, between stored
 * values and the localized text shown in a property grid. It also declares two descriptors that
 * attach such converters to scan settings. Each enum converter handles strings itself: ConvertFrom
 * compares the input for exact equality with resource strings, and ConvertTo switches over the
 * enum members. Other types go to the EnumConverter base, and text or values matching no case come
 * back as null instead of raising an error. The timeout converter treats 0 as the continuous
 * setting and otherwise reads or writes a number of seconds.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{    
    /// <summary>
    /// Maps BelmeRixAutoDiscoveryType values to and from the localized resource strings shown in the
    /// property grid, so the grid shows resource text rather than raw enum names.
    /// </summary>
    internal class BelmeRixScanProcedureTypeEnumConverter : EnumConverter
    {
        public BelmeRixScanProcedureTypeEnumConverter() : base(typeof(BelmeRixAutoDiscoveryType))
        {
        }

        /// <summary>
        /// Matching uses exact, case-sensitive equality with the resource text, so a string
        /// differing even by case or spacing yields null. The value must not be null, because
        /// GetType is called on it.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof (System.String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string s = (string)value;
            if (s.Equals(CyneRenResource.ScanProcedureTypeGeneralDiscoveryName)) 
                return BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_GENERAL_DISCOVERY;
            if (s.Equals(CyneRenResource.ScanProcedureTypeLimitedDiscoveryName)) 
                return BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_LIMITED_DISCOVERY;
            if (s.Equals(CyneRenResource.ScanProcedureTypeObservation))
                return BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_OBSERVATION;

            return null;
        }
        
        /// <summary>
        /// Destination types other than string go to the base. Enum members not listed in the
        /// switch produce null.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (! destinationType.Equals(typeof (System.String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The cast assumes the value is a boxed BelmeRixAutoDiscoveryType. Any other type throws
            // InvalidCastException.
            BelmeRixAutoDiscoveryType t = (BelmeRixAutoDiscoveryType) value;
            switch (t)
            {
                case BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_OBSERVATION:
                    return CyneRenResource.ScanProcedureTypeObservation;
                case BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_GENERAL_DISCOVERY:
                    return CyneRenResource.ScanProcedureTypeGeneralDiscoveryName;
                case BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_LIMITED_DISCOVERY:
                    return CyneRenResource.ScanProcedureTypeLimitedDiscoveryName;
            }

            return null;
        }
    }

     // The scan procedure type property descriptor class
    internal class BelmeRixScanProcedureTypePropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Scan procedure descriptor that defaults to observation and shows its values through the
        /// converter above.
        /// </summary>
        public BelmeRixScanProcedureTypePropDesc() 
            : base(typeof (BelmeRixAutoDiscoveryType), ProtectedDefault, null, 
                new BelmeRixScanProcedureTypeEnumConverter(), null, true, "Scan Procedure")
        { }

        protected override string ProtectedCategory { get { return CyneRenResource.ScanParametersPageLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ScanProcedureLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ScanProcedureParamDesc; } }
        protected override System.Collections.ICollection ProtectedValues { get { return null; } }
        protected static object ProtectedDefault { get { return BelmeRixAutoDiscoveryType.BELMERIX_AUTOSTACK_OBSERVATION; } }
    }


    /// <summary>
    /// Two-way mapping between BelmeRixAutoScanType and its active and passive resource text.
    /// Unmatched input in either direction yields null.
    /// </summary>
    public class BelmeRixScanTypeEnumConverter : EnumConverter
    {
        public BelmeRixScanTypeEnumConverter() : base(typeof(BelmeRixAutoScanType))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof (System.String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string s = (string)value;
            if (s.Equals(CyneRenResource.ScanTypeActiveEnumText)) 
                return BelmeRixAutoScanType.BELMERIX_AUTOSTACK_SCAN_ACTIVE;
            if (s.Equals(CyneRenResource.ScanTypePassiveEnumText)) 
                return BelmeRixAutoScanType.BELMERIX_AUTOSTACK_SCAN_PASSIVE;

            return null;
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (! destinationType.Equals(typeof (System.String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // The unboxing cast requires a boxed BelmeRixAutoScanType; any other type throws
            // InvalidCastException.
            BelmeRixAutoScanType t = (BelmeRixAutoScanType) value;
            switch (t)
            {
                case BelmeRixAutoScanType.BELMERIX_AUTOSTACK_SCAN_ACTIVE:
                    return CyneRenResource.ScanTypeActiveEnumText;
                case BelmeRixAutoScanType.BELMERIX_AUTOSTACK_SCAN_PASSIVE:
                    return CyneRenResource.ScanTypePassiveEnumText;
            }

            return null;
        }
    }

    
    /// <summary>
    /// Each of the four filter policies maps to one resource string. The if chain in ConvertFrom
    /// and the switch in ConvertTo must list the same members, or a value displayed by one cannot
    /// be read back by the other.
    /// </summary>
    public class BelmeRixScanInitiatorFilterPolicyEnumConverter : EnumConverter
    {
        public BelmeRixScanInitiatorFilterPolicyEnumConverter() : base(typeof(BelmeRixAutoScanInitiatorFilterPolicy))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof (System.String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string s = (string)value;
            if (s.Equals(CyneRenResource.ScanFilterPolicyAcceptAll)) 
                return BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_ALL;
            if (s.Equals(CyneRenResource.ScanFilterPolicyAcceptFromWhiteListOnly)) 
                return BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_FROM_WHITE_LIST_ONLY;
            if (s.Equals(CyneRenResource.ScanFilterPolicyAcceptDirectedRpa)) 
                return BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_DIRECTED_RPA;
            if (s.Equals(CyneRenResource.ScanFilterPolicyAcceptWhitelistDirectedRpa)) 
                return BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_WHITELIST_DIRECTED_RPA;

            return null;
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (! destinationType.Equals(typeof (System.String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoScanInitiatorFilterPolicy t = (BelmeRixAutoScanInitiatorFilterPolicy) value;
            switch (t)
            {
                case BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_ALL:
                    return CyneRenResource.ScanFilterPolicyAcceptAll;
                case BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_FROM_WHITE_LIST_ONLY:
                    return CyneRenResource.ScanFilterPolicyAcceptFromWhiteListOnly;
                case BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_DIRECTED_RPA:
                    return CyneRenResource.ScanFilterPolicyAcceptDirectedRpa;
                case BelmeRixAutoScanInitiatorFilterPolicy.BELMERIX_AUTOSTACK_ACCEPT_WHITELIST_DIRECTED_RPA:
                    return CyneRenResource.ScanFilterPolicyAcceptWhitelistDirectedRpa;
            }

            return null;
        }
    }


    /// <summary>
    /// Enable and disable mapping for the duplicate filter policy, used by the descriptor that
    /// follows.
    /// </summary>
    public class BelmeRixScanDuplicateFilterPolicyEnumConverter : EnumConverter
    {
        public BelmeRixScanDuplicateFilterPolicyEnumConverter() : base(typeof(BelmeRixAutoScanDuplicateFilterPolicy))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof (System.String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string s = (string)value;
            if (s.Equals(CyneRenResource.ScanDuplicateFilterPolicyDisable)) 
                return BelmeRixAutoScanDuplicateFilterPolicy.BELMERIX_AUTOSTACK_DUPLICATE_FILTER_DISABLE;
            if (s.Equals(CyneRenResource.ScanDuplicateFilterPolicyEnable)) 
                return BelmeRixAutoScanDuplicateFilterPolicy.BELMERIX_AUTOSTACK_DUPLICATE_FILTER_ENABLE;

            return null;
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (! destinationType.Equals(typeof (System.String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            BelmeRixAutoScanDuplicateFilterPolicy t = (BelmeRixAutoScanDuplicateFilterPolicy) value;
            switch (t)
            {
                case BelmeRixAutoScanDuplicateFilterPolicy.BELMERIX_AUTOSTACK_DUPLICATE_FILTER_DISABLE:
                    return CyneRenResource.ScanDuplicateFilterPolicyDisable;
                case BelmeRixAutoScanDuplicateFilterPolicy.BELMERIX_AUTOSTACK_DUPLICATE_FILTER_ENABLE:
                    return CyneRenResource.ScanDuplicateFilterPolicyEnable;
            }

            return null;
        }
    }

    
    // The duplicate filter policy property descriptor class
    public class BelmeRixScanDuplicateFilterPolicyPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Defaults to DUPLICATE_FILTER_ENABLE and shows the enable and disable text from the
        /// converter above.
        /// </summary>
        public BelmeRixScanDuplicateFilterPolicyPropDesc()
            : base(typeof (BelmeRixAutoScanDuplicateFilterPolicy), ProtectedDefault, null, 
                new BelmeRixScanDuplicateFilterPolicyEnumConverter(), null, true, "Duplicate Filter Policy")
        { }

        protected override string ProtectedCategory { get { return CyneRenResource.ScanParametersPageLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ScanDuplicateFilterPolicyLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ScanDuplicateFilterPolicyParamDesc; } }
        protected static object ProtectedDefault { get { return BelmeRixAutoScanDuplicateFilterPolicy.BELMERIX_AUTOSTACK_DUPLICATE_FILTER_ENABLE; } }
    }

    
    /// <summary>
    /// Converts a UInt16 scan timeout in seconds to and from display text, where 0 stands for the
    /// continuous setting.
    /// </summary>
    public class BelmeRixScanTimeoutConverter : TypeConverter
    {
        /// <summary>
        /// Declaring string support in both directions lets a property grid offer text editing for
        /// the value.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType.Equals(typeof (System.String)) || base.CanConvertFrom(context, sourceType);
        }
        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.Equals(typeof (System.String)) || base.CanConvertTo(context, destinationType);
        }
        
        /// <summary>
        /// Trims the text, maps the continuous label to 0, strips a trailing seconds unit and
        /// parses the rest. Example: 30 followed by a space and the unit becomes 30 after stripping
        /// and trimming, giving (UInt16)30. Non-numeric text throws FormatException, and numbers
        /// above 65535 or below 0 throw OverflowException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!value.GetType().Equals(typeof (System.String)))
            {
                return base.ConvertFrom(context, culture, value);
            }

            string s = ((string)value).Trim();
            if (s.Equals(CyneRenResource.ScanTimeoutContinuous)) 
                return (UInt16)0;
            if (s.EndsWith(CyneRenResource.UnitSeconds))
            {
                // Removes exactly the unit's length from the end, then trims again to drop any
                // space between the number and the unit.
                s = s.Substring(0, s.Length - CyneRenResource.UnitSeconds.Length);
                s = s.Trim();
            }

            return UInt16.Parse(s);
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {            
            if (! destinationType.Equals(typeof (System.String)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Zero becomes the continuous label, which ConvertFrom turns back into 0. Any other
            // value is formatted with the resource pattern and unit, and ConvertFrom can read it
            // back when the pattern puts the unit at the end.
            UInt16 v = (UInt16) value;
            if( v == 0) 
                return CyneRenResource.ScanTimeoutContinuous;
            
            return String.Format(CyneRenResource.ScanTimeoutDisplayFormat, v.ToString(), 
                CyneRenResource.UnitSeconds);
        }
    }
}
