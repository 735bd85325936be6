/*
 * Defines two internal configuration pages that share the key "Connection" and the same localized
 * name. They differ only in the settings group they add: one page adds
 * BelmeRixConnectionParameter4Dot1SettingsGroup and the other the 4Dot2 group.
 */
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    internal class BelmeRixConnectionParameters4Dot1Page : BelmeRixConfigPage
    {
        public BelmeRixConnectionParameters4Dot1Page()
            : base(
            "Connection",
            CyneRenResource.ConnectionParameterSettingsLocalizedName)
        {
            // PopulatePage is virtual and called from the constructor, so a subclass override runs
            // before that subclass's own constructor body.
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddConnectionParameterSettingsGroup();
        }

        protected virtual void AddConnectionParameterSettingsGroup()
        {
            AddSettingsGroup(new BelmeRixConnectionParameter4Dot1SettingsGroup());
        }
    }

    internal class BelmeRixConnectionParameters4Dot2Page : BelmeRixConfigPage
    {
        public BelmeRixConnectionParameters4Dot2Page()
            : base(
            "Connection",
            CyneRenResource.ConnectionParameterSettingsLocalizedName)
        {
            // Same construction order as the 4Dot1 page, with its own overridable PopulatePage.
            PopulatePage();
        }

        protected virtual void PopulatePage()
        {
            AddConnectionParameterSettingsGroup();
        }

        protected virtual void AddConnectionParameterSettingsGroup()
        {
            AddSettingsGroup(new BelmeRixConnectionParameter4Dot2SettingsGroup());
        }
    }
}
