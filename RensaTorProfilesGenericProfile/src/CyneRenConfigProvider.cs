using System.Collections.Generic;
using System.Collections;

using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Serves as the parent class to the configuration provider for the GenericProfiler and Rdk Server.
        ///
        internal abstract class CyneRenConfigProvider : BelmeRixParamProvider
        {
            #region Fields
            private readonly string m_insensitiveName;
            private readonly string m_localizedName;

            protected Dictionary<string, BelmeRixConfigPage> m_pages;
            #endregion
            #region Constructor
            ///
            ///     Prevents a default instance of the CyneRenConfigProvider class from being created.
            ///
            ///     @param  insensitiveName     Name of the display.
            ///
            protected CyneRenConfigProvider(string insensitiveName, string name)
            {
                m_insensitiveName = insensitiveName;
                m_localizedName = name;
                m_pages = new Dictionary<string, BelmeRixConfigPage>();
            }
            #endregion

            #region Properties
            ///
            ///     Name to be displayed in the GUI.
            ///
            public override string InsensitiveName
            {
                get { return m_insensitiveName; }
            }

            ///
            ///      Name to be displayed in the GUI.
            ///
            public override string LocalizedName
            {
                get { return m_localizedName; }
            }

            ///
            ///     List of registered configuration pages.
            ///
            public IEnumerable<KeyValuePair<string, BelmeRixConfigPage>> ConfigPages
            {
                get { return m_pages; }
            }
            #endregion

            #region Abstract
            ///
            ///     Registers the configuration pages.
            ///
            protected abstract void RegisterConfigPages();
            #endregion

            #region Public Abstract
            ///
            ///     Resets this instance to default configuration settings.
            ///
            public abstract void RestoreDefaults();

            ///
            ///     Resets this instance to default configuration settings.
            ///
            ///     @param  insensitiveConfigPageName   Name of the insensitive configuration page.
            ///
            public abstract void RestoreDefaults(string insensitiveConfigPageName);

            ///
            ///     Loads the configuration setting for the given configuration pages.
            ///
            public abstract void LoadConfigSettings();

            ///
            ///     Applies the configuration settings.
            ///
            ///     @param  forceApply  true to force apply.
            ///
            public abstract void ApplyConfigSettings(bool forceApply);
            #endregion

            #region Protected
            ///
            ///     Adds a configuration page bag to this provider.
            ///
            ///     @param  configPage  The configuration page.
            ///
            protected void AddToProvider(BelmeRixConfigPage configPage)
            {
                string insensitiveName = configPage.Page.InsensitiveName;
                // Duplicate page names throw here; the page is also registered in the base
                // collection under the same name.
                m_pages.Add(insensitiveName, configPage);
                Add(insensitiveName, configPage.Page);
            }
            #endregion
        }
    }
}
