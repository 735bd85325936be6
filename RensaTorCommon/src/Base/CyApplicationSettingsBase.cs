using System;
using System.Configuration;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Base of the application's settings classes. One instance per class is handed out by
    /// CyApp.AquireSettings; it saves itself when the application exits.
    /// </summary>
    public abstract class CyApplicationSettingsBase : ApplicationSettingsBase
    {
        protected CyApplicationSettingsBase()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                app.AppExit += new EventHandler(App_AppExit);
            }
        }

        /// <summary>
        /// Sets the named settings back to their default values (in memory; Save stores them).
        /// </summary>
        public void ResetSetting(params string[] settingNames)
        {
            foreach (string name in settingNames)
            {
                SettingsProperty property = this.Properties[name];
                this[name] = new SettingsPropertyValue(property).PropertyValue;
            }
        }

        private void App_AppExit(object sender, EventArgs e)
        {
            Save();
        }
    }
}
