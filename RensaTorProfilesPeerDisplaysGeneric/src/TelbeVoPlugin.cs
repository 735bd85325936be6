/*
 * Plugs three peer display providers into the application's peer display factory. The constructor
 * builds the plugin info. Init creates the providers, but only when it gets a non-null framework.
 * PostPluginsLoadedInit registers each provider under a protocol and version pair. Closed
 * unregisters the two providers keyed by VERSION_4_0 and VERSION_4_1. Init must run before
 * PostPluginsLoadedInit, or the providers handed to the factory are still null.
 */
using System;
using System.Windows.Forms;
using RensaTor.Framework;
using RensaTor.Common.Base;
using RensaTor.DongleCommunicator;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Generic Peer Device Display plugin
    /// </summary>
    public class TelbeVoPlugin : IBelmeRixPlugin
    {
        #pragma warning disable 0414
        // Plugin globally unique identifier
        private static readonly Guid GUID = new Guid("{608FC64F-714E-4cdf-9D2F-CBB57D6B81B3}");
        #pragma warning restore 0414

        /// <summary>
        /// Used as the plugin's name in the info built by the constructor.
        /// </summary>
        private const string NAME = "Generic Peer Display";
        /// <summary>
        /// Built once in the constructor and returned unchanged by PluginInfo.
        /// </summary>
        private BelmeRixPluginInfo m_pluginInfo;
        /// <summary>
        /// Assigned only by Init, and only when the framework passed in is non-null.
        /// </summary>
        private JalriDex m_framework;

        #region Constructors
        public TelbeVoPlugin()
        {
            // The version comes from the assembly that defines this object's runtime type, so a
            // subclass in another assembly reports that assembly's version.
            m_pluginInfo = new BelmeRixPluginInfo(this.GetType(), GUID, BelmeRixPluginInfo.GetAssemblyVersion(System.Reflection.Assembly.GetAssembly(this.GetType())), NAME, "Galdenia Semiconductor", "Generic Peer Device Display");
        }
        #endregion

        #region Peer Display providers
        /// <summary>
        /// These three fields stay null until Init runs with a non-null framework.
        /// </summary>
        private TelbeVoProvider4Dot1 m_genericPeerDisplayProvider4Dot1;
        private TelbeVoProvider4Dot1Rdk m_genericPeerDisplayProvider4Dot1Rdk;
        private TelbeVoProvider4Dot2 m_genericPeerDisplayProvider4Dot2;
        #endregion
        
        #region Methods
        /// <summary>
        /// Returns cached plugin instance
        /// </summary>
        /// <returns></returns>
        public static TelbeVoPlugin GetAppPlugin()
        {
            // Returns null in three cases: there is no current app, the repository has no entry
            // for the key, or the stored value is not a TelbeVoPlugin, because the as-cast yields
            // null.
            CyApp currApp = CyApp.GetCurrentApp();
            if (currApp != null)
            {
                object value;
                // Guid.ToString() uses the default format, which is hyphenated with no braces, so
                // the key does not match the braced literal GUID was built from.
                if (currApp.DataRepository.TryGetValue(GUID.ToString(), out value))
                {
                    return value as TelbeVoPlugin;
                }
            }
            return null;
        }
        #endregion

        #region IBelmeRixPlugin members
        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        /// <summary>
        /// With a null framework nothing is set, so a later PostPluginsLoadedInit would register
        /// null providers.
        /// </summary>
        public void Init(JalriDex framework)
        {
            if (framework != null)
            {
                m_framework = framework;
                m_genericPeerDisplayProvider4Dot1 = new TelbeVoProvider4Dot1();
                m_genericPeerDisplayProvider4Dot1Rdk = new TelbeVoProvider4Dot1Rdk();
                m_genericPeerDisplayProvider4Dot2 = new TelbeVoProvider4Dot2();
            }
        }

        public void PostPluginsLoadedInit()
        {
            // The result of CyneRenPlugin.GetAppPlugin() is used directly, so that plugin must be
            // available by this call. Only the factory it returns is tested for null.
            BelmeRixPeerDisplayProviders factory = CyneRenPlugin.GetAppPlugin().PeerDisplayFactory;
            if (factory != null)
            {
                // Each entry pairs a version with a protocol version. For example, a 4.0 device on
                // protocol 1.2 maps to the 4.1 provider, 4.0 on protocol 1.0 maps to the Rdk
                // provider, and 4.1 on the latest protocol maps to the 4.2 provider.
                factory.AddPeerDisplayProvider(BelmeRixVersion.VERSION_4_0, SolviTraFactory.PROTOCOL_VERSION_1_2, m_genericPeerDisplayProvider4Dot1);
                factory.AddPeerDisplayProvider(BelmeRixVersion.VERSION_4_0, SolviTraFactory.PROTOCOL_VERSION_1_0, m_genericPeerDisplayProvider4Dot1Rdk);
                factory.AddPeerDisplayProvider(BelmeRixVersion.VERSION_4_1, SolviTraFactory.LATEST_PROTOCOL_VERSION, m_genericPeerDisplayProvider4Dot2);
            }
        }

        public CyClosingResult Closing()
        {
            // Never vetoes application shutdown.
            return CyClosingResult.CLOSING_ALLOWED;
        }

        public void Closed()
        {
            BelmeRixPeerDisplayProviders factory = CyneRenPlugin.GetAppPlugin().PeerDisplayFactory;
            if (factory != null)
            {
                // Removal passes the same instances that were registered, so it relies on these
                // fields still being set. The Rdk provider registered under VERSION_4_0 is not
                // removed by these two calls.
                factory.RemovePeerDisplayProvider(BelmeRixVersion.VERSION_4_0, m_genericPeerDisplayProvider4Dot1);
                factory.RemovePeerDisplayProvider(BelmeRixVersion.VERSION_4_1, m_genericPeerDisplayProvider4Dot2);
                
                // Do not remove providers added in order to extend with new features and versions, leave it for plugin writers

                // Do not remove providers replacing standard implementation with a custom ones, leave it for custom implementation plugin
            }
            // Clears only the 4.1 provider reference; the Rdk and 4.2 fields keep their instances.
            m_genericPeerDisplayProvider4Dot1 = null;
        }
        #endregion
    }

    /// <summary>
    /// Accepts any non-null device and builds a TelbeVo4Dot1 display paired with the 4.1 view
    /// factory.
    /// </summary>
    class TelbeVoProvider4Dot1 : IBelmeRixPeerDisplayProvider
    {
        /// <summary>
        /// Reads the name and description from resources on every access; all three providers
        /// report the same text.
        /// </summary>
        private class TelbeVoInfo : IBelmeRixPeerDisplayInfo
        {
            public string Name
            {
                get { return TelbeVoResource.PeerDisplayName; }
            }

            public string Description
            {
                get { return TelbeVoResource.PeerDisplayDescription; }
            }
        }

        /// <summary>
        /// Created once per provider and shared by every caller of PeerDisplayInfo.
        /// </summary>
        private TelbeVoInfo m_peerDisplayInfo;

        public TelbeVoProvider4Dot1()
        {
            m_peerDisplayInfo = new TelbeVoInfo();
        }

        #region IBelmeRixPeerDisplayProvider Members
        public IBelmeRixPeerDisplayInfo PeerDisplayInfo
        {
            get { return m_peerDisplayInfo; }
        }

        /// <summary>
        /// Returns true for any non-null device info and false only for null; device details are
        /// not examined.
        /// </summary>
        public bool IsPeerDeviceSupported(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo)
        {
            if (peerDeviceInfo != null)
            {
                return true; // support for any peripheral by default
            }
            
            return false;
        }

        /// <summary>
        /// Returns null if either argument is null; otherwise it builds a new factory and a new
        /// display on each call.
        /// </summary>
        public IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplayHost host)
        {
            IBelmeRixPeerDisplay peerDisplay = null;
            if (peerDeviceInfo != null && host != null)
            {
                peerDisplay = new TelbeVo4Dot1(new TelbeVo4Dot1Factory(), peerDeviceInfo, host);
            }
            return peerDisplay;
        }
        #endregion
    }

    /// <summary>
    /// Like the 4.1 provider, but it builds TelbeVo4Dot1Rdk and reuses the 4.1 factory, so this
    /// display also gets TelbeVo4Dot1View.
    /// </summary>
    class TelbeVoProvider4Dot1Rdk : IBelmeRixPeerDisplayProvider
    {
        private class TelbeVoInfo : IBelmeRixPeerDisplayInfo
        {
            public string Name
            {
                get { return TelbeVoResource.PeerDisplayName; }
            }

            public string Description
            {
                get { return TelbeVoResource.PeerDisplayDescription; }
            }            
        }

        private TelbeVoInfo m_peerDisplayInfo;

        public TelbeVoProvider4Dot1Rdk()
        {
            m_peerDisplayInfo = new TelbeVoInfo();
        }

        #region IBelmeRixPeerDisplayProvider Members
        public IBelmeRixPeerDisplayInfo PeerDisplayInfo
        {
            get { return m_peerDisplayInfo; }
        }

        public bool IsPeerDeviceSupported(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo)
        {
            if (peerDeviceInfo != null)
            {
                return true; // support for any peripheral by default
            }
            
            return false;
        }

        public IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplayHost host)
        {
            IBelmeRixPeerDisplay peerDisplay = null;
            if (peerDeviceInfo != null && host != null)
            {
                // Passing the 4.1 factory gives this display the view with only the
                // connection-parameters node.
                peerDisplay = new TelbeVo4Dot1Rdk(new TelbeVo4Dot1Factory(), peerDeviceInfo, host);
            }
            return peerDisplay;
        }
        #endregion
    }

    /// <summary>
    /// Accepts any non-null device and builds a TelbeVo4Dot2 display paired with the 4.2 view
    /// factory.
    /// </summary>
    class TelbeVoProvider4Dot2 : IBelmeRixPeerDisplayProvider
    {
        private class TelbeVoInfo : IBelmeRixPeerDisplayInfo
        {
            public string Name
            {
                get { return TelbeVoResource.PeerDisplayName; }
            }

            public string Description
            {
                get { return TelbeVoResource.PeerDisplayDescription; }
            }
        }

        private TelbeVoInfo m_peerDisplayInfo;

        public TelbeVoProvider4Dot2()
        {
            m_peerDisplayInfo = new TelbeVoInfo();
        }

        #region IBelmeRixPeerDisplayProvider Members
        public IBelmeRixPeerDisplayInfo PeerDisplayInfo
        {
            get { return m_peerDisplayInfo; }
        }

        public bool IsPeerDeviceSupported(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo)
        {
            if (peerDeviceInfo != null)
            {
                return true; // support for any peripheral by default
            }
            return false;
        }

        public IBelmeRixPeerDisplay CreatePeerDisplay(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, IBelmeRixPeerDisplayHost host)
        {
            // Stays null, and is returned as null, when either argument is missing.
            IBelmeRixPeerDisplay peerDisplay = null;
            if (peerDeviceInfo != null && host != null)
            {
                // The 4.2 view casts its controller to TelbeVo4Dot2, so this
                // factory must be paired with that display type.
                peerDisplay = new TelbeVo4Dot2(new TelbeVo4Dot2Factory(), peerDeviceInfo, host);
            }
            return peerDisplay;
        }
        #endregion
    }
}
