/*
 * Holds the one application context per process and gives the rest of the program a single place
 * for startup state, version text, paths and messages. The constructor registers itself in a
 * static instance field, switches the thread to invariant culture, imports feature flags from an
 * environment variable, then builds the message manager, helpers and install location, and strips
 * its own switches from the command line. Static members such as AppDataPath, CurrentMsgMgr and
 * AquireSettings all read that instance through GetCurrentApp, so they need an app to exist.
 * Version and release text come from HKLM keys under the live-update clients path, using the
 * Wow6432Node view on 64-bit runtimes. AppExit is raised at most once, on
 * Application.ApplicationExit or on Dispose, and Dispose clears the environment flags and the
 * static instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using Microsoft.Win32;

using RensaTor.Common;
using NorleNo.Common.Base;
using RensaTor.Common.Base;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Only one instance is meant to exist at a time; build it through the Create* factories, which
    /// pass the graphical, unit-test, attended, display and assert switches to the protected
    /// constructor.
    /// </summary>
    public class CyApp : IDisposable, ISynchronizeInvoke
    {
        /// <summary>
        /// File name of the main executable, looked up under the bin folder of InstallLocation by
        /// RensaTorVersion.
        /// </summary>
        const string RENSATOR_EXE = @"rensator.exe";
        
        // CM -> RensaTor arguments
        protected const string CYCM_PERF_LOG = "-.perflog";
        /// <summary>
        /// Public because GetCurrentAppPreferencesArg and AddAppDataPathArg write it for other
        /// processes; PreProcessArgs takes the argument after it as the data path.
        /// </summary>
        public const string CYCM_APP_DATA_PATH = "-.appdatapath";

        const string CYPRESS_SOFTWARE_REG_PATH = @"SOFTWARE\Cypress";        
        /// <summary>
        /// The _64 variants go through Wow6432Node, so a 64-bit process reads the same keys that
        /// the 32-bit registry view holds; each pair is picked with CyBasic.Is64BitRuntime.
        /// </summary>
        const string CYPRESS_SOFTWARE_REG_PATH_64 = @"SOFTWARE\Wow6432Node\Cypress";
        const string LIVE_UPDATE_REG_PATH = CYPRESS_SOFTWARE_REG_PATH + @"\CyLiveUpdate";
        const string LIVE_UPDATE_REG_PATH_64 = CYPRESS_SOFTWARE_REG_PATH_64 + @"\CyLiveUpdate";
        const string LIVE_UPDATE_CLIENTS_REG_PATH = LIVE_UPDATE_REG_PATH + @"\Clients";
        const string LIVE_UPDATE_CLIENTS_REG_PATH_64 = LIVE_UPDATE_REG_PATH_64 + @"\Clients";
        const string INSTALLED_TOOLS_REG_PATH = CYPRESS_SOFTWARE_REG_PATH + @"\InstalledTools";
        const string INSTALLED_TOOLS_REG_PATH_64 = CYPRESS_SOFTWARE_REG_PATH_64 + @"\InstalledTools";
        /// <summary>
        /// Names the installed-tool subkey used by RensaTorInstalledToolRegPath.
        /// </summary>
        const string RENSATOR_TOOL_GUID = "{B2781933-DA0C-4794-A48A-69287804552E}";
        const string RENSATOR_INSTALLED_TOOLS_REG_PATH = INSTALLED_TOOLS_REG_PATH + @"\" + RENSATOR_TOOL_GUID;
        const string RENSATOR_INSTALLED_TOOLS_REG_PATH_64 = INSTALLED_TOOLS_REG_PATH_64 + @"\" + RENSATOR_TOOL_GUID;

        /// <summary>
        /// Switch whose following argument is parsed as a Version and replaces m_version, which
        /// changes AppVersion and the registry key AppRegistryPath builds.
        /// </summary>
        const string TEST_TOOL_VERSION_ARG = "-.testToolVersion";

        /// <summary>
        /// One settings object per settings type for the life of this app, filled lazily by
        /// AquireSettings.
        /// </summary>
        private Dictionary<Type, CyApplicationSettingsBase> m_settings = new Dictionary<Type, CyApplicationSettingsBase>();

        /// <summary>
        /// Acquire the settings for the app; if no settings exists a new settings instance
        /// is created and added to the app; otherwise, the existing instance is returned.
        /// </summary>
        /// <typeparam name="T">Settings file to be acquired</typeparam>
        /// <returns></returns>
        public static T AquireSettings<T>() where T: CyApplicationSettingsBase, new()
        {
            // GetCurrentApp returns null when no app exists, so this throws NullReferenceException
            // if called before an app is constructed or after it is disposed.
            CyApp app = CyApp.GetCurrentApp();
            CyApplicationSettingsBase settings;

            // Acquire app settings from existing instance if possible
            if (!app.m_settings.TryGetValue(typeof(T), out settings))
            {
                // The new() constraint on T allows this; the instance is typed as the base class
                // only so it fits the dictionary.
                settings = new T();

                // Unit tests have write-only settings
                if (app.IsUnitTest)
                {
                    settings.Reset();
                }

                // Keyed by the exact type T, so every later call with the same T returns this same
                // object, and the cast below cannot fail.
                app.m_settings.Add(typeof(T), settings);
            }

            return (T)settings;
        }

        public const string RensaTorProductName = "RensaTor";
        /// <summary>
        /// Exposed through the ObjectIDGenerator property so callers share one id space for the
        /// app's lifetime.
        /// </summary>
        private ObjectIDGenerator m_idGenerator = new ObjectIDGenerator();
        /// <summary>
        /// Add and remove lock the static m_lock, the same lock OnAppExit hands to
        /// CyBasic.RaiseEvent, so subscription changes and raising are serialized.
        /// </summary>
        public event EventHandler AppExit
        {
            add { lock (m_lock)m_appExit += value; }
            remove { lock (m_lock)m_appExit -= value; }
        }
        private event EventHandler m_appExit;

        /// <summary>
        /// Windows system information
        /// </summary>
        public virtual string SystemInformation
        {
            get
            {
                string assemblyInformationalVersion = CyApp.AssemblyInformationalVersion;
                string appMarketingProductNameWithVersion;
                // The attribute string is empty when the assembly has no
                // AssemblyInformationalVersion attribute, and then only the product name and
                // version are shown.
                if (string.IsNullOrEmpty(assemblyInformationalVersion))
                {
                    appMarketingProductNameWithVersion = AppMarketingProductNameWithVersion;
                }
                else
                {
                    appMarketingProductNameWithVersion = string.Format("{0} ({1})", AppMarketingProductNameWithVersion, assemblyInformationalVersion);
                }

                string osVersion = Environment.OSVersion.VersionString;
                string currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName;
                // Yields four lines, each ending in Environment.NewLine, e.g. "Environment:", then
                // "<name> <version> (<informational version>)", then "Culture: <English name>",
                // then "OS Version: <version string>".
                return string.Format("Environment:{0}{1}{0}Culture: {2}{0}OS Version: {3}{0}",
                    Environment.NewLine, appMarketingProductNameWithVersion, currentCulture, osVersion);
            }
        }

        /// <summary>
        /// Returns CyErr.OK with the updater executable path built from the InstallPath value, or
        /// an error CyErr carrying a message and a null path; it never throws.
        /// </summary>
        public static CyErr GetLiveUpdateExePath(out string path)
        {
            string regPath = CyBasic.Is64BitRuntime ? LIVE_UPDATE_REG_PATH_64 : LIVE_UPDATE_REG_PATH;

            string msg;
            try
            {
                // OpenSubKey returns null rather than throwing when the key is absent, which is
                // why the null check below produces the "Key does not exist." message.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath, false))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("InstallPath");
                        if (val != null)
                        {                            
                            // The registry value is joined to the fixed relative path by plain
                            // string concatenation, not Path.Combine.
                            path = val + @"\Cypress Update Manager\cyliveupdate.exe";
                            return CyErr.OK;
                        }
                        else
                        {
                            msg = "No value for 'InstallPath' exists for this entry.";
                        }
                    }
                    else
                    {
                        msg = "Key does not exist.";
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, for example a SecurityException when access is denied, becomes
                // the error text instead of propagating.
                msg = e.Message;
            }

            // Reached on every failure branch; the out parameter must be assigned before
            // returning.
            path = null;
            return new CyErr(msg);
        }

        /// <summary>
        /// Base key under which UpdaterRegistryPath appends "&lt;product&gt;
        /// &lt;major&gt;.&lt;minor&gt;" for each installed product.
        /// </summary>
        public static string LiveUpdateClientsRegPath
        {
            get
            {
                // avoid External Change
                // for registry access, if the process is run in 32 bit mode, the registry is reflected to the respective key.
                // we choice the sub key by write 32 bit path as parameter (for example @"Registry::HKEY_LOCAL_MACHINE\SOFTWARE\Cypress\CyLiveUpdate\Clients") 
                // for read we check always the registry sub key
                return CyBasic.Is64BitRuntime ? LIVE_UPDATE_CLIENTS_REG_PATH_64 : LIVE_UPDATE_CLIENTS_REG_PATH;
            }
        }

        /// <summary>
        /// Same 32/64-bit choice as LiveUpdateClientsRegPath, applied to the installed-tool key for
        /// the tool GUID.
        /// </summary>
        public static string RensaTorInstalledToolRegPath
        {
            get
            {
                // avoid External Change
                // for registry access, if the process is run in 32 bit mode, the registry is reflected to the respective key.
                // we choice the sub key by write 32 bit path as parameter  
                return CyBasic.Is64BitRuntime ? RENSATOR_INSTALLED_TOOLS_REG_PATH_64 : RENSATOR_INSTALLED_TOOLS_REG_PATH;
            }
        }

        /// <summary>
        /// Stores a version override on the current app instance, so it vanishes when that app is
        /// disposed and a new one is created.
        /// </summary>
        public static void pvt_SetAssemblyInformationalVersionClass(Version version)
        {
            CyApp app = GetCurrentApp();
            app.m_unitTestVersion = version;
        }
        /// <summary>
        /// Returns the override from pvt_SetAssemblyInformationalVersionClass when set, otherwise
        /// the informational version that CyBasic parses from this library's assembly.
        /// </summary>
        public static Version AssemblyInformationalVersionClass
        {
            get
            {
                // for unit testing only: specifies what AssemblyInformationalVersion to give out
                CyApp app = GetCurrentApp();
                if(app.m_unitTestVersion != null)
                {
                    return app.m_unitTestVersion;
                }
                return CyBasic.GetAssemblyInformationalVersion(Assembly.GetExecutingAssembly());
            }
        }

        /// <summary>
        /// Reads the raw attribute string from the assembly that contains CyApp, not the entry
        /// executable; it ignores the unit-test override and returns empty when the attribute is
        /// absent.
        /// </summary>
        public static string AssemblyInformationalVersion
        {
            get
            {
                Object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                if (customAttributes.Length == 0)
                {
                    return string.Empty;
                }
                return ((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion;
            }
        }
        
        /// <summary>
        /// Set from this library's assembly version in InitializeApp, and possibly replaced by the
        /// test tool version argument.
        /// </summary>
        public Version AppVersion
        {
            get { return m_version; }
        }

        /// <summary>
        /// Application.ProductName comes from the entry assembly's product attribute, so under a
        /// test runner it names the runner.
        /// </summary>
        public string AppProductName
        {
            get { return Application.ProductName; }
        }

        /// <summary>
        /// Null means not yet computed; the property below reads the registry only on the first
        /// call.
        /// </summary>
        private string m_cachedAppVersionText = null;
        public string AppVersionText
        {
            get
            {
                // Can potentially access registry multiple times
                // Don't want this to be that expensive so cache 
                // it after first access
                if (m_cachedAppVersionText == null)
                {
                    m_cachedAppVersionText = _getAppVersionText();
                }
                return m_cachedAppVersionText;
            }
        }
        /// <summary>
        /// A developer build returns the DevBuild resource text. Otherwise it reads DisplayName
        /// from the updater key for this product and AppVersion major.minor, strips the
        /// product-name prefix, and falls back to NoVersionInfoFound when the key or value is
        /// missing or empty, or when access throws.
        /// </summary>
        private string _getAppVersionText()
        {
            if (IsDeveloperBuild)
            {
                return Resource1.DevBuild;
            }

            string appRegPath = AppRegistryPath;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(appRegPath, false))
                {
                    if (key != null)
                    {
                        object val = key.GetValue("DisplayName");
                        string displayName = val == null ? string.Empty : val.ToString();
                        if (!string.IsNullOrEmpty(displayName))
                        {
                            // The product name prefix is stripped from the installer's
                            // DisplayName, leaving only the version part. For example, "RensaTor
                            // 1.2" becomes " 1.2", with the leading space kept.
                            if (displayName.StartsWith(AppProductName))
                            {
                                return displayName.Substring(AppProductName.Length);
                            }
                            return displayName;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is reported through the current message manager, and control falls
                // through to the NoVersionInfoFound fallback.
                bse.UnableToAccessRegistryEntry(CurrentMsgMgr, appRegPath, e.Message);
            }

            return Resource1.NoVersionInfoFound;
        }

        private string m_cachedAppMarketingProductNameWithVersion = null;
        /// <summary>
        /// Product name and AppVersionText joined by one space, computed once and then served from
        /// the cache.
        /// </summary>
        public string AppMarketingProductNameWithVersion
        {
            get
            {
                // Cache this value
                if (m_cachedAppMarketingProductNameWithVersion == null)
                {
                    m_cachedAppMarketingProductNameWithVersion = string.Format("{0} {1}", AppProductName, AppVersionText);
                }
                return m_cachedAppMarketingProductNameWithVersion;
            }
        }

        /// <summary>
        /// For product "P" at version 1.2 this gives "&lt;LiveUpdateClientsRegPath&gt;\P 1.2", the
        /// same key format GetAppMarketingProductNameAndVersion looks up.
        /// </summary>
        private string AppRegistryPath
        {
            get { return UpdaterRegistryPath(Application.ProductName, AppVersion.Major, AppVersion.Minor); }
        }

        // Just check that no attribute exists in assembly
        // Could have parsed the string looking for "devbuild" 
        private static bool IsDeveloperBuild
        {
            get
            {
                // Same attribute test that makes AssemblyInformationalVersion return empty, so the
                // two always agree about a developer build.
                Object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                return customAttributes.Length == 0;
            }
        }

        /// <summary>
        /// A developer build uses the last write time of this library's file; otherwise it parses
        /// the "releasedate" registry value. Empty is returned when nothing usable is found.
        /// </summary>
        public string ReleaseDate
        {
            get
            {

                if (IsDeveloperBuild)
                {
                    string assemblyFileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    DateTime releaseTime;
                    CyErr err = CyFile.GetLastWriteTimeLocal(assemblyFileName, out releaseTime);
                    if (err.IsOk)
                    {
                        return releaseTime.ToShortDateString();
                    }
                    else
                    {
                        return string.Empty;    // not available
                    }
                }

                string appRegPath = AppRegistryPath;
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(appRegPath, false))
                    {
                        if (key != null)
                        {
                            string versionDate = string.Empty;
                            object val = key.GetValue("releasedate");
                            if (val != null)
                            {
                                string testVersionDate = val.ToString();
                                // The value must be three dash-separated integers in year, month,
                                // day order; RemoveEmptyEntries means doubled dashes still yield
                                // three pieces.
                                string[] datePieces = testVersionDate.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                                int year, month, day;
                                if (datePieces.Length == 3 &&
                                    int.TryParse(datePieces[0], out year) &&
                                    int.TryParse(datePieces[1], out month) &&
                                    int.TryParse(datePieces[2], out day))
                                {
                                    // Out-of-range parts, such as month 13, make this constructor
                                    // throw ArgumentOutOfRangeException, a SystemException caught
                                    // below, so the error is reported and an empty string is
                                    // returned.
                                    DateTime dt = new DateTime(year, month, day);
                                    versionDate = dt.ToShortDateString();
                                }
                            }
                            // A key that exists but has a missing or malformed value gives an
                            // empty string without any report.
                            return versionDate;
                        }
                    }
                }
                catch (SystemException e)
                {
                    bse.UnableToAccessRegistryEntry(CurrentMsgMgr, appRegPath, e.Message);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Empty by default; only derived classes can change it.
        /// </summary>
        private string m_appText = string.Empty;
        public string AppText
        {
            get { return m_appText; }
            protected set { m_appText = value; }
        }

        public string RensaTorVersion
        {
            get
            {
                // Reads the product name and version from bin\rensator.exe under the install
                // location. It falls back to this app's own name and version when nothing can be
                // read.
                string apmPath = Path.Combine(InstallLocation, Path.Combine("bin", RENSATOR_EXE));
                string apmText = GetAppMarketingProductNameAndVersion(apmPath);
                // GetAppMarketingProductNameAndVersion returns empty when the executable cannot be
                // read, which triggers the fallback below.
                if (string.IsNullOrEmpty(apmText))
                {
                    apmText = AppMarketingProductNameWithVersion;   // fall back, if necessary
                }

                return apmText;
            }
        }

        public CyDictionary<string, object> DataRepository
        {
            get { return m_dataRepository; }
        }

        public CyLogMgr LogMgr
        {
            get { return m_logMgr; }
        }

        public CyRfrMgr RfrMgr
        {
            get { return m_rfrMgr; }
        }

        public bool IsGraphical
        {
            get { return m_isGraphical; }
        }

        public Form AppForm { get; protected set; }

        public string LogPath
        {
            get { return m_logPath; }
        }

        // returns the application data directory.
        public static string AppDataPath
        {
            // Reads the instance field through GetCurrentApp, so it has a value only while an app
            // exists; InitializeApp always fills it.
            get 
            {  
                return GetCurrentApp().m_appDataPath;
            }
        }


        public CyStsMsgMgr MessageManager
        {
            get { return m_msgMgr; }
        }

        /// <summary>
        /// Returns the same manager as MessageManager; there is no separate log-file manager.
        /// </summary>
        public CyStsMsgMgr LogFileMsgMgr
        {
            get { return m_msgMgr; }
        }

        /// Gets the command line arguments for the application.
        public string[] CommandLineArgs
        {
            get { return m_commandLineArgs != null ? (string[])m_commandLineArgs.Clone() : null; }

            set { m_commandLineArgs = value != null ? (string[])value.Clone() : null; }
        }

        public string ExecutableName
        {
            get { return m_executableName; }
        }

        /// <summary>
        /// Canonical parent of the executable's folder, or "&lt;exe folder&gt;\rensator" in unit
        /// tests, as set in InitializeApp.
        /// </summary>
        public string InstallLocation
        {
            get { return m_installLocation; }
        }

        public bool PerformanceLoggingEnabled { get; private set; }

        public string ProductName
        {
            get { return this.AppProductName; }
        }

        public bool AppSettingsReadOnly { get; private set; }

        /// <summary>
        /// Same folder as AppDataPath.
        /// </summary>
        public string PreferencesPath
        {
            get
            {
                return m_appDataPath;
            }
        }

        public static string CurrentAppPreferencesPath
        {
            get
            {
                return GetCurrentApp().PreferencesPath;
            }
        }

        /// <summary>
        /// For a data path C:\X this returns -.appdatapath "C:\X"; the quotes keep a path with
        /// spaces as one argument when the string is placed in a command line.
        /// </summary>
        public static string GetCurrentAppPreferencesArg()
        {
            CyApp app = GetCurrentApp();
            return string.Format("{0} {1}{2}{1}",
                                CYCM_APP_DATA_PATH,
                                '\"',
                                app.PreferencesPath);
        }

        /// <summary>
        /// Returns the input array itself if the switch is already present; otherwise it returns a
        /// new array with the switch and the product's data path in front, e.g. {"-a"} becomes
        /// {"-.appdatapath", "&lt;path for product&gt;", "-a"}.
        /// </summary>
        public static string[] AddAppDataPathArg(string[] args, string productName)
        {
            foreach (string s in args)
            {
                if (s == CyApp.CYCM_APP_DATA_PATH)
                {
                    return args;
                }
            }

            List<string> newArgs = new List<string>();
            newArgs.Add(CyApp.CYCM_APP_DATA_PATH);
            newArgs.Add(GetAppDataPathForProduct(productName));
            newArgs.AddRange(args);
            return newArgs.ToArray();
        }

        public CyPathUtil PathUtil
        {
            get { return m_pathUtil; }
        }

        public bool IsUnitTest
        {
            get { return m_isUnitTest; }
        }

        public bool LogPluginLoad { get; set; }

        public ObjectIDGenerator ObjectIDGenerator
        {
            get { return m_idGenerator; }
        }

        public string HelpNameSpace
        {
            get { return m_helpNameSpace; }
            set { m_helpNameSpace = value; }
        }

        public static string DefaultUserDataPath
        {
            // The user's Documents folder joined with the entry assembly's product name.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.ProductName); }
        }

        /// <summary>
        /// The culture the constructing thread had before the constructor switched it to invariant,
        /// not the culture now in effect.
        /// </summary>
        public CultureInfo CurrentCulture { get { return m_currentCulture; } }

        #region Main
        /// <summary>
        /// Acts as a set: values are always true, and IsFeatureCfgSet checks only whether a key is
        /// present.
        /// </summary>
        private Dictionary<CyAppFeatureCfg, bool> m_featureCfg = new Dictionary<CyAppFeatureCfg, bool>();
        /// <summary>
        /// The lock guards the singleton assignment. The assertion fires when an app is built while
        /// another is still registered, and the unit-test factories clear m_instance first to avoid
        /// it.
        /// </summary>
        protected CyApp(string[] args, bool isGraphical, bool unitTest, bool isAttended, bool dispMsgs, bool doAssert, CyAppFeatureCfg[] cfgs)
        {
            lock (m_lock)
            {
                Trace.Assert(m_instance == null, "An instance of CyApp already exits.");
                m_instance = this;

                // Get current thread's culture and save it for restoring later on dispose, if necessary.
                m_currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Switches only the constructing thread to invariant culture, so its parsing and
                // formatting do not depend on user settings; the original culture is kept above.
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            }
            if (cfgs != null)
            {
                // Runs before InitializeApp, so the flags passed in are exported to the
                // environment variable and then read back, together with any left there, by
                // ImportEnvironmentFeatureCfgs.
                SetFeatureCfg(cfgs);
            }
            InitializeApp(args, isGraphical, unitTest, isAttended, dispMsgs, doAssert);
        }

        /// <summary>
        /// Order matters: m_version must be set before PreProcessArgs so -.testToolVersion can
        /// override it, and m_isUnitTest and m_installLocation must be set first because
        /// GetAppSettingsPath uses both.
        /// </summary>
        private void InitializeApp(string[] args,
                                   bool isGraphical,
                                   bool unitTest,
                                   bool isAttended,
                                   bool dispMsgs,
                                   bool doAssert)
        {
            m_version = Assembly.GetExecutingAssembly().GetName().Version;
            // ASSERT messages are included only for unit tests that ask for asserts.
            CyStsMsgType msgTypes = (unitTest && doAssert) ?
                CyStsMsgType.ERROR | CyStsMsgType.WARNING | CyStsMsgType.FATAL_ERROR | CyStsMsgType.ASSERT : CyStsMsgType.ERROR | CyStsMsgType.WARNING | CyStsMsgType.FATAL_ERROR;

            m_msgMgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, // show all debug messages
                                       msgTypes,
                                       !isGraphical);
            
            // Must follow creation of the message manager, because unknown flag names are reported
            // through CurrentMsgMgr, which reads this instance.
            ImportEnvironmentFeatureCfgs();

            m_isGraphical = isGraphical;
            m_pathUtil = new CyPathUtil();
            m_dataRepository = new CyDictionary<string, object>();
            m_logMgr = new CyLogMgr();
            m_rfrMgr = new CyRfrMgr();
            m_isUnitTest = unitTest;
            LogPluginLoad = false;

            // Path of the entry executable, which is the test runner when running unit tests.
            string execPath = Application.ExecutablePath;
            m_executableName = Path.GetFileNameWithoutExtension(execPath);
            CyErr err;
            // Not unit test can rely on .exe location to lets use that 
            if (!unitTest)
            {
                // Example: an executable at C:\A\bin\x.exe gives the install location C:\A.
                m_installLocation = m_pathUtil.CreateCanonical(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(execPath), "..")), string.Empty, out err);
            }
            // For unit test just assume the directory structure looks like Cybles: ../rensator
            else
            {
                // Example: a runner at C:\T\runner.exe gives C:\T\rensator.
                m_installLocation = m_pathUtil.CreateCanonical(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(execPath), "rensator")), string.Empty, out err);
            }

            // Additional argument processing
            m_commandLineArgs = PreProcessArgs(args);

            // Default path - can be modified by commandline args (CYCM_APP_DATA_PATH in PreProcessArgs)
            if (string.IsNullOrEmpty(m_appDataPath))
            {
                m_appDataPath = GetAppSettingsPath(Application.ProductName);
            }

            // Set up CyStsMsgMgr
            if (unitTest)
            {
                Action<CyStsMsg> assertMsg = m =>
                {
                    CyStsMsgType type = m.MsgType;
                    switch (type)
                    {
                        default:
                            break;
                        case CyStsMsgType.ERROR:
                        case CyStsMsgType.WARNING:
                            string s = string.Format("Unexpected Message {0} {1}.{2}: {3}", m.MsgType, m.MsgModule, m.MsgId, m.MsgSummary);
                            m_msgMgr.WriteLine(s);
                            Trace.Fail(s);
                            break;
                    }
                };

                Action<string> assertIdNotSeen = s =>
                {
                    string m = string.Format("Message System Test Error {0}: message was expected but not issued.", s);
                    m_msgMgr.WriteLine(m);
                    Trace.Fail(m);
                };

            }

            // Unit tests always get an unattended console display; other apps get a GUI or console
            // display, attended or unattended as requested.
            if (dispMsgs)
            {
                if (unitTest)
                {
                    m_msgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { new CyStsMsgDispCon(doAssert) });
                }
                else
                {
                    CyStsMsgDisp msgDisp;
                    if (isGraphical)
                    {
                        msgDisp = new CyStsMsgDispGui();
                    }
                    else
                    {
                        msgDisp = new CyStsMsgDispCon(doAssert);
                    }

                    if (isAttended)
                    {
                        m_msgMgr.SetAttendedDisplay(msgDisp);
                    }
                    else
                    {
                        m_msgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { msgDisp });
                    }
                }
                m_logPath = null;
            }

            string logPath = Path.Combine(m_installLocation, "bin");
            bool logOk = Directory.Exists(logPath);
            // The handler removes itself when the event fires, and Dispose removes it too, so it
            // runs at most once.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        /// <summary>
        /// A canonical path is used as given. In a unit test, a name such as "P" with install
        /// location C:\T\rensator becomes C:\T\UserData\P. Otherwise the per-user local data path
        /// for Application.ProductName is used.
        /// </summary>
        private string GetAppSettingsPath(string appName)
        {
            string settingsPath = string.Empty;

            // Argument is a canonical path; use it
            if (CyPathUtil.IsCanonical(appName))
            {
                settingsPath = appName;
            }
            // Argument is and Application name moniker; convert it based on whether this is unit test or not
            else if (m_isUnitTest)
            {
                settingsPath = Path.Combine(Directory.GetParent(m_installLocation).FullName, Path.Combine("UserData", appName));
            }
            else
            {
                settingsPath = GetAppDataPathForProduct(Application.ProductName);
            }

            return settingsPath;
        }

        // Process arguments
        private string[] PreProcessArgs(string[] args)
        {
            // A null argument array gives an empty result, so m_commandLineArgs is never null
            // after construction.
            if (args == null)
            {
                return new string[0];
            }

            List<string> res = new List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                switch (args[i])
                {
                    case CyApp.CYCM_PERF_LOG:
                        EnablePerformanceLogging();
                        break;
                    case CyApp.CYCM_APP_DATA_PATH:
                        // When -.appdatapath is the last argument it is dropped with no path
                        // taken.
                        if (i != args.Length - 1)
                        {
                            string defFolder = args[++i];
                            m_appDataPath = GetAppSettingsPath(defFolder);
                        }
                        break;
                    case TEST_TOOL_VERSION_ARG:
                        // The increment skips the value even when it is missing; new Version
                        // throws FormatException or ArgumentException for a malformed string, and
                        // the exception leaves the constructor. For "1.2.3", AppVersion becomes
                        // 1.2.3 and the registry lookups use "1.2".
                        i++;
                        if (i < args.Length)
                        {
                            string versionString = args[i];
                            m_version = new Version(versionString);
                        }
                        break;
                    default:
                        res.Add(args[i]);
                        break;
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Virtual so derived apps can do more when performance logging is requested.
        /// </summary>
        protected virtual void EnablePerformanceLogging()
        {
            PerformanceLoggingEnabled = true;
        }

        /// <summary>
        /// Uses this library's assembly version, not AppVersion, so -.testToolVersion does not
        /// change this path.
        /// </summary>
        public static string GetAppDataPathForProduct(string productName)
        {
            // Example: product "RensaTor" at version 1.2 gives <LocalAppData>\Cypress
            // Semiconductor\RensaTor\1.2.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                Path.Combine("Cypress Semiconductor",
                                             Path.Combine(productName,
                                             Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString())));
        }

        // Make sure we preserve explicit settings from multiple CyApps
        const string CYAPP_FEATURE_CFG = "RENSATOR_FEATURE_CFG";
        /// <summary>
        /// Flags are only ever added here, and the full set is rewritten to the environment
        /// variable so later CyApp instances in the same process import it; flags A and B give
        /// "A,B," with a trailing comma.
        /// </summary>
        public void SetFeatureCfg(params CyAppFeatureCfg[] cfgs)
        {
            foreach (CyAppFeatureCfg cfg in cfgs)
            {
                m_featureCfg[cfg] = true;
            }
            ExportEnvironmentFeatureCfgs();   // Persist between multiple CyApps
        }
        
        /// <summary>
        /// A call with a single flag binds to this overload rather than the params one; it has the
        /// same effect.
        /// </summary>
        public void SetFeatureCfg(CyAppFeatureCfg cfg)
        {
            m_featureCfg[cfg] = true;
            ExportEnvironmentFeatureCfgs();   // Persist between multiple CyApps
        }
        
        public bool IsFeatureCfgSet(CyAppFeatureCfg cfg)
        {
            return m_featureCfg.ContainsKey(cfg);
        }

        // Check to see if this app environment varibale is set
        // We need to do this to preserve CyAppFeatureCfgs throughout
        // a CyApp lifetime
        private void ImportEnvironmentFeatureCfgs()
        {
            // Flags left by an earlier app in this process, or inherited from the parent process's
            // environment, are merged into this app's set.
            string env = Environment.GetEnvironmentVariable(CYAPP_FEATURE_CFG);
            if (env != null)
            {
                string[] envCfgs = env.Split(new char[] { ',' });

                foreach (string envCfg in envCfgs)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(envCfg))
                        {
                            // Enum.Parse here is case-sensitive; an unknown name throws and is
                            // reported by the catch below, while the other names are still
                            // applied.
                            CyAppFeatureCfg cfg = (CyAppFeatureCfg)Enum.Parse(typeof(CyAppFeatureCfg), envCfg);
                            m_featureCfg[cfg] = true;
                            Console.WriteLine("CyAppFeatureCfg.{0} is set.", envCfg.ToString());
                        }
                    }
                    catch
                    {
                        CurrentMsgMgr.Write(string.Format("Internal Error: Unexpected feature cfg: {0}", envCfg));
                    }
                }
            }
        }

        /// <summary>
        /// Writes every flag followed by a comma; when the set is empty the variable is left
        /// unchanged.
        /// </summary>
        private void ExportEnvironmentFeatureCfgs()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CyAppFeatureCfg cfg in m_featureCfg.Keys)
            {
                sb.Append(cfg.ToString());
                sb.Append(",");
            }
            if (m_featureCfg.Count > 0)
            {
                Environment.SetEnvironmentVariable(CYAPP_FEATURE_CFG, sb.ToString());
            }
        }

        /// <summary>
        /// The single current app returned by GetCurrentApp and read by every static accessor; it
        /// is null before construction and after Dispose.
        /// </summary>
        private static CyApp m_instance = null;
        /// <summary>
        /// Static so the constructor, the AppExit accessors and CheckRaiseAppExit all share one
        /// lock across instances.
        /// </summary>
        private static readonly object m_lock = new object();
        void Application_ApplicationExit(object sender, EventArgs e)
        {
            Application.ApplicationExit -= new EventHandler(Application_ApplicationExit);
            CheckRaiseAppExit();
        }

        /// <summary>
        /// Clears the registered app without disposing it, then builds a non-graphical, unattended
        /// unit-test app that shows messages and asserts.
        /// </summary>
        public static CyApp CreateUnitTestApp(params CyAppFeatureCfg[] cfg)
        {
            m_instance = null;
            return new CyApp(new string[] { }, false, true, false, true, true, cfg);
        }

        public static CyApp CreateUnitTestApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            m_instance = null;
            return new CyApp(args, false, true, false, true, true, cfg);
        }

        /// <summary>
        /// Not a unit test and with no asserts, so ERROR, WARNING and FATAL_ERROR are shown on an
        /// unattended console display.
        /// </summary>
        public static CyApp CreateConsoleUnattendedApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            return new CyApp(args, false, false, false, true, false, cfg);
        }

        public bool ContainsCommandLineArg(string arg)
        {
            // Goes through the property, so it works on a clone of the stored arguments.
            ICollection<string> args = CommandLineArgs;
            if(args == null)
            {
                return false;
            }
            return args.Contains(arg);
        }

        /// <summary>
        /// Unlike the other unit-test factories, it does not clear m_instance, so the constructor
        /// assertion applies if an app is still registered.
        /// </summary>
        public static CyApp CreateUnitTestApp(string[] args, bool doAssert, bool dispMsgs, params CyAppFeatureCfg[] cfg)
        {
            return new CyApp(args, false, true, false, dispMsgs, doAssert, cfg);
        }

        public static CyApp CreateDynamicAttendedApp(string[] args, params CyAppFeatureCfg[] cfg)
        {
            bool isGraphical = true;
            // "-nographics" anywhere selects console mode; PreProcessArgs does not strip it, so it
            // stays in CommandLineArgs.
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "-nographics")
                {
                    isGraphical = false;
                }
            }
            return new CyApp(args, isGraphical, false, true, true, false, cfg);
        }

        // Rely on this to avoid parsing and constructing commandline argument to produce help normspace and region
        public CyHelpProvider CreateHelpProvider(Control ctrl, string topic)
        {
            // Captures the current help namespace; a later HelpNameSpace change does not affect
            // providers already created.
            return new CyHelpProvider(ctrl, m_helpNameSpace, topic);
        }

        public static CyApp GetCurrentApp()
        {
            return m_instance;
        }

        #region Access To Message Manager
        /// <summary>
        /// The Obsolete attribute is only there to raise compiler warnings at every call site.
        /// </summary>
        [Obsolete("NOT REALLY OBSOLETE -- just a flag to warn developers to remove the call before merging")]
        public static void WriteDebug(string fmt, params string[] args)
        {
            CyApp.GetCurrentApp().MessageManager.Write(string.Format(fmt, args));
        }

        public static CyStsMsgMgr CurrentMsgMgr { get { return CyApp.GetCurrentApp().MessageManager; } }

        public static CyStsMsgMgr CurrentLogFileMsgMgr { get { return CyApp.GetCurrentApp().LogFileMsgMgr; } }
        #endregion

        #region Exit Overrides
        /// <summary>
        /// Same as Exit with return code 0.
        /// </summary>
        public virtual void Exit()
        {
            Exit(0);
        }

        /// <summary>
        /// Environment.Exit is reached in both modes, so the process ends with retCode after
        /// Application.Exit has been called in graphical mode.
        /// </summary>
        public virtual void Exit(int retCode)
        {
            if (IsGraphical)
            {
                // If graphical only Application.Exit() should be called
                Application.Exit();
            }
            // This seems odd since sometimes we shouldn't do Environment.Exit?
            // Need a flag to keep the presentation layer alive while it's restarting RensaTor
            Environment.Exit(retCode);
        }
        #endregion

        #region Abort Static Method
        /// <summary>
        /// This function cause the program to abort.  
        /// </summary>
        public static void Abort()
        {
            CyDebug.Abort();
        }

        public static void Abort(string msg)
        {
            CyDebug.Abort(msg);
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Standard dispose pattern: all cleanup is done in Dispose(true), and finalization is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

        /// <summary>
        /// Takes name and version from the file's version resource, or, when that has no product
        /// name, from the assembly's product and file-version attributes. Any SystemException gives
        /// an empty string. A developer build gives "&lt;name&gt; &lt;DevBuild&gt; &lt;date&gt;";
        /// otherwise "&lt;name&gt; &lt;major&gt;.&lt;minor&gt;" is looked up in the registry for a
        /// display name.
        /// </summary>
        public static string GetAppMarketingProductNameAndVersion(string assemblyFileName)
        {
            Version appVersion = null;
            string appName = null;

            try
            {
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assemblyFileName);
                if (fileVersion.ProductName != null)
                {
                    appName = fileVersion.ProductName;
                    appVersion = new Version(fileVersion.ProductMajorPart, fileVersion.ProductMinorPart, fileVersion.ProductBuildPart, fileVersion.ProductPrivatePart);
                }
                else
                {
                    // A reflection-only load reads the assembly's metadata without running any of
                    // its code.
                    Assembly assem = System.Reflection.Assembly.ReflectionOnlyLoadFrom(assemblyFileName);
                    foreach (CustomAttributeData data in System.Reflection.CustomAttributeData.GetCustomAttributes(assem))
                    {
                        if (data.Constructor.DeclaringType == typeof(System.Reflection.AssemblyProductAttribute))
                        {
                            System.Reflection.CustomAttributeTypedArgument argument = data.ConstructorArguments[0];
                            appName = (string)argument.Value;
                        }
                        else if (data.Constructor.DeclaringType == typeof(System.Reflection.AssemblyFileVersionAttribute))
                        {
                            appVersion = new Version((string)data.ConstructorArguments[0].Value);
                        }
                    }
                }
            }
            catch (SystemException)
            {
                return string.Empty;
            }

            if (appName == null)
            {
                appName = string.Empty;
            }

            // Tests whether this library is a developer build, not whether the inspected file is
            // one.
            if (IsDeveloperBuild)
            {
                DateTime releaseTime;
                if (CyFile.GetLastWriteTimeLocal(assemblyFileName, out releaseTime).IsNotOk)
                {
                    // When the file's write time cannot be read, the current time is shown
                    // instead.
                    releaseTime = DateTime.Now;
                }
                return string.Format("{0} {1} {2:d}", appName, Resource1.DevBuild, releaseTime);
            }

            if (appVersion == null)
            {
                // A default Version is 0.0, so a file with no version information gives "<name>
                // 0.0".
                appVersion = new Version();
            }

            string appProdVer = string.Format("{0} {1}.{2}", appName, appVersion.Major, appVersion.Minor);
            try
            {
                // Registry.GetValue needs a full key name starting with the root hive name, hence
                // the LocalMachine.Name prefix.
                string regPath = Registry.LocalMachine.Name + @"\" + CyApp.UpdaterRegistryPath(appName, appVersion.Major, appVersion.Minor);
                appProdVer = Convert.ToString(Registry.GetValue(regPath, "DisplayName", null)) ?? appProdVer;
            }
            catch(IOException)
            {
            }
            catch(System.Security.SecurityException)
            {
            }

            return appProdVer;
        }

        #region ISynchronizeInvoke includes InvokeRequired, BeginInvoke, Invoke, EndInvoke
        /// <summary>
        /// Every member is forwarded to AppForm; with no form, InvokeRequired is false and
        /// BeginInvoke, Invoke and EndInvoke return null without running the delegate.
        /// </summary>
        public bool InvokeRequired { get { return (AppForm != null) && AppForm.InvokeRequired; } }

        public IAsyncResult BeginInvoke(Delegate method, params object[] args) { var hwnd = AppForm; return hwnd != null ? hwnd.BeginInvoke(method, args) : null; }

        public object Invoke(Delegate method, params object[] args) { var hwnd = AppForm; return hwnd != null ? hwnd.Invoke(method, args) : null; }

        public object EndInvoke(IAsyncResult asyncResult) { var hwnd = AppForm; return ((hwnd != null) && (asyncResult != null)) ? hwnd.EndInvoke(asyncResult) : null; }
        #endregion

        #region Class CyHelpProvider
        /// <summary>
        /// Wraps a WinForms HelpProvider bound to a single control, opening the given topic of the
        /// help file named by the namespace.
        /// </summary>
        public class CyHelpProvider
        {
            private HelpProvider m_helpProvider;
            private Control m_control;

            internal CyHelpProvider(Control ctrl, string helpNameSpace, string topic)
            {
                m_helpProvider = new HelpProvider();
                m_control = ctrl;
                m_helpProvider.HelpNamespace = helpNameSpace;
                // Turns help on for the control, so pressing F1 on it opens the topic set below.
                m_helpProvider.SetShowHelp(ctrl, true);
                m_helpProvider.SetHelpNavigator(ctrl, HelpNavigator.Topic);
                m_helpProvider.SetHelpKeyword(ctrl, topic);
            }

            public void ChangeHelpTopic(string topic)
            {
                m_helpProvider.SetHelpKeyword(m_control, topic);
            }

            public void DisableHelp()
            {
                m_helpProvider.SetShowHelp(m_control, false);
            }

            public void EnableHelp()
            {
                m_helpProvider.SetShowHelp(m_control, true);
            }
        }
        #endregion

        /// <summary>
        /// For product "P" at version 1.2 this gives "&lt;LiveUpdateClientsRegPath&gt;\P 1.2".
        /// </summary>
        private static string UpdaterRegistryPath(string productName, int majorVersion, int minorVersion)
        {
            return string.Format(@"{0}\{1} {2}.{3}", CyApp.LiveUpdateClientsRegPath, productName, majorVersion, minorVersion);
        }

        /// <summary>
        /// The flag is tested and set under the lock, so the event runs at most once per instance,
        /// whichever comes first of ApplicationExit and Dispose.
        /// </summary>
        private void CheckRaiseAppExit()
        {
            bool raiseEvent = false;
            lock (m_lock)
            {
                if (!m_exitEventRaised)
                {
                    raiseEvent = m_exitEventRaised = true;
                }
            }

            if (raiseEvent)
            {
                OnAppExit(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Empty virtual hook for derived apps.
        /// </summary>
        public virtual void Close()
        {
        }
        
        /// <summary>
        /// Derived apps can override to act on exit before or after the subscribers are notified.
        /// </summary>
        protected virtual void OnAppExit(EventArgs e)
        {
            CyBasic.RaiseEvent(m_appExit, this, e, m_lock);
        }
        
        /// <summary>
        /// Order matters: AppExit is raised while the app is intact; the environment variable is
        /// cleared so the next app does not inherit these flags; AppDataPath is read while
        /// m_instance still points to this app; m_instance is cleared last. With wasUser false
        /// nothing is done.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                CheckRaiseAppExit();
                Application.ApplicationExit -= new EventHandler(Application_ApplicationExit);
                m_msgMgr.Dispose();
                if (Environment.GetEnvironmentVariable(CYAPP_FEATURE_CFG) != null)
                {
                    Environment.SetEnvironmentVariable(CYAPP_FEATURE_CFG, null);
                }
                if (IsUnitTest)
                {
                    string appDataPath = AppDataPath;
                    if (Directory.Exists(appDataPath))
                    {
                        // Unit-test data folders are deleted recursively so each test app starts
                        // empty, and a failed delete trips the assertion below.
                        CyErr err = CyDirectory.Delete(appDataPath, true);
                        Trace.Assert(err.IsOk, err.Message);
                    }
                }
                m_dataRepository.Clear();
                m_instance = null;
            }
        }
        
        private bool m_isGraphical;
        private CyPathUtil m_pathUtil;
        private CyDictionary<string, object> m_dataRepository;
        private CyLogMgr m_logMgr;
        private CyStsMsgMgr m_msgMgr;
        private CyRfrMgr m_rfrMgr;
        private string[] m_commandLineArgs;
        private string m_installLocation;
        private string m_executableName;
        private string m_logPath;
        private string m_appDataPath;  // This should be used to intialize the App Preferences used by the Plugins Framework
        protected string m_helpNameSpace;
        private bool m_isUnitTest;
        /// <summary>
        /// Set once by CheckRaiseAppExit under m_lock and never reset.
        /// </summary>
        private bool m_exitEventRaised;
        private Version m_version;
        private CultureInfo m_currentCulture = null;      // For tracking and restoring thread's culture. Use Invariant for our app
        private Version m_unitTestVersion = null;         // Unit test.  If set, it overrides what AssemblyInformationalVersionClass returns
    };

}
