using System;
using System.Collections.Generic;
using System.ComponentModel;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Base;
using System.Drawing.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    #region Command Parameter Descriptor classes
    /// <summary>
    /// Describes a 16-bit attribute handle parameter shown in hexadecimal. Its default depends on
    /// whether the handle ends or starts a range.
    /// </summary>
    public class BelmeRixAttrHandleParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        /// <summary>
        /// endHandle only picks the default value. The editor and validator are both null, so any
        /// ushort is accepted.
        /// </summary>
        public BelmeRixAttrHandleParamDesc(string insensitiveName, string category, string name, string description, bool endHandle = false)
            : base(typeof(ushort), ProtectedDefault(endHandle), null, new NumberHexConverter<ushort>(), null, false,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        /// <summary>
        /// Returning null means no fixed list of choices is offered, so the value is typed in
        /// freely.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// An end handle defaults to 0xFFFF and a start handle to 0x0001, which together cover the
        /// whole handle range by default.
        /// </summary>
        protected static object ProtectedDefault(bool endHandle)
        {
            return endHandle ? (ushort) 0xFFFF : (ushort) 0x0001; 
        }
    }

    /// <summary>
    /// Describes a UUID parameter edited as text, using the string editor and a UUID converter.
    /// </summary>
    public class BelmeRixAttrUUIDParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrUUIDParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixUUID), ProtectedDefault, 
                        TypeDescriptor.GetEditor(typeof(string), typeof(UITypeEditor)), new BelmeRixUUIDTypeConverter(), null, false, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// A new BelmeRixUUID is built each time it is read, so no instance is shared. The default is
        /// the 16-bit value 0x2800.
        /// </summary>
        protected static BelmeRixUUID ProtectedDefault
        {
            get { return new BelmeRixUUID((ushort)0x2800); }
        }
    }

    /// <summary>
    /// Describes the address type of a peer device. It defaults to Public and passes true to the
    /// base as its sixth constructor argument.
    /// </summary>
    public class BelmeRixBdAddrTypeParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixBdAddrTypeParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoBdAddrType), ProtectDefaultValue, null, new BelmeRixBdAddrTypeEnumConverter(), null, true,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }
        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoBdAddrType.Public; }
        }
    }
#if false // Stays out: older copies of ConfigurationProvider/BelmeRixBdAddrParamDesc.cs, BelmeRixAttrValueOffsetParamDesc.cs, BelmeRixAttrHandleListParamDesc.cs and BelmeRixAttrValueParamDesc.cs, which are built

    /// <summary>
    /// Describes a device address stored as a UInt64 and shown through the address converter.
    /// </summary>
    public class BelmeRixBdAddrParamDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        /// <summary>
        /// The short constructor uses the default address together with the standard address
        /// validator. The other overloads let callers supply their own validator and default.
        /// </summary>
        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description)
            : this(insensitiveName, category, name, description, ProtectDefaultValue, new BelmeRixBdAddrValidator().Validator)
        {
        }
        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description, CyPropValidator validator)
            : this(insensitiveName, category, name, description, ProtectDefaultValue, validator)
        {
        }

        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description, object defaultValue, CyPropValidator validator)
            : base(typeof(UInt64), defaultValue, null, new BelmeRixBdAddrConverter(), validator, false,
                insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        /// <summary>
        /// Reset is always disabled, so the property grid never offers to restore the default
        /// address.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Default address used when the caller gives none. The value fits within 48 bits.
        /// </summary>
        protected static object ProtectDefaultValue
        {
            get { return (UInt64) 0x00A050504320L; }
        }
    }

    /// <summary>
    /// Describes an offset into an attribute value as a hexadecimal ushort, defaulting to 0.
    /// </summary>
    public class BelmeRixAttrValueOffsetParamDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrValueOffsetParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(ushort), ProtectedDefault, null, new NumberHexConverter<ushort>(), null, false,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        protected static object ProtectedDefault
        {
            get
            {
                return (ushort)0x0000;
            }
        }
    }

    /// <summary>
    /// Describes a list of attribute handles. In text form the handles are separated by ';', and a
    /// collection editor is provided.
    /// </summary>
    public class BelmeRixAttrHandleListParamDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrHandleListParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(List<ushort>), ProtectedDefault, new BelmeRixNumberCollectionEditor<ushort>(Resource1.AttrHandleCollectionDisplayFormat),
                    new BelmeRixAttrHandleListTypeConverter(';'), null, false, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// A fresh list is returned on each read so edits never change a shared default. It holds
        /// the single handle 1.
        /// </summary>
        protected static object ProtectedDefault
        {
            get { return new BelmeRixClonableList<ushort>(new ushort[]{1}); }
        }
    }

    /// <summary>
    /// Describes an attribute value as a list of bytes. The editor and converter both use ':' as
    /// the byte separator and must stay in agreement.
    /// </summary>
    public class BelmeRixAttrValueParamDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrValueParamDesc(string insensitiveName, string category, string name, 
                                        string description)
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault, new BelmeRixAttrValueUITypeEditor(':'), 
                        new BelmeRixAttrValueTypeConverter(':'), null, false, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// The default is a new list holding one zero byte, so the value is never empty.
        /// </summary>
        protected static object ProtectedDefault
        {
            get
            {
                byte[] value = new byte[] { 0x00 };
                return new BelmeRixClonableList<byte>(value);
            }
        }
    }
#endif
    #endregion

    #region Property Descriptors
#if false // Stays out: older copies of the descriptors of ConfigurationProvider/BelmeRixSettingsGroups.cs, BelmeRixDeviceIoCapabilitiesPropDesc.cs and BelmeRixAutoLocal*BdAddrTypePropDesc.cs, which are built
    /// <summary>
    /// Describes the device I/O capabilities setting on the device settings page. It defaults to
    /// NoInputNoOutput.
    /// </summary>
    public class BelmeRixDeviceIoCapabilitiesPropDesc : BelmeRixCommandParamDesc
    {
        public BelmeRixDeviceIoCapabilitiesPropDesc() :
            base(typeof(BelmeRixAutoDeviceIoCapabilities), ProtectedDefault, null, new BelmeRixAutoDeviceIoCapabilitiesEnumConverter(),
                    null, true, "Device IO Capabilites")
        {
        }

        protected override string ProtectedCategory
        {
            get { return Resource1.DeviceSettingsPageName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.SecurityDeviceIoCapabilitesLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.SecurityDeviceIoCapabilitiesParamDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        protected static object ProtectedDefault
        {
            get
            {
                return BelmeRixAutoDeviceIoCapabilities.NoInputNoOutput;
            }
        }
    }

    /// <summary>
    /// Describes the local address type, defaulting to Public. It shares its converter with the
    /// random address variant below.
    /// </summary>
    internal class BelmeRixAutoLocalBdAddrTypePropDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAutoLocalBdAddrTypePropDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoLocalBdAddrType), ProtectDefaultValue, null, new BelmeRixAutoLocalBdAddrTypeConverter(), null, true,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoLocalBdAddrType.Public; }
        }
    }

    /// <summary>
    /// Describes the local random address type. Reset is disabled and the allowed choices are
    /// limited.
    /// </summary>
    internal class BelmeRixAutoLocalRandomBdAddrTypePropDesc : BelmeRixCommandParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAutoLocalRandomBdAddrTypePropDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoLocalBdAddrType), ProtectDefaultValue, null, new BelmeRixAutoLocalBdAddrTypeConverter(), null, true,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }
        public override bool CanResetValue(object component)
        {
            return false;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            // The choices are limited to the two random kinds plus the enum's default member;
            // other values of the enum are not offered.
            get { return new BelmeRixAutoLocalBdAddrType[] { BelmeRixAutoLocalBdAddrType.RandomNonResolvable, BelmeRixAutoLocalBdAddrType.RandomStatic, default(BelmeRixAutoLocalBdAddrType) }; }
        }
        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoLocalBdAddrType.RandomNonResolvable; }
        }
    }

    /// <summary>
    /// Describes the minimum connection interval in units of 1.25 ms. The valid range is 6 to 3200,
    /// which is 7.5 ms to 4000 ms, and the default 6 is 7.5 ms.
    /// </summary>
    public class BelmeRixConnectionIntervalMinPropDesc : BelmeRixCommandParamDesc
    {
        private string m_categoryLocalizedName;

        public BelmeRixConnectionIntervalMinPropDesc() 
                : this(Resource1.ConnectionParameterSettingsLocalizedName)
        {
        }

        /// <summary>
        /// The editor, converter and validator must all use the same range and unit scale. The
        /// editor's last argument is 2, where the supervision timeout uses 0.
        /// </summary>
        public BelmeRixConnectionIntervalMinPropDesc(string localizedCategoryName)
            : base(typeof(ushort), (ushort)6, new BelmeRixParamRangeUITypeEditor(6, 3200, 1.25, Resource1.UnitMilliSeconds, 2), 
                    new BelmeRixParamRangeTypeConverter(1.25, Resource1.UnitMilliSeconds), 
                    (new BelmeRixParamRangeValidator(6, 3200, 1.25, Resource1.UnitMilliSeconds)).Validator, false, "Connection Interval Minimum")
        {
            m_categoryLocalizedName = localizedCategoryName;
        }

        protected override string ProtectedCategory
        {
            get { return m_categoryLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.ConnectionIntervalMinLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.ConnectionIntervalMinDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Describes the maximum connection interval with the same 1.25 ms units and 6 to 3200 range.
    /// The default 8 is 10 ms. Nothing here checks it against the minimum.
    /// </summary>
    public class BelmeRixConnectionIntervalMaxPropDesc : BelmeRixCommandParamDesc
    {
        private string m_categoryLocalizedName;

        public BelmeRixConnectionIntervalMaxPropDesc()
            : this(Resource1.ConnectionParameterSettingsLocalizedName)
        {
        }

        public BelmeRixConnectionIntervalMaxPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), (ushort)8, new BelmeRixParamRangeUITypeEditor(6, 3200, 1.25, Resource1.UnitMilliSeconds, 2), 
                        new BelmeRixParamRangeTypeConverter(1.25, Resource1.UnitMilliSeconds), 
                        (new BelmeRixParamRangeValidator(6, 3200, 1.25, Resource1.UnitMilliSeconds)).Validator, false, "Connection Interval Maximum")
        {
            m_categoryLocalizedName = categoryLocalizedName;
        }

        protected override string ProtectedCategory
        {
            get { return m_categoryLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.ConnectionIntervalMaxLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.ConnectionIntervalMaxDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Describes connection latency as a count of intervals. No converter is given, and the value
    /// is limited to 0 to 0x01F3, which is 0 to 499.
    /// </summary>
    public class BelmeRixConnectionLatencyPropDesc : BelmeRixCommandParamDesc
    {
        private string m_categoryLocalizedName;

        public BelmeRixConnectionLatencyPropDesc()
            : this(Resource1.ConnectionParameterSettingsLocalizedName)
        {
        }

        public BelmeRixConnectionLatencyPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), (ushort)0x0000, null, null, Validator, false, "Connection Latency")
        {
            m_categoryLocalizedName = categoryLocalizedName;
        }

        /// <summary>
        /// The value is cast directly to ushort, so it must be boxed as a ushort. The message is
        /// filled only when validation fails.
        /// </summary>
        private static bool Validator(PropertyDescriptor pd, object value, out string msg)
        {
            msg = string.Empty;
            bool valid = false;

            ushort connectionLatency = (ushort)value;
            // The lower check can never be true for an unsigned value. Only the upper bound of
            // 0x01F3 takes effect.
            if ((connectionLatency < (ushort)0x0000) || (connectionLatency > (ushort)0x01f3))
            {
                msg = string.Format(Resource1.InvalidConnectionLatencyError, (ushort)0x0000, (ushort)0x01f3);
                valid = false;
            }
            else
            {
                valid = true;
            }
            return valid;
        }

        protected override string ProtectedCategory
        {
            get { return m_categoryLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.ConnectionLatencyLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.ConnectionLatencyDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Describes the supervision timeout in units of 10 ms. The valid range is 10 to 3200, which is
    /// 100 ms to 32000 ms, and the default 10 is 100 ms.
    /// </summary>
    public class BelmeRixConnectionSupervisionTimeoutPropDesc : BelmeRixCommandParamDesc
    {
        private string m_categoryLocalizedName;

        public BelmeRixConnectionSupervisionTimeoutPropDesc()
            : this(Resource1.ConnectionParameterSettingsLocalizedName)
        {
        }

        public BelmeRixConnectionSupervisionTimeoutPropDesc(string categoryLocalizedName)
            : base(typeof(ushort), (ushort)10, new BelmeRixParamRangeUITypeEditor(10, 3200, 10, Resource1.UnitMilliSeconds, 0), 
                        new BelmeRixParamRangeTypeConverter(10, Resource1.UnitMilliSeconds), 
                        (new BelmeRixParamRangeValidator(10, 3200, 10, Resource1.UnitMilliSeconds)).Validator, false, "Connection Supervision Timeout")
        {
            m_categoryLocalizedName = categoryLocalizedName;
        }
        protected override string ProtectedCategory
        {
            get { return m_categoryLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.SupervisionTimeoutLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.SupervisionTimeoutDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Describes the minimum connection event length in units of 0.625 ms. The valid range is 0 to
    /// 65535, so the greatest value is about 40959.4 ms, and the default is 0.
    /// </summary>
    public class BelmeRixConnectionMinCeLengthPropDesc : BelmeRixCommandParamDesc
    {

        public BelmeRixConnectionMinCeLengthPropDesc()
            : base(typeof(ushort), (ushort)0, new BelmeRixParamRangeUITypeEditor(0, 65535, 0.625, Resource1.UnitMilliSeconds, 2), 
                        new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), 
                        (new BelmeRixParamRangeValidator(0, 65535, 0.625, Resource1.UnitMilliSeconds)).Validator, false, "Connection Minimum CE Length")
        {
        }

        protected override string ProtectedCategory
        {
            get { return Resource1.ConnectionParameterSettingsLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.MinCeLengthLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.MinCeLengthDesc; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Describes the maximum connection event length with the same 0.625 ms units and full ushort
    /// range. Nothing here checks it against the minimum.
    /// </summary>
    public class BelmeRixConnectionMaxCeLengthPropDesc : BelmeRixCommandParamDesc
    {
        public BelmeRixConnectionMaxCeLengthPropDesc() 
            : base(typeof(ushort), (ushort)0, new BelmeRixParamRangeUITypeEditor(0, 65535, 0.625, Resource1.UnitMilliSeconds, 2), 
                        new BelmeRixParamRangeTypeConverter(0.625, Resource1.UnitMilliSeconds), 
                        (new BelmeRixParamRangeValidator(0, 65535, 0.625, Resource1.UnitMilliSeconds)).Validator, false, "Connection Maximum CE Length")
        {
        }

        protected override string ProtectedCategory
        {
            get { return Resource1.ConnectionParameterSettingsLocalizedName; }
        }

        protected override string ProtectedName
        {
            get { return Resource1.MaxCeLengthLocalizedName; }
        }

        protected override string ProtectedDesc
        {
            get { return Resource1.MaxCeLengthDesc; }
        }
        
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }
#endif
    #endregion
}
