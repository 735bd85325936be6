using System;
using System.Windows.Forms;
using RensaTor.Automation;

namespace RensaTor.Framework.Automation
{
    /// <summary>
    /// Hosts an automation session of the framework: a test script that launched the app
    /// (argument "-.automation").
    /// </summary>
    public class BelmeRixAutomationHost
    {
        private readonly JalriDex m_framework;
        private BelmeRixAutoSmartApp m_automationApp;
        private IBelmeRixAutoSmartTester m_tester;
        private BelmeRixAutoErr m_initStatus;

        public BelmeRixAutomationHost(JalriDex framework)
        {
            m_framework = framework;
        }

        /// <summary>
        /// The app object handed to the script; null while no session runs.
        /// </summary>
        public BelmeRixAutoSmartApp AutomationApp
        {
            get { return m_automationApp; }
        }

        /// <summary>
        /// True while a script drives the app.
        /// </summary>
        public bool AutomationActive
        {
            get { return m_automationApp != null; }
        }

        /// <summary>
        /// The host emulator's automation proxy, set by the host emulator plugin when it starts.
        /// </summary>
        public IBelmeRixAutoHostEmulator HostEmulator { get; set; }

        /// <summary>
        /// Starts the session named by the "-.automation" argument: the argument is the key under
        /// which the launcher stored the tester in this domain's data (without one no session
        /// starts). The init helper's handlers
        /// answer target selection and status messages in place of the dialogs, and the app is
        /// handed to the tester once the main form shows.
        /// </summary>
        public void ProcessAutomationArgument(string argument)
        {
            m_tester = AppDomain.CurrentDomain.GetData(argument) as IBelmeRixAutoSmartTester;
            if (m_tester == null)
            {
                return;
            }

            m_automationApp = new BelmeRixAutoSmartApp(m_framework);
            IBelmeRixAutoSmartAppInit initHelper = m_tester.InitHelper;
            m_initStatus = m_automationApp.StatusMessageMgr.SetStatusMsgHandler(initHelper != null ? initHelper.StatusMsgHandler : null);
            if (m_initStatus.IsOK && initHelper != null && initHelper.SelectTargetHandler != null)
            {
                m_initStatus = (HostEmulator != null)
                    ? HostEmulator.RegisterSelectTargetHandler(initHelper.SelectTargetHandler)
                    : new BelmeRixAutoErr("The host emulator is not loaded");
            }

            m_framework.Form.Shown += Form_Shown;
            m_framework.Closed += Framework_Closed;
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            m_framework.Form.Shown -= Form_Shown;
            // Posted, so that the start-up work the plugins post when the window shows (the host
            // emulator's target selection) is done before the script gets the app.
            m_framework.Form.BeginInvoke(new MethodInvoker(() => m_tester.AppLaunched(m_initStatus, m_automationApp)));
        }

        private void Framework_Closed(object sender, FormClosedEventArgs e)
        {
            m_framework.Closed -= Framework_Closed;
            m_tester.AppClosed();
        }
    }
}
