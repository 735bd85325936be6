using System;
using System.Reflection;
using RensaTor.Common.Base;
using RensaTor.Framework;

namespace RensaTor.HostEmulator
{
    /// <summary>
    /// Plugin that puts the host emulator on the framework's main window. It is listed last in the
    /// plugin file, because the host emulator uses every other plugin.
    /// </summary>
    public class BelmeRixHostEmulatorPlugin : IBelmeRixPlugin
    {
        private const string NAME = "Host Emulator";
        /// <summary>
        /// Also the key, as a string, under which GetAppPlugin finds the plugin in the application
        /// data repository.
        /// </summary>
        private static readonly Guid GUID = new Guid("{5C1D2E7A-8B3F-4A69-9E21-0F6B7D4C3A58}");

        private BelmeRixPluginInfo m_pluginInfo;
        private JalriDex m_framework;
        private Properties.BelmeRixHostEmulatorSettings m_settings;
        private BelmeRixHostEmulator m_hostEmulator;

        /// <summary>
        /// The host emulator owned by this plugin
        /// </summary>
        public BelmeRixHostEmulator HostEmulator { get { return m_hostEmulator; } }

        public BelmeRixHostEmulatorPlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(GetType(), GUID, BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())), NAME, "Example Vendor Ltd", "RensaTor BLE Host Emulator");
        }

        /// <summary>
        /// Get this plugin's interface from the application
        /// </summary>
        /// <returns>The plugin, null if it is not registered on the current app</returns>
        public static BelmeRixHostEmulatorPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                object retVal;
                if (app.DataRepository.TryGetValue(GUID.ToString(), out retVal))
                {
                    return retVal as BelmeRixHostEmulatorPlugin;
                }
            }
            return null;
        }

        #region IBelmeRixPlugin Members

        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        public void Init(JalriDex framework)
        {
            if (framework != null)
            {
                m_framework = framework;
                m_settings = CyApp.AquireSettings<Properties.BelmeRixHostEmulatorSettings>();
                m_hostEmulator = new BelmeRixHostEmulator(framework, m_settings);
                framework.AutomationHost.HostEmulator = m_hostEmulator.CreateAutomationProxy();
                // The user picks the target once the main window shows. (FormLoaded waits for a
                // paint of the form itself, which does not come when its children cover it.)
                m_framework.Form.Shown += Form_Shown;
            }
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return m_hostEmulator.Closing();
        }

        public void Closed()
        {
            m_framework.Form.Shown -= Form_Shown;
            m_hostEmulator.Dispose();
            m_hostEmulator = null;
            m_framework = null;
        }

        #endregion

        private void Form_Shown(object sender, EventArgs e)
        {
            // Posted, so that the other handlers of Shown run before the dialog opens.
            m_framework.Form.BeginInvoke(new Action(m_hostEmulator.SelectTarget));
        }
    }
}
