using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Other parameter page.
    /// </summary>
    internal class BelmeRixOtherParametersPage : BelmeRixConfigPage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixOtherParametersPage()
            : base("Others", CyneRenResource.OthersPageName)
        {
            // This virtual call runs while the constructor is executing. The RDK subclass relies
            // on it to replace the group list, and its own constructor body runs only afterward.
            PopulatePage();
        }

        /// <summary>
        /// Populate page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // These groups are added in order: channel power, GATT MTU, connection parameter
            // update, then other parameters.
            AddChannelPowerSettingsGroup();
            AddGattMtuSettingsGroup();
            AddUpdateConnectionParameterSettingsGroup();
            AddOtherParameterSettingsGroup();
        }

        /// <summary>
        /// Add channel power setting group in the page.
        /// </summary>
        protected virtual void AddChannelPowerSettingsGroup()
        {
            AddSettingsGroup(new BelmeRixChannelPowerSettingsGroup());
        }

        /// <summary>
        /// Add GATT MTU setting group in the page.
        /// </summary>
        protected virtual void AddGattMtuSettingsGroup()
        {
            // The MTU group receives this page. Passing the page the same way elsewhere in these
            // files lets a group refresh the grid.
            AddSettingsGroup(new BelmeRixGattMtuSettingsGroup(this));
        }

        /// <summary>
        /// Add update connection parameter setting group in the page.
        /// </summary>
        protected virtual void AddUpdateConnectionParameterSettingsGroup()
        {
            AddSettingsGroup(new BelmeRixUpdateConnectionParameterSettingsGroup());
        }

        /// <summary>
        /// Add other parameter setting group in the page.
        /// </summary>
        protected virtual void AddOtherParameterSettingsGroup()
        {
            AddSettingsGroup(new BelmeRixOtherParameterSettingsGroup());
        }
    }
}
