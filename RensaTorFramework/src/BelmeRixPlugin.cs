/*
 * Loads the application's plugins from an XML list, builds a directory of the initialised
 * instances and runs their second init phase. LoadGraphicPlugins picks the list file;
 * LoadPluginsFromFile validates it and parses it into assembly/class pairs; LoadPlugins creates
 * each instance, stores it in the app's data repository under its GUID string and calls Init; then
 * ForceTypeLoadFromAssemblies runs and CallPostPluginsLoadedInits calls PostPluginsLoadedInit in
 * directory order. One timing dictionary is shared by these steps and printed only in debug builds
 * outside unit tests. Load<T> and StandAloneInit handle single plugins outside this pipeline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using RensaTor.Common.Base;
using System.Diagnostics;
using NorleNo.Common.Base;

namespace RensaTor.Framework
{
    #region BelmeRixPlugin

    public static class BelmeRixPlugin
    {
        /// <summary>
        /// Schema for every plugin list file, resolved once from the install folder's dtd subfolder
        /// when the class is first used.
        /// </summary>
        private static readonly String m_validationPath =
            Path.Combine(
                CyApp.GetCurrentApp().InstallLocation,
                Path.Combine("dtd", "cyplugins.xsd"));

        /// <summary>
        /// Command line flag that makes the GDE plugin load as its system builder fork.
        /// </summary>
        public const String SYS_BUILDER_CMDLINE_FLAG = "-.systembuilder";

        /// <summary>
        /// Followed on the command line by the path of a plugin list that replaces the default
        /// under conf.
        /// </summary>
        private const String m_pluginFileFlag = "-f";

        private const String m_namespace = "http://vendor.example/xsd/cyplugins";

        public static void StandAloneInit(IBelmeRixPlugin inst)
        {
            StandAloneInit(inst, null);
        }

        /// <summary>
        /// Runs both init phases back to back for a single plugin, in the order the file loader
        /// uses across all plugins. No directory or data repository entry is created.
        /// </summary>
        public static void StandAloneInit(IBelmeRixPlugin inst, JalriDex framework)
        {
            inst.Init(framework);
            inst.PostPluginsLoadedInit();
        }

        /// <summary>
        /// Returns the instance already stored under the plugin's GUID string if there is one;
        /// otherwise it stores and returns the new one. A fresh T is always constructed and given
        /// Init(null) first, because the GUID is only known from PluginInfo. Any exception,
        /// including a cast failure when the stored object is not a T, yields null.
        /// </summary>
        public static T Load<T>() where T : class, IBelmeRixPlugin, new()
        {
            T plugin = null;
            try
            {
                plugin = new T();
                plugin.Init(null);
                String guidStr = plugin.PluginInfo.Guid.ToString();
                CyDictionary<String, Object> dataRepo = CyApp.GetCurrentApp().DataRepository;

                Object getPlugin = null;
                if (dataRepo.TryGetValue(guidStr, out getPlugin))
                {
                    return (T)getPlugin;
                }
                else
                {
                    CyApp.GetCurrentApp().DataRepository.Add(guidStr, plugin);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
            return plugin;
        }

        public static BelmeRixPluginDirectory LoadGraphicPlugins(JalriDex framework)
        {
            CyApp currentApp = CyApp.GetCurrentApp();
            String cfgFolder = Path.Combine(currentApp.InstallLocation, "conf");
            String cfgFile = "rensator.plugins";

            // Example: with arguments "-f", "custom.plugins" the flag is at index 0 and the length
            // 2 is greater than 1, so custom.plugins is used. A trailing "-f" with no value fails
            // the length check and falls back to conf/rensator.plugins under the install folder.
            int pluginFileIndex = Array.IndexOf(currentApp.CommandLineArgs, m_pluginFileFlag);

            String pluginFile = pluginFileIndex != -1 && currentApp.CommandLineArgs.Length > pluginFileIndex + 1
                                    ? currentApp.CommandLineArgs[pluginFileIndex + 1]
                                    : Path.Combine(cfgFolder, cfgFile);

            // Times are collected on every run but only written out in debug builds that are not
            // unit tests.
            bool outputLoadTimes = CyBasic.IsDebugBuild && !currentApp.IsUnitTest;
            return LoadPluginsFromFile(pluginFile, outputLoadTimes, framework);
        }

        public static void LoadConsolePlugins()
        {
        }

        private static BelmeRixPluginDirectory LoadPluginsFromFile(String filename, bool printPluginLoadTimes, JalriDex framework)
        {
            BelmeRixPluginDirectory retval;
            List<string> pluginFiles = new List<string>();

            CyApp currentApp = CyApp.GetCurrentApp();
            Trace.Assert(currentApp != null);

            if (pluginFiles.Contains(filename))
            {
                retval = null;
                fmk.MultipleAttemptsToLoadFromSamePluginFile(currentApp.MessageManager, Application.ProductName, filename);
                return retval;
            }

            pluginFiles.Add(filename);

            List<CyPair<String, String>> pluginData = new List<CyPair<string, string>>();

            // Opening, schema validation and parsing all happen in this try. Because document.Load
            // throws before any node is read, a missing or invalid file leaves pluginData empty,
            // and the method carries on with an empty directory instead of failing.
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSchemaSet schema = new XmlSchemaSet();
                    schema.Add(m_namespace, m_validationPath);
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ValidationType = ValidationType.Schema;
                    settings.Schemas = schema;
                    using (XmlReader reader = XmlReader.Create(fs, settings))
                    {
                        XmlDocument document = new XmlDocument();
                        document.Load(reader);
                        // Only top-level nodes named plugins are scanned, and only their direct
                        // plugin children count. Entries missing either attribute are dropped
                        // after the assert.
                        foreach (XmlNode xNode in document)
                        {
                            if (xNode.Name.Equals("plugins"))
                            {
                                foreach (XmlNode pluginNode in xNode.ChildNodes)
                                {
                                    if (pluginNode.Name.Equals("plugin"))
                                    {
                                        Trace.Assert(pluginNode.Attributes.GetNamedItem("assembly") != null, "Invalid plugin node in App.config. Does not contain an \"assmebly\" attribute.");
                                        Trace.Assert(pluginNode.Attributes.GetNamedItem("classname") != null, "Invalid plugin node in App.config. Does not contain a \"classname\" attribute.");
                                        if (pluginNode.Attributes.GetNamedItem("assembly") != null && pluginNode.Attributes.GetNamedItem("classname") != null)
                                        {
                                            pluginData.Add(new CyPair<string, string>(pluginNode.Attributes["assembly"].Value, pluginNode.Attributes["classname"].Value));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                fmk.MalformedPluginsFile(currentApp.MessageManager, filename, e.Message, Application.ProductName);
            }
            IDictionary<String, int> pluginLoadTimes = new Dictionary<string, int>();

            // retval comes back through the out parameter and holds only the plugins whose Init
            // succeeded.
            IEnumerable<Assembly> assemblies = LoadPlugins(pluginData, printPluginLoadTimes, pluginLoadTimes, framework, out retval);

            Stopwatch sw = Stopwatch.StartNew();
            // Covers every assembly that loaded, including ones whose plugin later failed to be
            // created or initialised, and sits between the Init and PostPluginsLoadedInit phases.
            CyTypeMapper.ForceTypeLoadFromAssemblies(assemblies);
            sw.Stop();
            if (printPluginLoadTimes)
            {
                currentApp.MessageManager.WriteLine("ForceTypeLoadFromAssemblies: " + sw.Elapsed);
            }
            sw.Reset();
            sw.Start();
            CallPostPluginsLoadedInits(retval, printPluginLoadTimes, pluginLoadTimes);
            sw.Stop();
            if (printPluginLoadTimes)
            {
                currentApp.MessageManager.WriteLine("CallPostPluginLoadedInits: " + sw.Elapsed);
                currentApp.MessageManager.WriteLine("=======================");
                currentApp.MessageManager.WriteLine("Total plugin load times");
                currentApp.MessageManager.WriteLine("=======================");

                List<KeyValuePair<string, int>> sortedList = new List<KeyValuePair<string, int>>(pluginLoadTimes);
                // Sorts ascending by milliseconds, so the slowest plugins print last. Init times
                // are keyed by class name and post-init times by type full name, so the two land
                // on one line only when those strings match.
                sortedList.Sort(
                    delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
                    {
                        return a.Value.CompareTo(b.Value);
                    }
                );
                foreach (KeyValuePair<string, int> kvp in sortedList)
                {
                    // "{0,5}" right-aligns the value in five characters, so 42 prints as "   42ms
                    // : name".
                    currentApp.MessageManager.WriteLine(
                        "{0,5}ms : {1}",
                        kvp.Value,
                        kvp.Key
                    );
                }
            }
            return retval;
        }

        /// <summary>
        /// Walks the pairs in file order. A pair whose assembly load, instance creation or Init
        /// fails is reported and skipped with continue, so no time is recorded for it; an instance
        /// that does not implement IBelmeRixPlugin only trips the assert, still gets a time entry,
        /// and is left out of the directory.
        /// </summary>
        private static IEnumerable<Assembly> LoadPlugins(List<CyPair<string, string>> pluginInfo, bool printPluginLoadTimes, IDictionary<String, int> pluginLoadTimes, JalriDex framework, out BelmeRixPluginDirectory pluginDirectory)
        {
            pluginDirectory = new BelmeRixPluginDirectory();
            List<Assembly> assemblies = new List<Assembly>();

            long total = 0;
            string msg;

            CyApp currentApp = CyApp.GetCurrentApp();
            Trace.Assert(currentApp != null, "CyApp is not currently running. Cannot load plugins.");

            CyStsMsgMgr msgMgr = currentApp.MessageManager;

            Trace.Assert(pluginInfo != null, "No config file found. Plugins cannot be loaded.");

            if (printPluginLoadTimes)
            {
                currentApp.MessageManager.WriteLine("=================");
                currentApp.MessageManager.WriteLine("Plugin Load Times");
                currentApp.MessageManager.WriteLine("=================");
            }
            if (pluginInfo != null)
            {
                foreach (CyPair<string, string> p in pluginInfo)
                {
                    string assembly = p.First;
                    string classname = p.Second;

                    // Substitutes a different assembly and class for this one entry when the
                    // system builder flag is on the command line; timings and error reports then
                    // use the substituted names.
                    if (assembly == "cygde.dll"
                        && classname == "NorleNo.Gde.Common.CyGdePlugin"
                        && CyApp.GetCurrentApp().ContainsCommandLineArg(SYS_BUILDER_CMDLINE_FLAG))
                    {
                        assembly = "cygdesysbuilderfork.dll";
                        classname = "NorleNo.GdeFork.Common.CyGdePlugin";
                    }

                    DateTime start = DateTime.UtcNow;
                    try
                    {
                        // Loads by short name with the bin folder as code base. The inner try
                        // catches everything after this point, so the outer catch only sees
                        // failures from these lines and reports them as assembly load failures.
                        string assemblyShortname = Path.GetFileNameWithoutExtension(assembly);
                        AssemblyName assemblyName = new AssemblyName(assemblyShortname);
                        assemblyName.CodeBase = Path.Combine(currentApp.InstallLocation, "bin");
                        assemblies.Add(Assembly.Load(assemblyName));

                        try
                        {
                            String pluginPath = Path.Combine(currentApp.InstallLocation, Path.Combine("bin", assembly));
                            // Creates the instance from the full path under bin by class name; any
                            // failure from here on, including the data repository Add, lands in
                            // the creation failure catch.
                            ObjectHandle handle = Activator.CreateInstanceFrom(pluginPath, classname);
                            IBelmeRixPlugin plugin = handle.Unwrap() as IBelmeRixPlugin;

                            Trace.Assert(plugin != null, "<plugin assembly=" + assembly + " classname=" + classname + "/> does not implement IBelmeRixPlugin.");
                            if (plugin != null)
                            {
                                // The plugin is stored in the shared data repository before Init
                                // runs, so it stays there even when Init throws and it is kept out
                                // of the directory.
                                CyApp.GetCurrentApp().DataRepository.Add(plugin.PluginInfo.Guid.ToString(), plugin);

                                try
                                {
                                    plugin.Init(framework);
                                }
                                catch (Exception ex)
                                {
                                    string eMessage, eStackTrace;
                                    ProcessException(ex, out eMessage, out eStackTrace);
                                    fmk.PluginInitExceptionEx(msgMgr, plugin.PluginInfo.Name, plugin.PluginInfo.Guid.ToString(), eMessage, eStackTrace);
                                    continue;
                                }
                                // pvt_Add skips a plugin whose type or GUID is already in the
                                // directory, without reporting it.
                                pluginDirectory.pvt_Add(plugin);
                            }
                        }
                        catch (Exception e)
                        {
                            string eMsg, eTrace;
                            ProcessException(e, out eMsg, out eTrace);
                            fmk.PluginCreationFailureEx(msgMgr, classname, eMsg, eTrace, Application.ProductName);
                            continue;
                        }
                    }
                    catch (Exception e)
                    {
                        string eMessage, eStackTrace;
                        ProcessException(e, out eMessage, out eStackTrace);
                        fmk.AssemblyLoadFailed(msgMgr, assembly, eMessage);
                        continue;
                    }

                    // Wall-clock time since start, so it covers the assembly load, instance
                    // creation and Init together.
                    TimeSpan duration = DateTime.UtcNow - start;
                    long ms = (long)duration.TotalMilliseconds;
                    total += ms;
                    // Adds to any existing entry instead of overwriting it, so a class listed
                    // twice reports the sum of both loads.
                    if (pluginLoadTimes.ContainsKey(classname))
                    {
                        pluginLoadTimes[classname] += (int)ms;
                    }
                    else
                    {
                        pluginLoadTimes.Add(classname, (int)ms);
                    }

                    if (printPluginLoadTimes)
                    {
                        msg = string.Format("{0,5}ms : Plugin {1}", ms, classname);
                        currentApp.MessageManager.WriteLine(msg);
                    }
                }
            }
            if (printPluginLoadTimes)
            {
                currentApp.MessageManager.WriteLine("=================");
                currentApp.MessageManager.WriteLine("{0,5}ms : Total", total);
            }
            return assemblies;
        }

        /// <summary>
        /// Joins every message down the InnerException chain, each followed by a space, while
        /// stackTrace ends up as the innermost exception's trace. Example: an outer "A" wrapping
        /// "B" gives "A B " and B's stack trace.
        /// </summary>
        private static void ProcessException(Exception e, out string message, out string stackTrace)
        {
            message = string.Empty;

            do
            {
                message += e.Message + " ";
                stackTrace = e.StackTrace;

                e = e.InnerException;
            } while (e != null);
        }

        /// <summary>
        /// Enumerates the directory in insertion order, so PostPluginsLoadedInit runs in the order
        /// the plugins succeeded in LoadPlugins.
        /// </summary>
        private static void CallPostPluginsLoadedInits(BelmeRixPluginDirectory directory, bool printPluginLoadTimes, IDictionary<String, int> pluginLoadTimes)
        {
            CyApp currentApp = CyApp.GetCurrentApp();
            Stopwatch watch = new Stopwatch();

            if (printPluginLoadTimes)
            {
                currentApp.MessageManager.WriteLine("==========================");
                currentApp.MessageManager.WriteLine("CallPostPluginsLoadedInits");
                currentApp.MessageManager.WriteLine("==========================");
            }
            foreach (IBelmeRixPlugin plugin in directory)
            {
                // Read before the try so the catch and finally can use it; an exception on this
                // line is not caught and ends the loop.
                string pluginTypeName = plugin.PluginInfo.Type.FullName;
                try
                {
                    watch.Reset();
                    watch.Start();
                    plugin.PostPluginsLoadedInit();
                }
                catch (Exception e)
                {
                    string eMessage, eStackTrace;
                    ProcessException(e, out eMessage, out eStackTrace);
                    fmk.PluginPostPluginLoadedInitException(CyApp.CurrentMsgMgr, pluginTypeName, plugin.PluginInfo.Guid.ToString(), eMessage, Application.ProductName);
                    continue;
                }
                finally
                {
                    // The finally block also runs after the catch's continue, so a plugin that
                    // throws still has its elapsed time printed and added.
                    watch.Stop();
                    long pluginLoadTime = watch.ElapsedMilliseconds;
                    if (printPluginLoadTimes)
                    {
                        currentApp.MessageManager.WriteLine(
                            "{0,5}ms : {1}",
                            pluginLoadTime,
                            pluginTypeName
                        );
                    }
                    if (pluginLoadTimes.ContainsKey(pluginTypeName))
                    {
                        pluginLoadTimes[pluginTypeName] += (int)pluginLoadTime;
                    }
                    else
                    {
                        pluginLoadTimes.Add(pluginTypeName, (int)pluginLoadTime);
                    }
                }
            }
        }
    }

    #endregion
}
