namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Other parameter page.
    /// </summary>
    /// This configuration page belongs to 4.1 master profile for LE Secure Connections testing only.
    /// Not for public usage.
    internal class BelmeRixOtherRdkParametersPage : BelmeRixOtherParametersPage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BelmeRixOtherRdkParametersPage()
        {
        }

        /// <summary>
        /// Populate page.
        /// </summary>
        protected override void PopulatePage()
        {
            // This override leaves out the channel power group but keeps the order of the
            // remaining groups.
            AddGattMtuSettingsGroup();
            AddUpdateConnectionParameterSettingsGroup();
            AddOtherParameterSettingsGroup();
        }
    }
}
