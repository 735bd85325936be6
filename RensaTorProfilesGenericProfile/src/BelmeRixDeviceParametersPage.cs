/*
 * Builds the device configuration page. The constructor stores the profile and then calls the
 * virtual PopulatePage, which adds an IO-capability settings group and then an address settings
 * group. A subclass replaces a group by overriding the matching Add method.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixDeviceParametersPage : BelmeRixConfigPage
        {
            protected CyneRen m_profile;

            public BelmeRixDeviceParametersPage(CyneRen profile)
                : base("Device Configuration", CyneRenResource.DeviceSettingsPageName)
            {
                m_profile = profile;
                // PopulatePage is virtual and runs from this constructor, so an override runs
                // before any subclass constructor body. m_profile is assigned first because the
                // address group needs it.
                PopulatePage();
            }

            protected virtual void PopulatePage()
            {
                AddDeviceIoCapabilitySettingsGroup();
                AddDeviceAddrSettingsGroup();
            }

            protected virtual void AddDeviceIoCapabilitySettingsGroup()
            {
                AddSettingsGroup(new BelmeRixDeviceIoCapabilitySettingsGroup());
            }

            protected virtual void AddDeviceAddrSettingsGroup()
            {
                AddSettingsGroup(new BelmeRixDeviceAddrSettingsGroup(m_profile));
            }
        }
    }
}
