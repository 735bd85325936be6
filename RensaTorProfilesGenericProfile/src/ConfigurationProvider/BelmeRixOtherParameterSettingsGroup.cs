using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Other group page.
    /// </summary>
    /// This page belongs to 4.1 master profile for LE Secure Connections testing only.
    /// Not for public usage.
    internal class BelmeRixOtherParameterSettingsGroup : BelmeRixSettingsGroup
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixOtherParameterSettingsGroup()
        {
            // PopulateSettings is virtual and is called from the constructor, so an override runs
            // before any field initializers of a derived class have run.
            PopulateSettings();
        }

        /// <summary>
        /// Populate setting items in this page.
        /// </summary>
        protected virtual void PopulateSettings()
        {
            AddAutoReadDeviceNameAttrSetting();
        }

        /// <summary>
        /// Add "Auto read device name attribute" setting item in the page.
        /// </summary>
        protected virtual void AddAutoReadDeviceNameAttrSetting()
        {
            AddSetting(new BelmeRixAutomaticallyReadDeviceNameAttributeParamDesc());
        }
    }

    /// <summary>
    /// Parameter setting item for "Automatically read device name attribute"
    /// </summary>
    internal class BelmeRixAutomaticallyReadDeviceNameAttributeParamDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixAutomaticallyReadDeviceNameAttributeParamDesc()
            : base(typeof(bool), ProtectDefault, null, null, null, true, "Automatically Read Device Name Attribute" )
        {
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedCategory"/> for details.
        /// </summary>
        protected override string ProtectedCategory
        {
            get { return CyneRenResource.OtherParametersCategoryName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedName"/> for details.
        /// </summary>
        protected override string ProtectedName
        {
            get { return CyneRenResource.AutomaticallyReadDeviceNameAttributeLocalizedParamName; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedDesc"/> for details.
        /// </summary>
        protected override string ProtectedDesc
        {
            get { return CyneRenResource.AutomaticallyReadDeviceNameAttributeParamDesc; }
        }

        /// <summary>
        /// See the <see cref="BelmeRixParamDesc.ProtectedValues"/> for details.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// Default value.
        /// </summary>
        protected static object ProtectDefault
        {
            // Reading the device name automatically is on by default.
            get { return true; }
        }
    }
}
