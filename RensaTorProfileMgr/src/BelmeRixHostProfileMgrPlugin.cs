using System;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.ProfileMgr
{
    /// <summary>
    /// Plugin that defines and encapsulates the a profile manager
    /// </summary>
    public class BelmeRixHostProfileMgrPlugin : RensaTor.Framework.IBelmeRixPlugin
    {
        private const string NAME = "Profile Manager";
        /// <summary>
        /// This GUID is also the key, as a string, under which GetAppPlugin looks the plugin up in
        /// the application data repository; changing it breaks that lookup.
        /// </summary>
        private static readonly Guid GUID = new Guid("{3243EABA-C994-42f2-8913-2216CA4C2F1B}");
        /// <summary>
        /// The plugin description
        /// </summary>
        private RensaTor.Framework.BelmeRixPluginInfo m_pluginInfo;
        /// <summary>
        /// The host this plugin's interface is mounted on
        /// </summary>
        private RensaTor.Framework.JalriDex m_framework;
        /// <summary>
        /// The profile manager owned by this plugin
        /// </summary>
        private BelmeRixHostProfileMgr m_hostProfileMgr;

        /// <summary>
        /// The profile manager for the software package
        /// </summary>
        public BelmeRixHostProfileMgr HostProfileMgr { get { return m_hostProfileMgr; } }

        /// <summary>
        /// Construct a plugin instance
        /// </summary>
        public BelmeRixHostProfileMgrPlugin()
        {
            this.m_pluginInfo = new RensaTor.Framework.BelmeRixPluginInfo(GetType(), GUID, RensaTor.Framework.BelmeRixPluginInfo.GetAssemblyVersion(System.Reflection.Assembly.GetAssembly(GetType())), NAME, "Example Vendor Ltd", "Manages RensaTor BLE profiles");
        }

        /// <summary>
        /// Get this plugin's interface from the application
        /// </summary>
        /// <returns>The app interface object, null if the plugin is not or could not be registed on the current app</returns>
        public static BelmeRixHostProfileMgrPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            if(app != null)
            {
                object retVal;
                // The plugin is found only if something has stored it under the GUID string; a
                // missing entry or an entry of another type both give null.
                if(app.DataRepository.TryGetValue(GUID.ToString(), out retVal))
                {
                    return retVal as BelmeRixHostProfileMgrPlugin;
                }
            }
            return null;
        }

        #region IBelmeRixPlugin Members
        /// <summary>
        /// Access the plugin details
        /// </summary>
        public RensaTor.Framework.BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        /// <summary>
        /// Called by the framework to initialize the plugin
        /// </summary>
        /// <param name="framework"></param>
        public void Init(Framework.JalriDex framework)
        {
            // With a null framework nothing is initialised, so HostProfileMgr stays null and
            // Closing would then throw on the missing manager.
            if(framework != null)
            {
                this.m_framework = framework;
                this.m_hostProfileMgr = new BelmeRixHostProfileMgr();
            }
        }

        /// <summary>
        /// Called by the framework after all plugins are loaded in order to complete the initialization process
        /// </summary>
        public void PostPluginsLoadedInit()
        {
        }

        /// <summary>
        /// Called when the application is shutting down to allow the plugin to prevent a shutdown
        /// </summary>
        /// <returns>CyClosingResult</returns>
        public RensaTor.Framework.CyClosingResult Closing()
        {
            // The shutdown decision is delegated entirely to the owned profile manager.
            return this.m_hostProfileMgr.Closing();
        }

        /// <summary>
        /// Called after all plugins have successfully acknowledged the shutdown via the <see cref="IBelmeRixPlugin.Closing"/> call.  This gives the plugin a last chance to shut down.
        /// </summary>
        public void Closed()
        {
            // Dispose runs before the fields are cleared; after Closed, HostProfileMgr returns
            // null and Closing must not be called again.
            this.m_hostProfileMgr.Dispose();
            this.m_hostProfileMgr = null;
            this.m_framework = null;
        }

        #endregion
    }
}
