using RensaTor.Automation;
using RensaTor.Common.Base;
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{

    /// <summary>
    /// Parameter setting item for "Scan Type"
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_TYPE_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    public class BelmeRixScanTypePropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanTypePropDesc()
            : base(typeof(BelmeRixAutoScanType), ProtectDefault, null, new BelmeRixScanTypeEnumConverter(), null, true, "Scan Type")
        {
        }
		 /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ScanParametersPageLocalizedName; }
        }
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.ScanTypeLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ScanTypeParamDesc; }
        }

        /// <summary>
        /// Default value.
        /// </summary>
        protected static object ProtectDefault
        {
            // Active scanning is the default scan type.
            get { return BelmeRixAutoScanType.ACTIVE_SCANNING; }
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Interval"
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_INTERVAL_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    public class BelmeRixScanIntervalPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanIntervalPropDesc()
            : base(typeof(ushort), (ushort)0x10, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds, 2),
            new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
            new BelmeRixParamRangeValidator(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds).Validator,
            false, "Scan Interval")
        {
        }
		 /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ScanParametersPageLocalizedName; }
        }
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.ScanIntervalLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ScanIntervalParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Window"
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_WINDOW_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    public class BelmeRixScanWindowPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanWindowPropDesc()
            :
            base(typeof(ushort), (ushort)0x10, new BelmeRixParamRangeUITypeEditor(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds, 2),
                new BelmeRixParamRangeTypeConverter(0.625, CyneRenResource.UnitMilliSeconds),
                new BelmeRixParamRangeValidator(4, 16384, 0.625, CyneRenResource.UnitMilliSeconds).Validator,
                false, "Scan Window")
        {
        }
		 /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ScanParametersPageLocalizedName; }
        }
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.ScanWindowLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ScanWindowParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Own BD Address"
    /// </summary>
    /// Defines BELMERIX_GAP_OWN_ADDR_TYPE_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanOwnBdAddrType4Dot1PropDesc : BelmeRixAutoOwnBdAddrTypeParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanOwnBdAddrType4Dot1PropDesc()
            : base("Scan Own BD Address Type", CyneRenResource.ScanParametersPageLocalizedName,
                    CyneRenResource.ScanOwnBdAddrTypeLocalizedName, CyneRenResource.ScanOwnBdAddrTypeParamDesc)
        {
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Own BD Address"
    /// </summary>
    /// Defines BELMERIX_GAP_OWN_ADDR_TYPE_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanOwnBdAddrType4Dot2PropDesc : BelmeRixAutoOwnBdAddrTypeParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanOwnBdAddrType4Dot2PropDesc()
            : base("Scan Own BD Address Type", CyneRenResource.ScanParametersPageLocalizedName,
                    CyneRenResource.ScanOwnBdAddrTypeLocalizedName, CyneRenResource.ScanOwnBdAddrTypeParamDesc)
        {
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Filter Policy"
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_FILTER_POLICY_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal abstract class BelmeRixScanFilterPolicyPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanFilterPolicyPropDesc()
            : base(typeof(BelmeRixAutoScanInitiatorFilterPolicy), ProtectedDefault, null, new BelmeRixScanInitiatorFilterPolicyEnumConverter(), null, true, "Scan Filter Policy")
        {
        }
		 /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ScanParametersPageLocalizedName; }
        }
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.ScanFilterPolicyLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ScanFilterPolicyParamDesc; }
        }

        /// <summary>
        /// Default value.
        /// </summary>
        protected static object ProtectedDefault
        {
            // By default, advertising packets are accepted from all devices.
            get { return BelmeRixAutoScanInitiatorFilterPolicy.ACCEPT_ALL; }
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Filter Policy" of 4.1 master configuration page.
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_FILTER_POLICY_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanFilterPolicy4Dot1PropDesc : BelmeRixScanFilterPolicyPropDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanFilterPolicy4Dot1PropDesc()
            : base()
        {
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Filter Policy" of 4.2 master configuration page.
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_FILTER_POLICY_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanFilterPolicy4Dot2PropDesc : BelmeRixScanFilterPolicyPropDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanFilterPolicy4Dot2PropDesc()
            : base()
        {
        }
    }

    /// <summary>
    /// Parameter setting item for "Scan Timeout"
    /// </summary>
    /// Defines BELMERIX_GAP_SCAN_TIMEOUT_t type param.
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    public class BelmeRixScanTimeoutPropDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixScanTimeoutPropDesc()
            : base(typeof(ushort), ProtectedDefault,
            new BelmeRixParamRangeUITypeEditor(0, 65535, 1, CyneRenResource.UnitSeconds),
            new BelmeRixScanTimeoutConverter(),//special converter that takes both range and special values
                                            //special value, means that scann will not time out
            new BelmeRixParamRangeValidator(0, 65535, 1, CyneRenResource.UnitSeconds).Validator,
            false, "Scan Timeout")
        {
        }
		 /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.ScanParametersPageLocalizedName; }
        }
        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.ScanTimeoutLocalizedName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.ScanTimeoutParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// A default of 0 selects that special no-timeout value.
        /// </summary>
        protected static object ProtectedDefault
        {
            get { return (ushort)0; }
        }
    }
}
