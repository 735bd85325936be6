/*
 * Runs rensator.exe inside a new AppDomain on its own thread and hands the caller an automation
 * app. CreateAutomationApp reuses a running app if there is one. Otherwise it finds the exe beside
 * the calling assembly, creates a tester and starts CreateAppDomain on a foreground STA thread. It
 * then blocks until AppLaunched sets Sync or the timeout passes. The tester holds the shared state
 * (init status and app), and the new domain gets it through SetData. AppClosed clears the app, so
 * the next call launches afresh.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Security.Policy;
using System.Security.Permissions;
using System.Security;

namespace RensaTor.Automation
{
    public static class BelmeRixAutoLauncher
    {
        public const string AUTOMATION_SHARED_TESTER = "AUTOMATION_SHARED_TESTER";
        const string AUTOMATION_OPT = "-.automation";
        const string RENSATOR_EXE = "rensator.exe";
        const int LAUNCH_WAIT_TIMEOUT = 20000;

        /// <summary>
        /// Because it derives from MarshalByRefObject, code in the app's domain calls this single
        /// instance through a proxy, and the waiting launcher sees what that code writes.
        /// </summary>
        [Serializable]
        class _BelmeRixAutoSmartTester : MarshalByRefObject, IBelmeRixAutoSmartTester
        {
            public ManualResetEvent Sync { get; private set; }

            public _BelmeRixAutoSmartTester(IBelmeRixAutoSmartAppInit initHelper)
            {
                this.InitHelper = initHelper;
                // Starts unsignaled; AppLaunched is the only code here that sets it, and nothing
                // here resets it.
                this.Sync = new ManualResetEvent(false);
            }

            BelmeRixAutoErr m_initStatus;
            public BelmeRixAutoErr InitStatus
            {
                get { return m_initStatus; }
            }

            IBelmeRixAutoSmartApp m_currentApp;
            public IBelmeRixAutoSmartApp CurrentApp
            {
                get { return m_currentApp; }
            }

            public void AppLaunched(BelmeRixAutoErr initStatus, IBelmeRixAutoSmartApp app)
            {
                m_initStatus = initStatus;
                m_currentApp = app;
                Sync.Set();
            }

            public IBelmeRixAutoSmartAppInit InitHelper { get; private set; }

            public void AppClosed()
            {
                this.m_currentApp = null;
            }

            /// <summary>
            /// Returning null gives this remoting object an unlimited lifetime, so its proxy stays
            /// usable while the app runs instead of expiring with a default lease.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

        class _Helper
        {
            public string RensaTorExePath { get; private set; }

            public IBelmeRixAutoSmartTester Tester { get; private set; }

            public _Helper(string appExePath, IBelmeRixAutoSmartTester tester)
            {
                this.RensaTorExePath = appExePath;
                this.Tester = tester;
            }
        }

        /// <summary>
        /// Only the most recent tester is kept; each new launch replaces it.
        /// </summary>
        static _BelmeRixAutoSmartTester m_currentTester;

        /// <summary>
        /// Only one application is kept at a time; while one is running its instance is returned
        /// with its init status and initHelper is ignored.
        /// </summary>
        public static BelmeRixAutoErr CreateAutomationApp(IBelmeRixAutoSmartAppInit initHelper, out IBelmeRixAutoSmartApp app)
        {
            app = null;

            if (m_currentTester != null &&
                m_currentTester.CurrentApp != null)
            {
                app = m_currentTester.CurrentApp;
                return m_currentTester.InitStatus;
            }

            // rensator.exe is looked for in the calling assembly's folder, not in the working
            // directory.
            Assembly assemblyToFetchSelfPath = Assembly.GetCallingAssembly();

            String strCurrentDirectory = Path.GetDirectoryName(assemblyToFetchSelfPath.Location);
            String strAppExePath = Path.Combine(
                                        strCurrentDirectory,
                                        RENSATOR_EXE
                                        );
            if (File.Exists(strAppExePath) == false)
            {
                return new BelmeRixAutoErr("The automation assembly is expected to live on the disk next to rensator.exe");
            }

            m_currentTester = new _BelmeRixAutoSmartTester(initHelper);
            Thread appLauncher = new Thread(CreateAppDomain);
            appLauncher.Name = "RensaTor GUI";
            // A foreground thread keeps the process alive while the app runs, and an STA apartment
            // is what a Windows GUI thread needs.
            appLauncher.IsBackground = false;
            appLauncher.SetApartmentState(ApartmentState.STA);
            appLauncher.Start(new _Helper(strAppExePath, m_currentTester));

            // On timeout, only this wait gives up; the launch thread keeps running.
            bool success = m_currentTester.Sync.WaitOne(LAUNCH_WAIT_TIMEOUT);
            if (success == false)
            {
                return new BelmeRixAutoErr("Launching RensaTor Application timedout");
            }

            // Set by AppLaunched; an app whose init failed is still handed back, so that the caller
            // can close it.
            app = m_currentTester.CurrentApp;
            if (app == null)
            {
                return new BelmeRixAutoErr("RensaTor Application launched without an automation app");
            }

            return m_currentTester.InitStatus;
        }

        static void CreateAppDomain(Object o)
        {
            _Helper Helper = o as _Helper;

            AppDomainSetup domainInfo = new AppDomainSetup();
            // The new domain resolves assemblies from the exe's folder, and the current working
            // directory is given as its private probe path.
            domainInfo.ApplicationBase = Path.GetDirectoryName(Helper.RensaTorExePath);
            domainInfo.ShadowCopyFiles = "false";
            domainInfo.ApplicationName = RENSATOR_EXE;
            domainInfo.PrivateBinPath = System.Environment.CurrentDirectory;
            domainInfo.PrivateBinPathProbe = System.Environment.CurrentDirectory;
            Evidence evidence = AppDomain.CurrentDomain.Evidence;
            // The domain reuses the current domain's evidence and an unrestricted permission set,
            // with an empty StrongName list.
            PermissionSet granted = new PermissionSet(PermissionState.Unrestricted);

            AppDomain appDomain = AppDomain.CreateDomain(RENSATOR_EXE, evidence,
                                                            domainInfo, granted, new StrongName[] { });
            // The arguments start as the automation option alone. When a tester exists, the array
            // grows from 1 to 2 entries, and the second entry is the key SetData used, so code in
            // the domain can read the tester with GetData.
            string[] args = new string[] { AUTOMATION_OPT };
            if (Helper.Tester != null)
            {
                appDomain.SetData(AUTOMATION_SHARED_TESTER, Helper.Tester);
                Array.Resize(ref args, args.Length + 1);
                args[args.Length - 1] = AUTOMATION_SHARED_TESTER;
            }

            // Runs the exe's entry point on this thread and returns only when that entry point
            // returns.
            appDomain.ExecuteAssembly(Helper.RensaTorExePath, evidence, args);
        }

    }
}
