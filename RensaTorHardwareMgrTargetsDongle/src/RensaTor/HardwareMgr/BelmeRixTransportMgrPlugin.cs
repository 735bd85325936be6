/*
 * Owns the app's single BelmeRixTransportMgr. Init creates the manager when given a framework,
 * GetAppPlugin finds this plugin in the app's data repository so others can reach it, and Closed
 * disposes it. The dongle plugin's PostPluginsLoadedInit depends on this Init having run first.
 */
using System;
using RensaTor.Framework;
using System.Reflection;
using RensaTor.Common.Base;

namespace RensaTor.HardwareMgr
{
    public class BelmeRixTransportMgrPlugin : IBelmeRixPlugin
    {
        #region Fields

        private const string NAME = "Transport Manager";

        /// <summary>
        /// Also the data repository key; GetAppPlugin looks up its string form.
        /// </summary>
        private static readonly Guid GUID = new Guid("{AB40493A-A265-41f8-9CC1-93EC1032EA16}");
        private BelmeRixPluginInfo m_pluginInfo;
        private JalriDex m_framework;
        private BelmeRixTransportMgr m_transportMgr;

        #endregion

        public BelmeRixTransportMgr TransportMgr
        {
            get { return m_transportMgr; }
        }

        #region Methods

        public BelmeRixTransportMgrPlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(this.GetType(),
                                                GUID,
                                                BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(this.GetType())),
                                                NAME,
                                                "Galdenia Semiconductor",
                                                "Manages all transport protocols supported by the tool");
        }

        /// <summary>
        /// Returns null when there is no current app, or when no object of this type is stored
        /// under the key.
        /// </summary>
        public static BelmeRixTransportMgrPlugin GetAppPlugin()
        {
            BelmeRixTransportMgrPlugin plugin = null;
            object tmp;

            CyApp app = CyApp.GetCurrentApp();

            if (app != null)
            {
                if (app.DataRepository.TryGetValue(GUID.ToString(), out tmp))
                {
                    plugin = tmp as BelmeRixTransportMgrPlugin;
                }
            }

            return plugin;
        }

        #endregion

        #region IBelmeRixPlugin Members

        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        /// <summary>
        /// A null framework leaves TransportMgr null, and dependent plugins then skip their
        /// registration.
        /// </summary>
        public void Init(JalriDex framework)
        {
            if (framework != null)
            {
                m_framework = framework;
                m_transportMgr = new BelmeRixTransportMgr();
            }
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        /// <summary>
        /// Disposing the manager removes and disposes every channel manager added to it, and clears
        /// its target providers and communicator instantiators.
        /// </summary>
        public void Closed()
        {
            m_transportMgr.Dispose();
            m_transportMgr = null;
            
            m_framework = null;
        }

        #endregion
    }
}
