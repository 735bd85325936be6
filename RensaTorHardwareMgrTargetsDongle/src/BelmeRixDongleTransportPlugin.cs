/*
 * Plugs BLE dongle support into the transport manager. Init reads the command line, builds the
 * text command logger and a repository that passes every logged command to all registered loggers,
 * and prepares the communicator factory, request mapper and kit list. PostPluginsLoadedInit
 * registers a per-version communicator instantiator with the transport manager, creates and adds
 * the dongle channel manager, and registers the target provider before asking the channel manager
 * to update its channels. Closed tears these down again. The class is also the assembly's service
 * locator, handing out the kit manager, dongle filter and message manager.
 */
using System;
using System.Collections.Generic;
using RensaTor.DongleCommunicator;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using System.Reflection;
using RensaTor.Framework;
using RensaTor.HardwareMgr;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common;
using NorleNo.Common.Base;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDongleTransportPlugin : IBelmeRixPlugin, IBelmeRixDongleTransportServiceLocator
    {
        #region Fields

        /// <summary>
        /// Command-line flags that turn the dongle filter and the host request timeout off; Init
        /// enables both features, and ProcessArgs can only clear them.
        /// </summary>
        private const String DISABLE_DONGLE_FILTER_CMD_LINE_ARG = "-.disableDongleFilter";
        private const String DISABLE_HOST_REQUEST_TIMEOUT_CMD_LINE_ARG = "-.disableHostRequestTimeout";

        internal const String DONGLE_FW_ROOT_FOLDER = "dongle";

        private const String m_name = "Dongle Transport Plugin";
        /// <summary>
        /// Identifies the plugin in its plugin info, and its string form is the key under which
        /// GetAppPlugin looks the plugin up in the app's data repository.
        /// </summary>
        private static readonly Guid m_guid = new Guid("{EEB7D673-F367-432f-9C48-A7A847C9B5C8}");

        private BelmeRixPluginInfo m_pluginInfo;
        private JalriDex m_framework;

        private BelmeRixDongleChannelMgr m_dongleChannelMgr;
        private BelmeRixDongleTargetProvider m_dongleTargetProvider;
        private BelmeRixRequestInfoMapper m_mapper;

        private BelmeRixCmdLogHelper m_textLogger;
        private RensaTorKitInfoMgr m_kitInfoMgr;
        /// <summary>
        /// Exposed as CmdLogger and given to every communicator wrapper, so loggers registered here
        /// receive traffic from both the cached per-version communicator and the enumeration
        /// communicators.
        /// </summary>
        private LoggerRepository m_loggerRepo;
        private SolviTraFactory m_dongleCommunicatorFactory;

        /// <summary>
        /// Filled by RegisterChannelImplProvider and passed to the channel manager's constructor in
        /// PostPluginsLoadedInit.
        /// </summary>
        private List<IBelmeRixDongleChannelImplProvider> m_channelImplProviders = new List<IBelmeRixDongleChannelImplProvider>();

        private Boolean m_dongleFilterEnabled;
        private Boolean m_hostRequestTimeoutEnabled;

        /// <summary>
        /// The one cached communicator and the protocol version it was built for; null until the
        /// instantiator first runs, and reset on a version switch or in Closed.
        /// </summary>
        private DongleCommunicatorInfo m_dongleCommunicatorInfo;

        #region DongleCommunicatorInfo

        /// <summary>
        /// Pairs a communicator with its version so the instantiator can decide whether a request
        /// may reuse it.
        /// </summary>
        private class DongleCommunicatorInfo
        {
            #region Properties

            public Version ProtocolVersion
            {
                get;
                private set;
            }

            public SolviTraWrapper DongleCommunicator
            {
                get;
                private set;
            }

            #endregion

            #region Ctor
            
            public DongleCommunicatorInfo(Version protocolVersion, SolviTraWrapper dongleCommunicator)
            {
                this.ProtocolVersion = protocolVersion;
                this.DongleCommunicator = dongleCommunicator;
            }

            #endregion
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Returns the repository rather than a single logger, so anything logged through it
        /// reaches every registered logger; null before Init.
        /// </summary>
        public IBelmeRixCommandLogger CmdLogger
        {
            get
            {
                return m_loggerRepo;
            }
        }

        #endregion

        #region Methods

        public BelmeRixDongleTransportPlugin()
        {
            m_pluginInfo = new BelmeRixPluginInfo(this.GetType(),
                                                m_guid,
                                                BelmeRixPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(this.GetType())),
                                                m_name,
                                                "Galdenia Semiconductor",
                                                "RensaTor BLE Dongle Transport Plugin");
        }

        /// <summary>
        /// Returns null when there is no current app, when nothing is stored under this plugin's
        /// key, or when the stored object is of another type.
        /// </summary>
        public static BelmeRixDongleTransportPlugin GetAppPlugin()
        {
            BelmeRixDongleTransportPlugin plugin = null;
            Object tmp;

            CyApp app = CyApp.GetCurrentApp();

            if (app != null)
            {
                if (app.DataRepository.TryGetValue(m_guid.ToString(), out tmp))
                {
                    plugin = tmp as BelmeRixDongleTransportPlugin;
                }
            }

            return plugin;
        }

        /// <summary>
        /// Does nothing before Init, because the repository is created there.
        /// </summary>
        public void RegisterLogger(IBelmeRixCommandLogger logger)
        {
            if (m_loggerRepo != null)
            {
                m_loggerRepo.RegisterLogger(logger);
            }
        }

        public void UnRegisterLogger(IBelmeRixCommandLogger logger)
        {
            if (m_loggerRepo != null)
            {
                m_loggerRepo.UnRegisterLogger(logger);
            }
        }

        /// <summary>
        /// Adds a supplier of dongle channels that are not serial ports. Providers registered
        /// before PostPluginsLoadedInit are listed by the channel manager.
        /// </summary>
        public void RegisterChannelImplProvider(IBelmeRixDongleChannelImplProvider provider)
        {
            m_channelImplProviders.Add(provider);
        }

        /// <summary>
        /// Requires Init to have run, because the text logger is created in ProcessArgs.
        /// </summary>
        public void UpdateTextLogger(Boolean enable)
        {
            m_textLogger.LogEnabled = enable;
        }
        
        /// <summary>
        /// Works in two passes: the first collects recognised flags into a dictionary, and the
        /// second turns them into settings. Unknown arguments are ignored. This method is also
        /// where the text logger is created.
        /// </summary>
        private void ProcessArgs(String[] args)
        {
            Dictionary<String, String> cmdLineArgs = new Dictionary<string, string>();

            // Check for "-.setCmdLogLevel [0, 1, 2, 3]".
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals("-.setCmdLogLevel"))
                {
                    // If the argument is followed by something other than a number, the something else should
                    // be addressed just in case.
                    String argValue = String.Empty;

                    // Treats the next argument as the level. Example: "-.setCmdLogLevel 2" stores
                    // "2" and skips past it, while "-.setCmdLogLevel -.disableDongleFilter" stores
                    // an empty value and steps back so the loop still sees the second flag.
                    i++;
                    // If the flag is the last argument, the stored value stays empty, and the
                    // second pass maps that to the default level.
                    if (i < args.Length)
                    {
                        int level = 0;

                        if (int.TryParse(args[i], out level))
                        {
                            // It is a number. Use it.
                            argValue = args[i];
                        }
                        else
                        {
                            // Something other than a number that we are not irrested in.
                            // Revert the counter back so that the sub-sequence won't miss it.
                            i--;
                        }
                    }

                    // If any of these flags appears twice on the command line, the last one wins.
                    cmdLineArgs["-.setCmdLogLevel"] = argValue;
                }
                else if (args[i].Equals(DISABLE_DONGLE_FILTER_CMD_LINE_ARG))
                {
                    // Since any case that is not explicitly handled will use the default value if applicable,
                    // it is fine to just add it to the collection argument.
                    cmdLineArgs[DISABLE_DONGLE_FILTER_CMD_LINE_ARG] = String.Empty;
                }
                else if (args[i].Equals(DISABLE_HOST_REQUEST_TIMEOUT_CMD_LINE_ARG))
                {
                    cmdLineArgs[DISABLE_HOST_REQUEST_TIMEOUT_CMD_LINE_ARG] = String.Empty;
                }
            }

            // Used when the level flag is absent, or its value is empty or not a number.
            BelmeRixCmdLogHelper.LogLevel logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_TYPICAL;

            foreach (string arg in cmdLineArgs.Keys)
            {
                switch (arg)
                {
                    // Mapping: 0 gives LOG_NO_LOG, 1 LOG_TYPICAL, 2 LOG_ONLY_RSP_EVENT and 3
                    // LOG_ALL; any other number, such as 7 or -1, gives LOG_TYPICAL.
                    case "-.setCmdLogLevel":
                        int val = -1;

                        if (!int.TryParse(cmdLineArgs[arg], out val))
                        {
                            // It is not a number. Use the default value.
                            break;
                        }

                        if (val == 0)
                        {
                            // Disable command log.
                            logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_NO_LOG;
                            break;
                        }

                        if (val == 1)
                        {
                            logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_TYPICAL;
                            break;
                        }

                        if (val == 2)
                        {
                            logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_ONLY_RSP_EVENT;
                            break;
                        }

                        if (val == 3)
                        {
                            logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_ALL;
                            break;
                        }

                        // None of the above choices were selected. Set the log level to default.
                        logLevel = BelmeRixCmdLogHelper.LogLevel.LOG_TYPICAL;
                        break;

                    case DISABLE_DONGLE_FILTER_CMD_LINE_ARG:
                        m_dongleFilterEnabled = false;
                        break;

                    case DISABLE_HOST_REQUEST_TIMEOUT_CMD_LINE_ARG:
                        m_hostRequestTimeoutEnabled = false;
                        break;
                }
            }

            // Built once with the chosen level; Init registers it with the repository right after
            // this method returns.
            m_textLogger = new BelmeRixCmdLogHelper(logLevel);
        }

        #endregion

        #region IBelmeRixPlugin Members

        public BelmeRixPluginInfo PluginInfo
        {
            get { return m_pluginInfo; }
        }

        /// <summary>
        /// With a null framework nothing is set up: the logger, repository, factory, mapper and kit
        /// manager all stay null.
        /// </summary>
        public void Init(JalriDex framework)
        {
            if (framework != null)
            {
                m_framework = framework;

                // Set back to enabled before parsing, because ProcessArgs can only turn them off.
                m_dongleFilterEnabled = true;
                m_hostRequestTimeoutEnabled = true;
                // Besides reading the flags, this call creates m_textLogger, which the repository
                // registers just below.
                ProcessArgs(CyApp.GetCurrentApp().CommandLineArgs);

                m_loggerRepo = new LoggerRepository();
                m_loggerRepo.RegisterLogger(m_textLogger);

                m_dongleCommunicatorFactory = new SolviTraFactory();

                // Enumeration communicators are built with this latest-version mapper, whatever
                // version the instantiator is asked for.
                m_mapper = BelmeRixRequestInfoMapper.GetRequestInfoMapperForLatestVersion();

                m_kitInfoMgr = new RensaTorKitInfoMgr();
                // Loaded once here; GetKitInfoMgr hands out this same instance.
                m_kitInfoMgr.LoadKits();
            }
        }

        public void PostPluginsLoadedInit()
        {
            // Depends on the transport manager plugin being found by GetAppPlugin. If that
            // plugin's TransportMgr is null, the whole setup below is skipped.
            BelmeRixTransportMgr mgr = BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr;

            if (mgr != null)
            {
                // Register the communicator instantiator. Version affinity is given by
                // keeping the communicator of the requested version; a request for another
                // version disposes the current communicator and creates a new one.
                mgr.RegisterCommunicatorInstantiator(typeof(ISolviTra), delegate(Version version)
                {
                    // Example: a first request for 1.2 builds and caches a 1.2 communicator, and a
                    // second request for 1.2 returns that same instance. A request for 1.3 then
                    // disposes the 1.2 instance and builds a 1.3 one, so anyone still holding the
                    // 1.2 instance has a disposed object.
                    ISolviTra communicator = null;

                    if (m_dongleCommunicatorInfo != null)
                    {
                        if (m_dongleCommunicatorInfo.ProtocolVersion.Equals(version))
                        {
                            // Don't dispose this one. Just use it.
                            communicator = m_dongleCommunicatorInfo.DongleCommunicator;
                        }

                        if (communicator == null)
                        {
                            // We are going to have to switch versions, get rid
                            // of the old.
                            m_dongleCommunicatorInfo.DongleCommunicator.Dispose();
                            m_dongleCommunicatorInfo = null;
                        }
                    }

                    if (communicator == null)
                    {
                        // The raw communicator is wrapped so its commands go to the logger
                        // repository; the timeout flag is read at this moment.
                        m_dongleCommunicatorInfo = new DongleCommunicatorInfo(version,
                            new SolviTraWrapper(
                                m_dongleCommunicatorFactory.CreateDongleCommunicator(version, this.m_hostRequestTimeoutEnabled),
                                CmdLogger, m_framework));

                        communicator = m_dongleCommunicatorInfo.DongleCommunicator;
                    }

                    return communicator;
                });

                // Create the channel manager.
                try
                {
                    // The channel manager is given a method that builds a new communicator on
                    // every call, separate from the cached per-version one, along with the filter
                    // flag and the providers registered so far.
                    m_dongleChannelMgr = new BelmeRixDongleChannelMgr(
                        mgr,
                        this.GetDongleCommunicatorForEnumeration,
                        m_dongleFilterEnabled,
                        m_channelImplProviders);
                }
                catch (Exception ex)
                {
                    // RensaTor requirers to be running with adminstrative privalages.
                    cmn.AccessDeniedInsufficientPrivilege(CyApp.GetCurrentApp().MessageManager);
                }

                // Add the channel manager to the transport manager
                if (m_dongleChannelMgr != null)
                {
                    // Skipped when construction threw above and m_dongleChannelMgr stayed null;
                    // the target provider below is registered either way.
                    mgr.AddChannelMgr(m_dongleChannelMgr);
                }

                // Create and register the target provider.
                m_dongleTargetProvider = new BelmeRixDongleTargetProvider(CyApp.GetCurrentApp().AppVersion, this);
                // A second registration of the same provider is ignored, because the transport
                // manager checks Contains first.
                mgr.RegisterTargetProvider(m_dongleTargetProvider);

                // Find and probe the dongles now that the target provider can make their targets.
                if (m_dongleChannelMgr != null)
                {
                    m_dongleChannelMgr.PostLoadChannelUpdate();
                }
            }
        }

        /// <summary>
        /// Builds a new communicator on each call using the latest-version mapper. This class keeps
        /// no reference to it and never disposes it.
        /// </summary>
        private ISolviTra GetDongleCommunicatorForEnumeration()
        {
            return new SolviTraWrapper(
                new SolviTra(this.m_mapper, this.m_hostRequestTimeoutEnabled),
                CmdLogger,
                m_framework);
        }

        /// <summary>
        /// This plugin never vetoes closing.
        /// </summary>
        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        /// <summary>
        /// All of the cleanup here depends on a channel manager having been created.
        /// </summary>
        public void Closed()
        {
            if (m_dongleChannelMgr != null)
            {
                // Disposes the channel manager first, then the cached communicator, then removes
                // the instantiator that could build a replacement.
                m_dongleChannelMgr.Dispose();

                if (m_dongleCommunicatorInfo != null)
                {
                    m_dongleCommunicatorInfo.DongleCommunicator.Dispose();
                    m_dongleCommunicatorInfo = null;
                }

                m_dongleChannelMgr = null;
                m_dongleTargetProvider = null;
                // After this, GetCommunicator<ISolviTra> on the transport manager finds no
                // provider and returns null.
                BelmeRixTransportMgrPlugin.GetAppPlugin().TransportMgr.UnRegisterCommunicatorInstantiator(typeof(ISolviTra));
                m_mapper = null;
                // The repository drops its logger list before the text logger it held is disposed.
                m_loggerRepo.Dispose();
                m_textLogger.Dispose();
                m_framework = null;
            }
        }

        public IRensaTorKitInfoMgr GetKitInfoMgr()
        {
            return m_kitInfoMgr;
        }

        public IBelmeRixDongleFilter GetDongleFilter()
        {
            // Returns the channel manager itself as the filter; null if it was never created or
            // after Closed.
            return m_dongleChannelMgr;
        }

        public CyStsMsgMgr MessageMgr
        {
            // Reads the app's current message manager on every access instead of storing one.
            get { return CyApp.CurrentMsgMgr; }
        }

        #endregion

        #region LoggerRepository

        /// <summary>
        /// This class just holds a collection of command loggers. Its methods will
        /// individually call the matching method of each register logger.
        /// </summary>
        private class LoggerRepository : IBelmeRixCommandLogger
        {
            /// <summary>
            /// Loggers are called in registration order. Adding the same logger twice makes it run
            /// twice, and UnRegisterLogger removes one occurrence.
            /// </summary>
            private List<IBelmeRixCommandLogger> m_loggers;

            public LoggerRepository()
            {
                m_loggers = new List<IBelmeRixCommandLogger>();
            }

            public void  RegisterLogger(IBelmeRixCommandLogger logger)
            {
                m_loggers.Add(logger);
            }

            public void UnRegisterLogger(IBelmeRixCommandLogger logger)
            {
                if (m_loggers.Contains(logger))
                {
                    m_loggers.Remove(logger);
                }
            }

            #region IBelmeRixCommandLogger Members

            /// <summary>
            /// Runs each logger on the caller's thread; an exception from one logger stops the
            /// loggers after it.
            /// </summary>
            public void Log<T>(T cmdObject) where T : BelmeRixProtocolCmdBase
            {
                foreach (IBelmeRixCommandLogger logger in m_loggers)
                {
                    logger.Log<T>(cmdObject);
                }
            }

            public void LogRawBytes(BelmeRixDonglePacket packet)
            {
                foreach (IBelmeRixCommandLogger logger in m_loggers)
                {
                    logger.LogRawBytes(packet);
                }
            }

            #endregion

            #region IDispose Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// After an explicit Dispose the list is null, so the repository must not be used
            /// again; the finalizer passes false and leaves the list alone.
            /// </summary>
            protected virtual void Dispose(bool wasUser)
            {
                if (wasUser)
                {
                    m_loggers.Clear();
                    m_loggers = null;
                }
            }

            ~LoggerRepository()
            {
                Dispose(false);
            }

            #endregion
        }

        #endregion
    }
}
