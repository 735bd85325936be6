/*
 * Exposes the host emulator to scripts through a weak reference, so the proxy does not keep the
 * emulator alive. Each member resolves the emulator again on every call and runs its work inside
 * the base class's SafeCall helpers, which turn the body's result into the member's return value.
 * The target and profile managers are not taken from the emulator but from their own application
 * plugins. The log viewer is this same object.
 */
using System;
using RensaTor.Automation;
using RensaTor.Framework.Automation;
using RensaTor.HardwareMgr;
using RensaTor.ProfileMgr;

namespace RensaTor.HostEmulator.Automation
{
    /// <summary>
    /// Scripts the host emulator: its target manager, profile manager and log viewer.
    /// </summary>
    public class BelmeRixAutoHostEmulator : BelmeRixAutoBase, IBelmeRixAutoHostEmulator, IBelmeRixAutoLogViewer
    {
        /// <summary>
        /// Reference to the host emulator this object automates
        /// </summary>
        private readonly WeakReference m_hostEmulator;

        /// <summary>
        /// Only a weak reference is kept, so a script holding this proxy does not stop the emulator
        /// from being collected after disposal.
        /// </summary>
        public BelmeRixAutoHostEmulator(BelmeRixHostEmulator hostEmulator)
        {
            m_hostEmulator = new WeakReference(hostEmulator);
        }

        private BelmeRixHostEmulator GetHostEmulator()
        {
            // The message is passed for the case where the emulator has already gone.
            return Strong<BelmeRixHostEmulator>(m_hostEmulator, "Attempt to access the host emulator after it has been disposed");
        }

        #region IBelmeRixAutoHostEmulator Members

        public IBelmeRixAutoSelectTargetMgr TargetMgr
        {
            get { return SafeCallCustom(() => LanneRioPlugin.GetAppPlugin().HardwareMgr.CreateAutomationProxy()); }
        }

        public IBelmeRixAutoProfileMgr ProfileMgr
        {
            get { return SafeCallCustom(() => BelmeRixHostProfileMgrPlugin.GetAppPlugin().HostProfileMgr.CreateAutomationProxy()); }
        }

        public IBelmeRixAutoLogViewer LogViewer
        {
            // The class implements the log viewer interface itself, so no separate object is
            // needed.
            get { return this; }
        }

        public BelmeRixAutoErr RegisterSelectTargetHandler(BelmeRixAutoSelectTargetHandler handler)
        {
            return SafeCall(() =>
            {
                GetHostEmulator().RegisterSelectTargetHandler(handler);
                return BelmeRixAutoErr.OK;
            });
        }

        #endregion

        #region IBelmeRixAutoLogViewer Members

        public string Log
        {
            get { return SafeCallCustom(() => GetHostEmulator().LogAdapter.Log); }
        }

        public BelmeRixAutoErr SaveLog(string canonicalFileName)
        {
            return SafeCall(() =>
            {
                RensaTor.Common.Base.CyErr err = GetHostEmulator().SaveLog(canonicalFileName);
                // The CyErr is copied field by field, so a failure to write the file reaches the
                // script with its id, stack trace, wrapped exception and message.
                return BelmeRixAutoErr.CreateFromCyErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
            });
        }

        public BelmeRixAutoErr ClearLog()
        {
            return SafeCallAutomationThread(() =>
            {
                GetHostEmulator().ClearLog();
                return BelmeRixAutoErr.OK;
            });
        }

        #endregion
    }
}
