/*
 * Wraps the framework for an automation script and holds it only through a weak reference. Each
 * member runs its work inside the base class's SafeCall or SafeCallCustom wrappers. Close runs the
 * form close on the GUI thread and reports whether the form actually closed.
 */
using System;
using RensaTor.Automation;

namespace RensaTor.Framework.Automation
{
    /// <summary>
    /// The app as the automation script sees it.
    /// </summary>
    public class BelmeRixAutoSmartApp : BelmeRixAutoBase, IBelmeRixAutoSmartApp
    {
        /// <summary>
        /// GetFramework resolves this on each use through Strong, passing the message to report
        /// when the framework is already gone.
        /// </summary>
        private readonly WeakReference m_framework;
        private readonly BelmeRixAutoStsMsgMgr m_statusMessageMgr;

        public BelmeRixAutoSmartApp(JalriDex framework)
        {
            m_framework = new WeakReference(framework);
            m_statusMessageMgr = new BelmeRixAutoStsMsgMgr();
        }

        private JalriDex GetFramework()
        {
            return Strong<JalriDex>(m_framework, "Attempt to access the app after it has been closed");
        }

        #region IBelmeRixAutoSmartApp Members

        public IBelmeRixAutoHostEmulator HostEmulator
        {
            get { return SafeCallCustom(() => GetFramework().AutomationHost.HostEmulator); }
        }

        public IBelmeRixAutoStsMsgMgr StatusMessageMgr
        {
            get { return m_statusMessageMgr; }
        }

        /// <summary>
        /// Closes the main form on the GUI thread, as File>Exit does; a plugin may keep the app
        /// open.
        /// </summary>
        public BelmeRixAutoErr Close()
        {
            return SafeCall(() =>
            {
                JalriDex framework = GetFramework();
                // Invoke runs the lambda on the form's thread and waits for its result. A close
                // that a handler cancels leaves the form visible and not disposed, so the "kept
                // open" error is returned.
                return (BelmeRixAutoErr)framework.Form.Invoke(new Func<BelmeRixAutoErr>(() =>
                {
                    framework.Form.Close();
                    return framework.Form.IsDisposed || !framework.Form.Visible
                        ? BelmeRixAutoErr.OK
                        : new BelmeRixAutoErr("The app was kept open");
                }));
            });
        }

        #endregion
    }
}
