/*
 * Base class for master configuration providers. The constructor stores the profile and the value
 * provider, then calls the abstract RegisterConfigPages so a subclass can add its pages to
 * m_pages. Restore, load and apply each walk m_pages, skipping null entries. Restoring resets page
 * defaults, loading reads settings from the value provider, and applying saves them back with
 * forceApply passed through.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal abstract class BelmeRixMasterConfigProvider : CyneRenConfigProvider
        {
            ///
            /// Profile.
            ///
            protected CyneRen m_profile;

            /// <summary>
            /// Both loading and applying use this value provider, so all pages read from and write
            /// to the same source.
            /// </summary>
            protected BelmeRixConfigurationValueProvider m_valueProvider;

            ///
            ///     Initializes a new instance of the BelmeRixMasterConfigProvider class.
            ///
            ///     @param  profile         The profile.
            ///     @param  valueProvider   The value provider.
            ///
            public BelmeRixMasterConfigProvider(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
                : base("Master Configuration", CyneRenResource.MasterConfigProviderName)
            {
                m_profile = profile;
                // Both fields are assigned before RegisterConfigPages is called. That call runs
                // before any subclass constructor body, so a subclass override can rely on these
                // fields but not on state its own constructor sets.
                m_valueProvider = valueProvider;

                // Populate Pages With Settings
                RegisterConfigPages();
            }

            ///
            ///     Restore defaults.
            ///
            public override void RestoreDefaults()
            {
                // Null pages are skipped, and an empty dictionary makes this a no-op.
                foreach (BelmeRixConfigPage configPage in m_pages.Values)
                {
                    if (configPage is object)
                    {
                        configPage.RestoreDefaults();
                    }
                }
            }

            ///
            ///     Restore defaults.
            ///
            ///     @param  insensitiveConfigPageName    Name of the page.
            ///
            public override void RestoreDefaults(string insensitiveConfigPageName)
            {
                BelmeRixConfigPage configPage = null;
                // The dictionary uses its default comparer, so the name must match the page's
                // InsensitiveName exactly. An unknown name does nothing.
                if (m_pages.TryGetValue(insensitiveConfigPageName, out configPage))
                {
                    configPage.RestoreDefaults();
                }
            }

            ///
            ///     Loads the configuration setting for the given configuration pages.
            ///
            public override void LoadConfigSettings()
            {
                foreach (BelmeRixConfigPage configPage in m_pages.Values)
                {
                    if (!(configPage is object))
                    {
                        continue;
                    }

                    configPage.LoadSettingsFrom(m_valueProvider);
                }
            }

            ///
            ///     Applies the settings.
            ///
            ///     @param  forceApply      true to force apply.
            ///
            public override void ApplyConfigSettings(bool forceApply)
            {
                foreach (BelmeRixConfigPage configPage in m_pages.Values)
                {
                    if (!(configPage is object))
                    {
                        continue;
                    }

                    // Each page decides what forceApply changes when it saves.
                    configPage.SaveSettingsTo(m_valueProvider, forceApply);
                }
            }
        }
    }
}
