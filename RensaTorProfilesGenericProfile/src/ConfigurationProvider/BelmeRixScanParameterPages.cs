namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Scan page of the 4.1 variants: the 4.1 scan parameter group.
    /// </summary>
    internal class BelmeRixScanParameter4Dot1Page : BelmeRixConfigPage
    {
        public BelmeRixScanParameter4Dot1Page()
            : base("Scan", CyneRenResource.ScanParametersPageLocalizedName)
        {
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddSettingsGroup(new BelmeRixScanParameter4Dot1SettingsGroup());
        }
    }

    /// <summary>
    /// Scan page of the 4.2 variant: the 4.2 scan parameter group.
    /// </summary>
    internal class BelmeRixScanParameter4Dot2Page : BelmeRixConfigPage
    {
        public BelmeRixScanParameter4Dot2Page()
            : base("Scan", CyneRenResource.ScanParametersPageLocalizedName)
        {
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddSettingsGroup(new BelmeRixScanParameter4Dot2SettingsGroup());
        }
    }
}
