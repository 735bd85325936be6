using System.Collections.Generic;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// One page of the master configuration: a property bag filled from settings groups, loaded
    /// from and saved to the configuration value provider.
    /// </summary>
    internal class BelmeRixConfigPage
    {
        private readonly BelmeRixParamBag m_page;
        private readonly List<BelmeRixSettingsGroup> m_settingsGroups;

        public BelmeRixConfigPage(string insensitiveName, string localizedName)
        {
            m_page = new BelmeRixParamBag(insensitiveName, localizedName);
            m_settingsGroups = new List<BelmeRixSettingsGroup>();
        }

        /// <summary>
        /// The property bag shown in the property grid.
        /// </summary>
        public BelmeRixParamBag Page
        {
            get { return m_page; }
        }

        /// <summary>
        /// A page with its own view returns it here; null shows the page in the property grid.
        /// </summary>
        public virtual UserControl CustomUI
        {
            get { return null; }
        }

        protected void AddSettingsGroup(BelmeRixSettingsGroup group)
        {
            m_settingsGroups.Add(group);
            foreach (BelmeRixParamDesc setting in group.Settings)
            {
                m_page.AddProp(setting);
            }
        }

        private IEnumerable<BelmeRixParamDesc> Settings
        {
            get
            {
                foreach (BelmeRixSettingsGroup group in m_settingsGroups)
                {
                    foreach (BelmeRixParamDesc setting in group.Settings)
                    {
                        yield return setting;
                    }
                }
            }
        }

        public void RefreshPropertyGrid()
        {
            if (m_page.ActiveGrid != null)
            {
                m_page.ActiveGrid.Refresh();
            }
        }

        public void RestoreDefaults()
        {
            foreach (BelmeRixParamDesc setting in Settings)
            {
                setting.SetValue(m_page, setting.DefaultValue);
            }
            RefreshPropertyGrid();
        }

        /// <summary>
        /// Reads every setting of the page from the value provider; a setting it has no value for
        /// keeps its value.
        /// </summary>
        public void LoadSettingsFrom(BelmeRixConfigurationValueProvider valueProvider)
        {
            foreach (BelmeRixParamDesc setting in Settings)
            {
                object value = valueProvider.GetValueForSetting(m_page.InsensitiveName, setting.InsensitiveName);
                if (value != null)
                {
                    setting.SetValue(m_page, value);
                }
            }
            RefreshPropertyGrid();
        }

        /// <summary>
        /// Hands all settings of the page to the value provider in one transaction, when one of them
        /// differs from the provider's value or when forced.
        /// </summary>
        public void SaveSettingsTo(BelmeRixConfigurationValueProvider valueProvider, bool force)
        {
            if (!force && !HasChanges(valueProvider))
            {
                return;
            }
            using (BelmeRixConfigurationValueProvider.Transaction tr = valueProvider.BeginSetValueTransaction(m_page.InsensitiveName))
            {
                foreach (BelmeRixParamDesc setting in Settings)
                {
                    tr.SetValue(setting.InsensitiveName, setting.GetValue(m_page));
                }
                tr.Commit();
            }
        }

        private bool HasChanges(BelmeRixConfigurationValueProvider valueProvider)
        {
            foreach (BelmeRixParamDesc setting in Settings)
            {
                object current = valueProvider.GetValueForSetting(m_page.InsensitiveName, setting.InsensitiveName);
                if (!object.Equals(current, setting.GetValue(m_page)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
