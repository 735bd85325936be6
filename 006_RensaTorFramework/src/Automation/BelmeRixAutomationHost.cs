using System;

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
        /// Starts the session named by the "-.automation" argument.
        /// </summary>
        public void ProcessAutomationArgument(string argument)
        {
            throw new NotImplementedException("Automation sessions are not available in this build.");
        }
    }
}
