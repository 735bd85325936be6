namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Privacy 1.2 page.
    /// </summary>
    /// This configuration page belong to LE 4.2 master profile.
    class CyBePrivacyParametersPage : BelmeRixConfigPage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CyBePrivacyParametersPage()
            : base("Privacy 1.2", CyneRenResource.PrivacyPageName)
        {
            PopulatePage();
        }

        /// <summary>
        /// Populate settings item in this page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddPrivacySettingsGroup();
        }

        /// <summary>
        /// Add privacy setting group in the page.
        /// </summary>
        protected virtual void AddPrivacySettingsGroup()
        {
            // The group takes this page so its address resolution handler can refresh the grid.
            AddSettingsGroup(new BelmeRixPrivacySettingsGroup(this));
        }
    }
}
