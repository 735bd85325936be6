/*
 * Base for named groups of parameter descriptions. Subclasses add entries with AddSetting, and
 * Settings returns them in the order they were added.
 */
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public abstract class BelmeRixSettingsGroup
    {
        private List<BelmeRixParamDesc> m_settings;

        protected BelmeRixSettingsGroup()
        {
            m_settings = new List<BelmeRixParamDesc>();
        }

        public IEnumerable<BelmeRixParamDesc> Settings
        {
            get
            {
                // The list itself is returned, not a copy, so later AddSetting calls show up in
                // it.
                return m_settings;
            }
        }

        protected void AddSetting(BelmeRixParamDesc setting)
        {
            m_settings.Add(setting);
        }
    }
}
