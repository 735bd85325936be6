/*
 * Builds the DLE configuration page for a 4.2 profile. The constructor stores the profile, and
 * PopulatePage then adds one DLE settings group, passing this page so the group can refresh its
 * property grid.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixDleParametersPage : BelmeRixConfigPage
        {
            private CyneRen4Dot2 m_profile;

            public BelmeRixDleParametersPage(CyneRen4Dot2 profile)
                : base("DLE", CyneRenResource.DlePageName)
            {
                m_profile = profile;
                // This must come after m_profile is set, because the settings group reads the
                // profile's gap settings while it is being built.
                PopulatePage();
            }

            protected virtual void PopulatePage()
            {
                AddDleSettingsGroup();
            }

            protected virtual void AddDleSettingsGroup()
            {
                AddSettingsGroup(new BelmeRixDleSettingsGroup(this, m_profile));
            }
        }
    }
}
