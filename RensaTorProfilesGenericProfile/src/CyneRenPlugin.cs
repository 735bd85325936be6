/*
 * Acts as a plugin that hooks the generic profile providers into the host's profile manager across
 * the plugin lifecycle. Init stores the framework, subscribes a one-time Idle handler, and creates
 * two profile providers plus a peer display factory. PostPluginsLoadedInit then registers both
 * providers, and Closed removes them and disposes the factory. Init must run with a non-null
 * framework before the other lifecycle calls, because they rely on the fields it sets.
 */
using RensaTor.Common.Base;
using RensaTor.Framework;
using RensaTor.ProfileMgr;
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile
{
	public class CyneRenPlugin : IBelmeRixPlugin
	{
		public CyneRenPlugin()
		{
			m_pluginInfo = new BelmeRixPluginInfo(GetType(), GUID, BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())), NAME, "Example Devices Inc.", "Generic Profile Component");
		}

		/// <summary>
		/// Returns null when there is no current app or nothing is stored under the GUID's string
		/// form; the as cast also turns a stored object of another type into null.
		/// </summary>
		public static CyneRenPlugin GetAppPlugin()
		{
			object value;
			CyApp app = CyApp.GetCurrentApp();
			if (app != null)
			{
				if (app.DataRepository.TryGetValue(GUID.ToString(), out value))
				{
					return value as CyneRenPlugin;
				}
			}
			return null;
		}

		public BelmeRixPeerDisplayProviders PeerDisplayFactory
		{
			get
			{
				return m_peerDisplayFactory;
			}
		}

		public BelmeRixPluginInfo PluginInfo 
		{
			get
			{
				return m_pluginInfo;
			}
		}

		/// <summary>
		/// A null framework leaves every field unset, so the later lifecycle calls then find no
		/// providers or factory.
		/// </summary>
		public void Init(JalriDex framework)
		{
			if (framework != null)
			{
				m_framework = framework;
				m_framework.Idle += new EventHandler(m_framework_Idle);
                m_genericProfileProvider4Dot1 = new CyneRenProvider4Dot1();
				m_genericProfileProvider4Dot2 = new CyneRenProvider4Dot2();
				m_peerDisplayFactory = new BelmeRixPeerDisplayProviders();
			}
		}

		void m_framework_Idle(object sender, EventArgs e)
		{
			// Unsubscribes itself so CyneRenUtils.Init runs only on the first idle.
			m_framework.Idle -= new EventHandler(m_framework_Idle);
			CyneRenUtils.Init();
		}

		/// <summary>
		/// Registration waits until all plugins are loaded so the host profile manager plugin can
		/// be looked up; if its HostProfileMgr is null, neither provider is added.
		/// </summary>
		public void PostPluginsLoadedInit()
		{
			BelmeRixHostProfileMgr hostProfileMgr = BelmeRixHostProfileMgrPlugin.GetAppPlugin().HostProfileMgr;
			if(hostProfileMgr != null)
			{
                hostProfileMgr.AddProfileProvider(m_genericProfileProvider4Dot1);
				hostProfileMgr.AddProfileProvider(m_genericProfileProvider4Dot2);
			}
		}

		public CyClosingResult Closing()
		{
			// Never vetoes shutdown.
			return CyClosingResult.CyCanClose;
		}

		public void Closed()
		{
			BelmeRixHostProfileMgr hostProfileMgr = BelmeRixHostProfileMgrPlugin.GetAppPlugin().HostProfileMgr;
			if(hostProfileMgr != null)
			{
                // Providers are removed and cleared only when the manager exists, mirroring how
                // they were registered.
                hostProfileMgr.RemoveProfileProvider(m_genericProfileProvider4Dot1);
                m_genericProfileProvider4Dot1 = null;
				hostProfileMgr.RemoveProfileProvider(m_genericProfileProvider4Dot2);
				m_genericProfileProvider4Dot2 = null;
			}
			m_peerDisplayFactory.Dispose();
			m_peerDisplayFactory = null;
			m_framework = null;
		}

		#region private 

		private const string NAME = "Generic Profile";

        private BelmeRixPluginInfo m_pluginInfo;
        private JalriDex m_framework;
        private CyneRenProvider4Dot1 m_genericProfileProvider4Dot1;
		private CyneRenProvider4Dot2 m_genericProfileProvider4Dot2;
		private BelmeRixPeerDisplayProviders m_peerDisplayFactory;
		/// <summary>
		/// Passed into the plugin info and, as a string, used as the key GetAppPlugin searches the
		/// app data repository with.
		/// </summary>
		private static readonly Guid GUID = new Guid("{3343EABA-C994-42f2-8913-2216CA4C2F1B}");
		#endregion
	}
}
