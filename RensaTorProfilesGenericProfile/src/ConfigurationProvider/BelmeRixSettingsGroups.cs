/*
 * Defines the connection-parameter settings groups and the property descriptors they add. The
 * abstract group calls PopulateSettings from its constructor. That method calls small virtual Add
 * methods in a fixed order, and each one builds descriptors and passes them to AddSetting. The 4.1
 * and 4.2 groups add the same ten settings through the same eight calls. They differ only in the
 * descriptor class used for the own address type. Most numeric descriptors store a raw ushort and
 * hand a scale factor and unit to a range editor, converter and validator. The filter policy
 * setting uses an enum converter that maps two members to localized text and back.
 */
using System.ComponentModel;
using System.Globalization;
using System.Collections;

using RensaTor.Common.Base;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    #region Connection Parameters

    /// <summary>
    /// The settings are added from the base constructor through an abstract call, so derived fields
    /// are not yet set when PopulateSettings runs.
    /// </summary>
    internal abstract class BelmeRixConnectionParameterSettingsGroup : BelmeRixSettingsGroup
    {
        /// <summary>
        /// Settings are added in the order PopulateSettings calls the Add methods, so reordering
        /// those calls changes the order in which they reach AddSetting.
        /// </summary>
        protected BelmeRixConnectionParameterSettingsGroup() { PopulateSettings(); }

        /// <summary>
        /// Each concrete group chooses which Add methods to call and in what order. Because it runs
        /// from the base constructor, its override is reached through virtual dispatch before the
        /// derived constructor body runs.
        /// </summary>
        protected abstract void PopulateSettings();

        /// <summary>
        /// The minimum is always added before the maximum. Overriding this method in a derived
        /// group replaces both settings at once.
        /// </summary>
        protected virtual void AddConnectionIntervalSettings()
        {
            AddSetting(new BelmeRixConnectionIntervalMinPropDesc());
            AddSetting(new BelmeRixConnectionIntervalMaxPropDesc());
        }

        /// <summary>
        /// Builds a BelmeRixBdAddrTypeParamDesc from a fixed label plus localized category, name
        /// and description. These are the same four arguments that the 4.1 and 4.2 address type
        /// descriptors pass to their own base.
        /// </summary>
        protected virtual void AddConnectionOwnBdAddrTypeSetting()
        {
            AddSetting(new BelmeRixBdAddrTypeParamDesc(
                "Connection Own BD Address Type",
                CyneRenResource.ConnectionParameterSettingsLocalizedName, 
                CyneRenResource.OwnBdAddrTypeLocalizedName,
                CyneRenResource.OwnBdAddrTypeDesc));
        }

        /// <summary>
        /// Adds the latency descriptor with its default category.
        /// </summary>
        protected virtual void AddConnectionLatencySetting()
        {
            AddSetting(new BelmeRixConnectionLatencyPropDesc());
        }

        /// <summary>
        /// Adds the supervision timeout descriptor with its default category.
        /// </summary>
        protected virtual void AddConnectionSupervisionTimeoutSetting()
        {
            AddSetting(new BelmeRixConnectionSupervisionTimeoutPropDesc());
        }

        /// <summary>
        /// The minimum CE length is added before the maximum.
        /// </summary>
        protected virtual void AddConnectionCeLengthSettings()
        {
            AddSetting(new BelmeRixConnectionMinCeLengthPropDesc());
            AddSetting(new BelmeRixConnectionMaxCeLengthPropDesc());
        }

        /// <summary>
        /// Adds the enum-typed initiator filter policy setting.
        /// </summary>
        protected virtual void AddConnectionFilterPolicySetting()
        {
            AddSetting(new BelmeRixConnectionInitiatorFilterPolicyPropDesc());
        }

        /// <summary>
        /// Adds the scan interval before the scan window.
        /// </summary>
        protected virtual void AddConnectionScanIntervalSetting()
        {
            AddSetting(new BelmeRixConnectionScanIntervalPropDesc());
        }

        protected virtual void AddConnectionScanWindowSetting()
        {
            AddSetting(new BelmeRixConnectionScanWindowPropDesc());
        }
    }

    /// <summary>
    /// The group for the 4.1 variant. It only changes how the own address type setting is built.
    /// </summary>
    internal class BelmeRixConnectionParameter4Dot1SettingsGroup : BelmeRixConnectionParameterSettingsGroup
    {
        /// <summary>
        /// This call order sets the order of settings: interval min and max, own address type,
        /// latency, supervision timeout, CE min and max, filter policy, scan interval, scan window.
        /// </summary>
        protected override void PopulateSettings()
        {
            AddConnectionIntervalSettings();
            AddConnectionOwnBdAddrTypeSetting();
            AddConnectionLatencySetting();
            AddConnectionSupervisionTimeoutSetting();
            AddConnectionCeLengthSettings();
            AddConnectionFilterPolicySetting();
            AddConnectionScanIntervalSetting();
            AddConnectionScanWindowSetting();
        }

        /// <summary>
        /// Replaces the base address type setting with the 4.1 variant.
        /// </summary>
        protected override void AddConnectionOwnBdAddrTypeSetting()
        {
            // Runs in place of the base version because the base constructor's PopulateSettings
            // call dispatches to this override.
            AddSetting(new BelmeRixConnectionOwnBdAddrType4Dot1PropDesc());
        }
    }

    /// <summary>
    /// The group for the 4.2 variant. It matches the 4.1 group except for the address type
    /// descriptor class.
    /// </summary>
    internal class BelmeRixConnectionParameter4Dot2SettingsGroup : BelmeRixConnectionParameterSettingsGroup
    {
        /// <summary>
        /// Same ten settings in the same order as the 4.1 group.
        /// </summary>
        protected override void PopulateSettings()
        {
            AddConnectionIntervalSettings();
            AddConnectionOwnBdAddrTypeSetting();
            AddConnectionLatencySetting();
            AddConnectionSupervisionTimeoutSetting();
            AddConnectionCeLengthSettings();
            AddConnectionFilterPolicySetting();
            AddConnectionScanIntervalSetting();
            AddConnectionScanWindowSetting();
        }

        /// <summary>
        /// Replaces the base address type setting with the 4.2 variant.
        /// </summary>
        protected override void AddConnectionOwnBdAddrTypeSetting()
        {
            // Replaces the base address type setting during construction, before any derived
            // constructor body runs.
            AddSetting(new BelmeRixConnectionOwnBdAddrType4Dot2PropDesc());
        }
    }

    /// <summary>
    /// Descriptor for the minimum connection interval. The stored value is a raw ushort count of
    /// 1.25 ms units, so a raw 40 corresponds to 50 ms.
    /// </summary>
    public class BelmeRixConnectionIntervalMinPropDesc : BelmeRixParamDesc
    {
        #region private data members

        /// <summary>
        /// Holds the category that ProtectedCategory returns. It is set once in the constructor.
        /// </summary>
        private string m_categoryLocalizedName;

        #endregion

        #region constructor / destructor

        /// <summary>
        /// Uses the connection parameter category, which is the one the settings groups rely on.
        /// </summary>
        public BelmeRixConnectionIntervalMinPropDesc()
            : this(CyneRenResource.ConnectionParameterSettingsLocalizedName) { }

        /// <summary>
        /// Units are 1.25 ms. The range 6 to 3200 gives 7.5 ms to 4000 ms, and the default 6 is 7.5
        /// ms; values are shown with 2 decimals.
        /// </summary>
        public BelmeRixConnectionIntervalMinPropDesc(string localizedCategoryName)
            : base(typeof(ushort), (ushort)6,
            new BelmeRixParamRangeUITypeEditor(6, 3200, 1.25, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(1.25, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(6, 3200, 1.25, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Connection Interval Minimum")
        {
            // The caller-supplied category lets this descriptor appear under a different group
            // name.
            m_categoryLocalizedName = localizedCategoryName;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Returns the category chosen at construction rather than a fixed resource string.
        /// </summary>
        protected override string ProtectedCategory { get { return m_categoryLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ConnectionIntervalMinLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ConnectionIntervalMinDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values. The range editor and validator carry
        /// the limits.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion

    }

    /// <summary>
    /// Descriptor for the maximum connection interval, in the same raw 1.25 ms units as the
    /// minimum.
    /// </summary>
    public class BelmeRixConnectionIntervalMaxPropDesc : BelmeRixParamDesc
    {
        #region private data members

        /// <summary>
        /// Holds the category returned by ProtectedCategory.
        /// </summary>
        private string m_categoryLocalizedName;

        #endregion

        #region constructor / destructor

        /// <summary>
        /// Chains to the overload with the connection parameter category.
        /// </summary>
        public BelmeRixConnectionIntervalMaxPropDesc() : this(CyneRenResource.ConnectionParameterSettingsLocalizedName) { }

        /// <summary>
        /// Same range and unit as the minimum, with a default of 8 (10 ms). Nothing here checks
        /// that the maximum is at least the minimum.
        /// </summary>
        public BelmeRixConnectionIntervalMaxPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), (ushort)8,
            new BelmeRixParamRangeUITypeEditor(6, 3200, 1.25, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(1.25, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(6, 3200, 1.25, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Connection Interval Maximum")
        {
            // The category is stored so ProtectedCategory can return it later.
            m_categoryLocalizedName = categoryLocalizedName;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Returns the stored category.
        /// </summary>
        protected override string ProtectedCategory { get { return m_categoryLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ConnectionIntervalMaxLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ConnectionIntervalMaxDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for connection latency. It passes no editor and no converter, so unlike its
    /// neighbours it has no unit scaling, and its default is 0. Its only check is the static
    /// Validator below, wrapped in a CyPropValidator.
    /// </summary>
    public class BelmeRixConnectionLatencyPropDesc : BelmeRixParamDesc
    {
        #region private data members

        private string m_categoryLocalizedName;

        #endregion

        #region constructor / destructor

        public BelmeRixConnectionLatencyPropDesc()
            : this(CyneRenResource.ConnectionParameterSettingsLocalizedName) { }

        /// <summary>
        /// The category argument overrides the default connection parameter category.
        /// </summary>
        public BelmeRixConnectionLatencyPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), default(ushort), null, null, new CyPropValidator(Validator), false,
            "Connection Latency")
        {
            m_categoryLocalizedName = categoryLocalizedName;
        }

        #endregion

        #region validator static method

        /// <summary>
        /// The value must be a boxed ushort, or the cast throws. The check against 0 is always
        /// false for an unsigned type, so only values above 499 fail.
        /// </summary>
        static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            // msg stays empty when the value is accepted.
            msg = string.Empty;
            bool valid = false;

            // Unboxing needs exactly a boxed ushort. A boxed int, for example, throws
            // InvalidCastException here instead of reaching the range check.
            ushort latency = (ushort)value;
            // For example, 499 is accepted, while 500 fails and gets the error message.
            if ((latency < 0) || (latency > 499))
            {
                // The resource string is formatted with 0 and 499 as the bounds shown to the user.
                msg = string.Format(CyneRenResource.InvalidConnectionLatencyError, 
                    (ushort)0, (ushort)499);
                valid = false;
            }
            else valid = true;
            
            // Returns true for 0 through 499, otherwise false with msg set.
            return valid;
        }

        #endregion

        #region overrides

        protected override string ProtectedCategory { get { return m_categoryLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ConnectionLatencyLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ConnectionLatencyDesc; } }
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for the supervision timeout. It is stored in raw 10 ms units, so a raw 100
    /// corresponds to 1000 ms.
    /// </summary>
    public class BelmeRixConnectionSupervisionTimeoutPropDesc : BelmeRixParamDesc
    {
        #region private data members

        private string m_categoryLocalizedName;

        #endregion

        #region constructor / destructor

        /// <summary>
        /// Chains with the connection parameter category.
        /// </summary>
        public BelmeRixConnectionSupervisionTimeoutPropDesc()
            : this(CyneRenResource.ConnectionParameterSettingsLocalizedName) { }

        /// <summary>
        /// Units are 10 ms. The range 10 to 3200 gives 100 ms to 32000 ms, and the default 10 is
        /// 100 ms; values are shown without decimals.
        /// </summary>
        public BelmeRixConnectionSupervisionTimeoutPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), (ushort)10,
            new BelmeRixParamRangeUITypeEditor(10, 3200, 10, CyneRenResource.UnitMilliSeconds, 0),
            new BelmeRixParamRangeTypeConverter(10, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(10, 3200, 10, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Connection Supervision Timeout")
        {
            // Stores the category for ProtectedCategory.
            m_categoryLocalizedName = categoryLocalizedName;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Returns the category given at construction.
        /// </summary>
        protected override string ProtectedCategory { get { return m_categoryLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.SupervisionTimeoutLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.SupervisionTimeoutDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for the minimum CE length. Unlike the interval descriptors, it has no overload
    /// taking a category, so its category is fixed. A raw 16 corresponds to 10 ms in its 0.625 ms
    /// units.
    /// </summary>
    public class BelmeRixConnectionMinCeLengthPropDesc : BelmeRixParamDesc
    {
        #region constructor / destructor

        /// <summary>
        /// Units are 0.625 ms across the full ushort range 0 to 0xffff, so the highest value is
        /// about 40959.4 ms. The default is 0.
        /// </summary>
        public BelmeRixConnectionMinCeLengthPropDesc()
            : base(typeof(ushort), (ushort)0x0000,
            new BelmeRixParamRangeUITypeEditor(0x0000, 0xffff, 0.625, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(0x0000, 0xffff, 0.625, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Connection Minimum CE Length")
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// The category is always the connection parameter resource string.
        /// </summary>
        protected override string ProtectedCategory { get { return CyneRenResource.ConnectionParameterSettingsLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.MinCeLengthLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.MinCeLengthDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for the maximum CE length, also with a fixed category.
    /// </summary>
    public class BelmeRixConnectionMaxCeLengthPropDesc : BelmeRixParamDesc
    {
        #region constructor / destructor

        /// <summary>
        /// Same unit and range as the minimum CE length. No check ties the two lengths together.
        /// </summary>
        public BelmeRixConnectionMaxCeLengthPropDesc()
            : base(typeof(ushort), (ushort)0x0000,
            new BelmeRixParamRangeUITypeEditor(0x0000, 0xffff, 0.625, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(0x0000, 0xffff, 0.625, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Connection Maximum CE Length")
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// Fixed connection parameter category.
        /// </summary>
        protected override string ProtectedCategory { get { return CyneRenResource.ConnectionParameterSettingsLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.MaxCeLengthLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.MaxCeLengthDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Address type descriptor used by the 4.1 group. It passes the same label, category, name and
    /// description as the 4.2 class, so only the class type tells them apart.
    /// </summary>
    internal class BelmeRixConnectionOwnBdAddrType4Dot1PropDesc : BelmeRixAutoOwnBdAddrTypeParamDesc
    {
        public BelmeRixConnectionOwnBdAddrType4Dot1PropDesc()
            : base("Connection Own BD Address Type",
                CyneRenResource.ConnectionParameterSettingsLocalizedName,
                CyneRenResource.OwnBdAddrTypeLocalizedName,
                CyneRenResource.OwnBdAddrTypeDesc)
        {
        }
    }

    /// <summary>
    /// Address type descriptor used by the 4.2 group. Its constructor arguments match the 4.1
    /// class.
    /// </summary>
    internal class BelmeRixConnectionOwnBdAddrType4Dot2PropDesc : BelmeRixAutoOwnBdAddrTypeParamDesc
    {
        public BelmeRixConnectionOwnBdAddrType4Dot2PropDesc()
            : base("Connection Own BD Address Type",
                CyneRenResource.ConnectionParameterSettingsLocalizedName,
                CyneRenResource.OwnBdAddrTypeLocalizedName,
                CyneRenResource.OwnBdAddrTypeDesc)
        {
        }
    }

    /// <summary>
    /// Enum-typed descriptor for the initiator filter policy. It overrides category, name and
    /// description but not ProtectedValues, unlike the numeric descriptors here.
    /// </summary>
    public class BelmeRixConnectionInitiatorFilterPolicyPropDesc : BelmeRixParamDesc
    {
        #region constructor / destructor

        /// <summary>
        /// This setting has no validator and no editor; the enum converter supplies the shown
        /// names. The true flag differs from the numeric settings.
        /// </summary>
        public BelmeRixConnectionInitiatorFilterPolicyPropDesc()
            : base(
                typeof(BelmeRixAutoConnectionInitiatorFilterPolicy),
                ProtectedDefault, null,
                new BelmeRixConnectionInitiatorFilterPolicyEnumConverter(),
                null, true,
                "Connection Initiator Filter Policy")
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// Fixed connection parameter category.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ConnectionParameterSettingsLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return CyneRenResource.ConnectionInitiatorFilterPolicyLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ConnectionInitiatorFilterPolicyParamDesc; }
        }

        /// <summary>
        /// Being static, this property does not override anything. It boxes the enum member that
        /// becomes the setting's default.
        /// </summary>
        protected static object ProtectedDefault
        {
            get { return BelmeRixAutoConnectionInitiatorFilterPolicy.NoWhiteListUsePeerAddress; }
        }

        #endregion
    }

    /// <summary>
    /// Descriptor for the scan interval in raw 0.625 ms units. A raw 64 corresponds to 40 ms.
    /// </summary>
    public class BelmeRixConnectionScanIntervalPropDesc : BelmeRixParamDesc
    {
        #region constructor / destructor

        /// <summary>
        /// Units are 0.625 ms. The range 4 to 16384 gives 2.5 ms to 10240 ms, and the default 0x10
        /// is 10 ms.
        /// </summary>
        public BelmeRixConnectionScanIntervalPropDesc()
            : base(typeof(ushort), (ushort)0x0010,
            new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Scan Interval")
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// Fixed connection parameter category.
        /// </summary>
        protected override string ProtectedCategory { get { return CyneRenResource.ConnectionParameterSettingsLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ScanIntervalLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ScanIntervalParamDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Descriptor for the scan window. Its limits and scaling are identical to the scan interval's.
    /// </summary>
    public class BelmeRixConnectionScanWindowPropDesc : BelmeRixParamDesc
    {
        #region constructor / destructor

        /// <summary>
        /// Same unit, range and default as the scan interval. Nothing here keeps the window at or
        /// below the interval.
        /// </summary>
        public BelmeRixConnectionScanWindowPropDesc()
            : base(typeof(ushort), (ushort)0x0010,
            new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds).Validator, false,
            "Scan Window")
        {
        }

        #endregion

        #region overrides

        /// <summary>
        /// Fixed connection parameter category.
        /// </summary>
        protected override string ProtectedCategory { get { return CyneRenResource.ConnectionParameterSettingsLocalizedName; } }
        protected override string ProtectedName { get { return CyneRenResource.ScanWindowLocalizedName; } }
        protected override string ProtectedDesc { get { return CyneRenResource.ScanWindowParamDesc; } }
        /// <summary>
        /// Returns null rather than a collection of values.
        /// </summary>
        protected override ICollection ProtectedValues { get { return null; } }

        #endregion
    }

    /// <summary>
    /// Converts the filter policy enum to and from localized text. Text produced by ConvertTo for
    /// either known member converts back to the same member through ConvertFrom.
    /// </summary>
    public class BelmeRixConnectionInitiatorFilterPolicyEnumConverter : EnumConverter
    {
        /// <summary>
        /// Fixes the enum type for the base EnumConverter, which handles any non-string conversion.
        /// </summary>
        public BelmeRixConnectionInitiatorFilterPolicyEnumConverter()
            : base(typeof(BelmeRixAutoConnectionInitiatorFilterPolicy))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
            object value)
        {
            // Throws if the value is null. Non-string values go to the base EnumConverter.
            if (!(value.GetType().Equals(typeof(string))))
                return base.ConvertFrom(context, culture, value);

            // The cast cannot fail here because the type check above has confirmed a string.
            string policyStr = (string)value;

            // string.Equals compares ordinally and case-sensitively, so the same words in a
            // different case fall through to null.
            if (policyStr.Equals(
                CyneRenResource.ConnectionInitiatorFilterPolicyEnumUsePeerDeviceAddr))
            {
                return BelmeRixAutoConnectionInitiatorFilterPolicy.NoWhiteListUsePeerAddress;
            }
            else if (policyStr.Equals(
                CyneRenResource.ConnectionInitiatorFilterPolicyEnumUseWhitelist))
            {
                // The whitelist text is checked only after the peer address text fails to match.
                return BelmeRixAutoConnectionInitiatorFilterPolicy.UseWhiteList;
            }
            // Text that matches neither localized name gives null instead of an error.
            return null;
        }

        /// <summary>
        /// Only a string destination is handled here. Other destinations go to the base
        /// EnumConverter, and a null destinationType throws before that check.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, System.Type destinationType)
        {
            if (!(destinationType.Equals(typeof(string))))
                return base.ConvertTo(context, culture, value, destinationType);

            // Throws unless the value is this enum; a value outside the two known members converts
            // to null.
            var policy = (BelmeRixAutoConnectionInitiatorFilterPolicy)value;
            // Each of the two known members maps to its localized resource string, the same
            // strings ConvertFrom matches against.
            switch (policy)
            {
                case BelmeRixAutoConnectionInitiatorFilterPolicy.NoWhiteListUsePeerAddress:
                    return CyneRenResource.ConnectionInitiatorFilterPolicyEnumUsePeerDeviceAddr;
                case BelmeRixAutoConnectionInitiatorFilterPolicy.UseWhiteList:
                    return CyneRenResource.ConnectionInitiatorFilterPolicyEnumUseWhitelist;
                default:
                    return null;
            }

        }
    }
    #endregion

}
