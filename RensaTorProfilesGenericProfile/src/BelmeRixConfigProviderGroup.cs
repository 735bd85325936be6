using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Serves as an abstract class which containst every providers for configuration.
        ///
        internal abstract class BelmeRixConfigProviderGroup : BelmeRixParamProviderGroup
        {
            #region Properties
            /// <summary>
            /// Pages owned by the group itself, keyed by insensitive name; providers hold their own
            /// pages.
            /// </summary>
            private Dictionary<string, BelmeRixConfigPage> m_configPages;

            ///
            ///     List of configuration pages.
            ///
            public IEnumerable<KeyValuePair<string, BelmeRixConfigPage>> ConfigPages
            {
                get { return m_configPages; }
            }
            #endregion

            #region Constructor
            ///
            ///     Prevents a default instance of the BelmeRixConfigProviderGroup class from being created.
            ///
            ///     @param  displayName         Name of the display.
            ///     @param  profile             The profile.
            ///     @param  valueProvider       The value provider.
            ///
            protected BelmeRixConfigProviderGroup(string displayName, CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
                : base(displayName, new Bundle(profile, valueProvider))
            {
                // m_valueProvider is declared below the constructor but is a field, so the
                // assignment is valid.
                m_valueProvider = valueProvider;
                m_configPages = new Dictionary<string, BelmeRixConfigPage>();
            }
            #endregion

            protected BelmeRixConfigurationValueProvider m_valueProvider;

            #region Public
            ///
            ///     Restore defaults.
            ///
            public void RestoreDefaults()
            {
                // Group pages are reset before every provider's pages.
                RestoreProviderConfigPageDefault();
                foreach (KeyValuePair<string, BelmeRixParamProvider> providerKeyValue in this)
                {
                    CyneRenConfigProvider provider = providerKeyValue.Value as CyneRenConfigProvider;
                    // Skips entries that are not CyneRenConfigProvider.
                    if (!(provider is object))
                    {
                        continue;
                    }

                    provider.RestoreDefaults();
                }
            }

            ///
            ///     Restore defaults.
            ///
            ///     @param  insensitiveConfigPageName   Name of the insensitive configuration page.
            ///
            public void RestoreDefaults(string insensitiveConfigPageName)
            {
                // A page owned by the group is handled here and not passed on to a provider.
                if (IsProviderGroupConfigPage(insensitiveConfigPageName))
                {
                    RestoreProviderConfigPageDefault(insensitiveConfigPageName);
                    return;
                }

                CyneRenConfigProvider provider = null;
                // The first provider holding the page name handles it; unknown names do nothing.
                if (TryGetCommandProviderOfConfigPage(insensitiveConfigPageName, out provider))
                {
                    provider.RestoreDefaults(insensitiveConfigPageName);
                }
            }

            ///
            ///     Loads the configuration settings.
            ///
            public void LoadConfigSettings()
            {
                // Group pages are loaded before provider pages, the same order as apply and reset.
                LoadConfigProviderConfigPageSettings();

                foreach (KeyValuePair<string, BelmeRixParamProvider> providerKeyValue in this)
                {
                    CyneRenConfigProvider provider = providerKeyValue.Value as CyneRenConfigProvider;
                    if (!(provider is object))
                    {
                        continue;
                    }

                    provider.LoadConfigSettings();
                }
            }

            ///
            ///     Applies the configuration settings.
            ///
            ///     @param  forceApply  true to force apply.
            ///
            public void ApplyConfigSettings(bool forceApply)
            {
                ApplyConfigProviderConfigPageSettings(forceApply);

                foreach (KeyValuePair<string, BelmeRixParamProvider> providerKeyValue in this)
                {
                    CyneRenConfigProvider provider = providerKeyValue.Value as CyneRenConfigProvider;
                    if (!(provider is object))
                    {
                        continue;
                    }

                    provider.ApplyConfigSettings(forceApply);
                }
            }
            #endregion

            #region Protected
            ///
            ///     Adds a configuration page.
            ///
            ///     @param  configPage  The configuration page.
            ///
            protected void AddConfigPage(BelmeRixConfigPage configPage)
            {
                string insensitiveName = configPage.Page.InsensitiveName;
                // Dictionary.Add throws on a duplicate insensitive name, so names must be unique
                // within the group.
                m_configPages.Add(insensitiveName, configPage);
                // Also registered with the base page table, which IsProviderGroupConfigPage
                // checks.
                m_pages.Add(insensitiveName, configPage.Page);
            }

            ///
            ///     Creates the parameter providers of this group.
            ///
            protected override IEnumerable<BelmeRixParamProvider> GetNewParameterProviders(object tagData)
            {
                // Returns only CyneRenConfigProvider instances, so loops over this group can cast
                // safely.
                foreach (CyneRenConfigProvider provider in GetNewGenericProfileConfigProviders(tagData))
                {
                    yield return provider;
                }
            }
            #endregion

            #region Abstract
            ///
            ///     Serves as interface for creating type of providers.
            ///
            protected abstract IEnumerable<CyneRenConfigProvider> GetNewGenericProfileConfigProviders(object tagData);
            #endregion

            #region Helper
            ///
            ///     Query if configuration page is this providers within this provider group.
            ///
            ///     @param  insensitiveConfigPageName   Name of the insensitive configuration page.
            ///
            ///     @return true if this configuration page is owned by this group.
            ///
            private bool IsProviderGroupConfigPage(string insensitiveConfigPageName)
            {
                return m_pages.ContainsKey(insensitiveConfigPageName);
            }

            ///
            ///     Restore defaults.
            ///
            ///     @param  insensitiveConfigPageName   Name of the insensitive configuration page.
            ///
            private void RestoreProviderConfigPageDefault(string insensitiveConfigPageName)
            {
                BelmeRixConfigPage configPage = null;
                if (m_configPages.TryGetValue(insensitiveConfigPageName, out configPage))
                {
                    configPage.RestoreDefaults();
                }
            }

            ///
            ///     Restore defaults of all configuration pages.
            ///
            private void RestoreProviderConfigPageDefault()
            {
                foreach (BelmeRixConfigPage configPage in m_configPages.Values)
                {
                    if (configPage is object)
                    {
                        configPage.RestoreDefaults();
                    }
                }
            }

            ///
            ///     Gets a restore command provider of configuration page.
            ///
            ///     @param  insensitiveConfigPageName   Name of the insensitive configuration page.
            ///     @param  provider                    The provider.
            ///
            ///     @return true if it succeeds, false if it fails.
            ///
            private bool TryGetCommandProviderOfConfigPage(string insensitiveConfigPageName, out CyneRenConfigProvider provider)
            {
                provider = null;
                foreach (KeyValuePair<string, BelmeRixParamProvider> providerVal in this)
                {
                    if (providerVal.Value.ContainsKey(insensitiveConfigPageName))
                    {
                        // Null when the provider holding the name is not a CyneRenConfigProvider;
                        // the method then returns false.
                        provider = providerVal.Value as CyneRenConfigProvider;
                        break;
                    }
                }

                return provider != null;
            }

            ///
            ///     Loads the configuration provider configuration page settings.
            ///
            private void LoadConfigProviderConfigPageSettings()
            {
                // Unlike the reset loop, no null check is made for pages here.
                foreach (BelmeRixConfigPage configPage in m_configPages.Values)
                {
                    configPage.LoadSettingsFrom(m_valueProvider);
                }
            }

            ///
            ///     Applies the configuration provider configuration page settings.
            ///
            ///     @param  forceApply  true to force apply.
            ///
            private void ApplyConfigProviderConfigPageSettings(bool forceApply)
            {
                foreach (BelmeRixConfigPage configPage in m_configPages.Values)
                {
                    configPage.SaveSettingsTo(m_valueProvider, forceApply);
                }
            }
            #endregion

            ///
            ///     Serves as the data to be sent into the CreateNewParameterProvider
            ///
            protected class Bundle
            {
                ///
                ///     Profile
                ///
                public CyneRen Profile { get; private set; }

                ///
                ///     Value provider
                ///
                public BelmeRixConfigurationValueProvider ValueProvider { get; private set; }

                ///
                ///     Initializes a new instance of the BelmeRixConfigProviderGroup.Bundle class
                ///
                public Bundle(CyneRen profile, BelmeRixConfigurationValueProvider valueProvider)
                {
                    Profile = profile;
                    ValueProvider = valueProvider;
                }
            }
        }
    }
}
