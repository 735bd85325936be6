/*
 * Device configuration page for Rdk that keeps the inherited IO-capability group and swaps in the
 * Rdk address settings group.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixDeviceRdkParametersPage : BelmeRixDeviceParametersPage
        {
            public BelmeRixDeviceRdkParametersPage(CyneRen profile)
                : base(profile)
            {
            }

            /// <summary>
            /// This runs from the base constructor through PopulatePage, so it can rely only on
            /// m_profile, which the base sets before that call.
            /// </summary>
            protected override void AddDeviceAddrSettingsGroup()
            {
                AddSettingsGroup(new BelmeRixDeviceAddrRdkSettingsGroup(m_profile));
            }
        }
    }
}
