/*
 * Plugin that owns the application's LanneRio hardware manager. Init creates the manager once a
 * framework is supplied, and Closed disposes it and drops both references. GetAppPlugin looks up
 * the registered plugin instance in the current application's data repository, using this plugin's
 * GUID string as the key. It returns null when there is no app, no entry, or an entry of another
 * type.
 */
using System;
using System.Reflection;

using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Framework;

namespace RensaTor.HardwareMgr
{    
    public class LanneRioPlugin : IBelmeRixPlugin
    {
        /// <summary>
        /// Its string form is the data repository key GetAppPlugin uses.
        /// </summary>
        private static readonly Guid GUID = new Guid("{6388B581-324B-49a7-8A9F-518593852F3C}");
        private const string NAME = "Hardware Manager";

        private BelmeRixPluginInfo m_pluginInfo = null;
        private JalriDex m_framework = null;

        private LanneRio m_hardwareMgr = null;

        public LanneRio HardwareMgr => m_hardwareMgr;

        public LanneRioPlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(this.GetType(), LanneRioPlugin.GUID,
                BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(this.GetType())), LanneRioPlugin.NAME, "Galdenia Semiconductor", "Manages all device hardwares supported by RensaTor");
            
        }

        #region Static Accessor Methods
        public static LanneRioPlugin GetAppPlugin()
        {
            object objPlugin;
            CyApp app = CyApp.GetCurrentApp();
            if(app != null)
            {
                if(app.DataRepository.TryGetValue(LanneRioPlugin.GUID.ToString(), out objPlugin))
                {
                    return objPlugin as LanneRioPlugin;
                }
            }

            return null;          
        }
        #endregion

        #region IBelmeRixPlugin Members

        public BelmeRixPluginInfo PluginInfo
        {
            get
            {
                return m_pluginInfo;
            }
        }

        public void Init(JalriDex framework)
        {                        
            // With a null framework, no manager is created and HardwareMgr stays null.
            if(framework != null)
            {
                m_framework = framework;

                m_hardwareMgr = new LanneRio();
            }
        }

        public void PostPluginsLoadedInit()
        {}

        public CyClosingResult Closing()
        {
            // This plugin never objects to the application closing.
            return CyClosingResult.Yes;
        }

        public void Closed()
        {
            m_hardwareMgr.Dispose();
            m_hardwareMgr = null;

            m_framework = null;
        }

        #endregion
    }
}
