namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{

    /// <summary>
    /// Base scan page for 4.1 and 4.2 master configuration page.
    /// </summary>
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal abstract class BelmeRixScanParameterSettingsGroup : RensaTor.Profiles.GenericProfile.ConfigurationProvider.BelmeRixSettingsGroup
    {
        /// <summary>
        /// Add setting items.
        /// </summary>
        protected abstract void PopulateSettings();

        /// <summary>
        /// Constructor.
        /// </summary>
        protected BelmeRixScanParameterSettingsGroup()
        {
            // PopulateSettings is abstract and is called from the base constructor. Derived
            // overrides therefore run before the derived constructor body, and they must not
            // depend on derived fields.
            PopulateSettings();
        }

        /// <summary>
        /// Add "scan type" setting item
        /// </summary>
        protected virtual void AddScanTypeSetting()
        {
            AddSetting(new BelmeRixScanTypePropDesc());
        }

        /// <summary>
        /// Add "scan interval" setting item
        /// </summary>
        protected virtual void AddScanIntervalSetting()
        {
            AddSetting(new BelmeRixScanIntervalPropDesc());
        }

        /// <summary>
        /// Add "scan window" setting item
        /// </summary>
        protected virtual void AddScanWindowSetting()
        {
            AddSetting(new BelmeRixScanWindowPropDesc());
        }

        /// <summary>
        /// Add "own bd addr type" setting item
        /// </summary>
        protected virtual void AddOwnAddrTypeSetting()
        {
            // The base version builds a general BD address type descriptor. Both the 4.1 and 4.2
            // groups override it with their own scan own address descriptors.
            AddSetting(new BelmeRixBdAddrTypeParamDesc("Scan Own BD Address Type", CyneRenResource.ScanParametersPageLocalizedName,
                CyneRenResource.ScanOwnBdAddrTypeLocalizedName, CyneRenResource.ScanOwnBdAddrTypeParamDesc));
        }

        /// <summary>
        /// Add "procedure type" setting item
        /// </summary>
        protected virtual void AddScanProcedureTypeSetting()
        {
            AddSetting(new BelmeRixScanProcedureTypePropDesc());
        }

        /// <summary>
        /// Add "filter policy" setting item
        /// </summary>
        protected virtual void AddScanFilterPolicySetting()
        {
            AddSetting(new BelmeRixScanFilterPolicy4Dot1PropDesc());
        }

        /// <summary>
        /// Add "scan timeout" setting item
        /// </summary>
        protected virtual void AddScanTimeoutSetting()
        {
            AddSetting(new BelmeRixScanTimeoutPropDesc());
        }

        /// <summary>
        /// Add "duplicate filter policy" setting item
        /// </summary>
        protected virtual void AddScanDuplicateFilterPolicySetting()
        {
            AddSetting(new BelmeRixScanDuplicateFilterPolicyPropDesc());
        }
    }

    /// <summary>
    /// Scan page for 4.1 master configuration page.
    /// </summary>
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanParameter4Dot1SettingsGroup : BelmeRixScanParameterSettingsGroup
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BelmeRixScanParameter4Dot1SettingsGroup()
            : base()
        {
        }

        /// <summary>
        /// Add setting items
        /// </summary>
        protected override void PopulateSettings()
        {
            AddScanTypeSetting();
            AddScanIntervalSetting();
            AddScanWindowSetting();
            AddOwnAddrTypeSetting();
            AddScanProcedureTypeSetting();
            AddScanFilterPolicySetting();
            // The order of these calls sets the order in which the settings are added.
            AddScanTimeoutSetting();
            //Duplicate Filter Policy  - LE Secure connections only master
            AddScanDuplicateFilterPolicySetting();
        }

        /// <summary>
        /// Add "own bd addr" type setting items
        /// </summary>
        protected override void AddOwnAddrTypeSetting()
        {
            AddSetting(new BelmeRixScanOwnBdAddrType4Dot1PropDesc());
        }
    }

    /// <summary>
    /// Scan page for 4.2 master configuration page.
    /// </summary>
    /// Refer to the Bluetooth Low Energy Component v3.0.docx for details. You can find the
    /// documents under "Project Specification\ReferenceDocument" folder in Bluetooth Low Energy
    /// Component v3.0 using the windows.
    internal class BelmeRixScanParameter4Dot2SettingsGroup : BelmeRixScanParameterSettingsGroup
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BelmeRixScanParameter4Dot2SettingsGroup()
            : base()
        {
        }

        /// <summary>
        /// Add setting items
        /// </summary>
        protected override void PopulateSettings()
        {
            AddScanTypeSetting();
            AddScanIntervalSetting();
            AddScanWindowSetting();
            AddOwnAddrTypeSetting();
            AddScanProcedureTypeSetting();
            AddScanFilterPolicySetting();
            AddScanTimeoutSetting();
            // The 4.2 group differs from 4.1 only in its filter policy and own address
            // descriptors; the order of the calls is the same.
            AddScanDuplicateFilterPolicySetting();
        }

        /// <summary>
        /// Add "filter policy" setting item
        /// </summary>
        protected override void AddScanFilterPolicySetting()
        {
            AddSetting(new BelmeRixScanFilterPolicy4Dot2PropDesc());
        }

        /// <summary>
        /// Add "own bd addr type" setting item.
        /// </summary>
        protected override void AddOwnAddrTypeSetting()
        {
            AddSetting(new BelmeRixScanOwnBdAddrType4Dot2PropDesc());
        }
    }
}
