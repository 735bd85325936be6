using System.Windows.Forms;
using System.Xml.Schema;

using RensaTor.Profiles.GenericProfile.GUI;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Profile - Authentication Key parameters page.
        ///
        ///     Contains all parameters related to Authentication Key for profile or device configuration.
        ///
        internal class BelmeRixKeysParameterPage : BelmeRixConfigPage
        {
            private CyneRen m_profile;

            public BelmeRixKeysParameterPage(CyneRen profile)
                : base("Keys", CyneRenResource.KeysPageName)
            {
                // PopulatePage runs before m_profile is set, so an override using the profile
                // there would see null.
                PopulatePage();
                m_profile = profile;
            }

            ///
            ///     User control to display other than property grid
            ///
            public override UserControl CustomUI
            {
                // Each get creates a new view; the profile is read when the view is built.
                get { return new BelmeRixKeysPageView(m_profile); }
            }

            ///
            ///     Populate this configuration page.
            ///
            protected virtual void PopulatePage()
            {
                AddKeysSettingsGroup();
            }

            ///
            ///     Add the keys settings group.
            ///
            protected virtual void AddKeysSettingsGroup()
            {
                AddSettingsGroup(new BelmeRixKeysSettingsGroup());
            }
        }
    }
}
