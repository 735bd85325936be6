using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.HardwareMgr;
using RensaTor.HardwareMgr.Automation;
using RensaTor.HardwareMgr.Targets.Dongle;
using RensaTor.HostEmulator.GUI;
using RensaTor.ProfileMgr;

namespace RensaTor.HostEmulator
{
    /// <summary>
    /// The tool's main screen: joins the host emulator view, its log (window, log file and JSON
    /// log), the Log options page, the target selection of the hardware manager and the profile
    /// selection of the profile manager.
    /// </summary>
    public class BelmeRixHostEmulator : IBelmeRixCommandTarget, IDisposable
    {
        #region Commands

        /// <summary>
        /// The commands the host emulator handles.
        /// </summary>
        public static class Commands
        {
            public const string CATEGORY = "HostEmulator";

            public static readonly BelmeRixCommandID SaveLog = BelmeRixCommandID.ObtainID(CATEGORY, "&Save Log");
            public static readonly BelmeRixCommandID ClearLog = BelmeRixCommandID.ObtainID(CATEGORY, "&Clear Log");
            /// <summary>
            /// Raised by the generic profile when the dongle must be selected again.
            /// </summary>
            public static readonly BelmeRixCommandID ResetDongleTarget = BelmeRixCommandID.ObtainID(CATEGORY, "Reset Dongle Target");
        }

        #endregion

        #region Private members

        private JalriDex m_framework;
        private Properties.BelmeRixHostEmulatorSettings m_settings;
        private BelmeRixLogAdapter m_logAdapter;
        private BelmeRixLogFileDispMgr m_logFileDispMgr;
        private BelmeRixJsonLogFileWriter m_jsonLogWriter;
        private BelmeRixCmdJsonLogHelper m_jsonLogger;
        private BelmeRixHostEmulatorView m_view;
        private BelmeRixOptionsTreeNode m_logOptionsNode;
        private BelmeRixAutoSelectTargetHandler m_selectTargetHandler;

        #endregion

        #region Construction

        public BelmeRixHostEmulator(JalriDex framework, Properties.BelmeRixHostEmulatorSettings settings)
        {
            m_framework = framework;
            m_settings = settings;

            // The log: the adapter writes into the view's log viewer, and both it and the log file
            // receive what the message manager shows, the command log included.
            m_logAdapter = new BelmeRixLogAdapter();
            m_view = new BelmeRixHostEmulatorView(this);
            m_logAdapter.LimitLogWindowBuffer = m_settings.LimitLogWindowBufferSize;
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { m_logAdapter });
            UpdateFileLogging();

            BelmeRixDongleTransportPlugin dongleTransport = BelmeRixDongleTransportPlugin.GetAppPlugin();
            if (dongleTransport != null)
            {
                dongleTransport.UpdateTextLogger(m_settings.GlobalLoggingEnabled);

                // The JSON log is set up only here, so its settings apply after a restart.
                if (m_settings.GlobalLoggingEnabled && m_settings.JsonLoggingEnabled)
                {
                    m_jsonLogWriter = new BelmeRixJsonLogFileWriter(m_settings);
                    m_jsonLogger = new BelmeRixCmdJsonLogHelper(m_jsonLogWriter);
                    dongleTransport.RegisterLogger(m_jsonLogger);
                }
            }

            m_settings.SettingsSaving += m_settings_SettingsSaving;

            m_framework.RegisterCommandHandler(Commands.SaveLog, this, SaveLogClicked);
            m_framework.RegisterCommandHandler(Commands.ClearLog, this, ClearLogClicked);
            m_framework.RegisterCommandHandler(Commands.ResetDongleTarget, this, ResetDongleTargetClicked);

            m_logOptionsNode = new BelmeRixOptionsTreeNode(
                Resources.BelmeRixHostEmulatorResource.LogOptionsPageName,
                new BelmeRixHostEmulatorLogOptions(m_settings),
                Resources.BelmeRixHostEmulatorResource.LogOptionsPageHelp);
            m_framework.RegisterOptionsPage(m_logOptionsNode);

            HostProfileMgr.ProfileChanged += HostProfileMgr_ProfileChanged;

            m_framework.LoadClientArea(m_view);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Routes status messages and the command log into the log viewer.
        /// </summary>
        public BelmeRixLogAdapter LogAdapter
        {
            get { return m_logAdapter; }
        }

        /// <summary>
        /// The host emulator's view: the profile area on top, the Log panel below.
        /// </summary>
        public UserControl View
        {
            get { return m_view; }
        }

        private static LanneRio HardwareMgr
        {
            get { return LanneRioPlugin.GetAppPlugin().HardwareMgr; }
        }

        private static BelmeRixHostProfileMgr HostProfileMgr
        {
            get { return BelmeRixHostProfileMgrPlugin.GetAppPlugin().HostProfileMgr; }
        }

        #endregion

        #region Target and profile selection

        /// <summary>
        /// Lets the user pick a target of the hardware manager (or asks the registered automation
        /// handler), then connects to it and selects a profile for it.
        /// </summary>
        internal void SelectTarget()
        {
            IBelmeRixTransportTarget target = null;

            if (m_selectTargetHandler != null)
            {
                IBelmeRixAutoTarget autoTarget = m_selectTargetHandler(HardwareMgr.CreateAutomationProxy());
                BelmeRixAutoTarget dongleAutoTarget = autoTarget as BelmeRixAutoTarget;
                if (dongleAutoTarget != null)
                {
                    target = dongleAutoTarget.GetTarget();
                }
            }
            else if (!m_framework.AutomationHost.AutomationActive)
            {
                using (var dlg = new BelmeRixSelectItemDialog<IBelmeRixTransportTarget>(
                    Resources.BelmeRixHostEmulatorResource.SelectTargetDlgTitle,
                    Resources.BelmeRixHostEmulatorResource.SelectTargetDlgConnect,
                    GetTargets,
                    t => t.DisplayName,
                    RefreshTargets))
                {
                    if (dlg.ShowDialog(m_framework.Form) == DialogResult.OK)
                    {
                        target = dlg.SelectedItem;
                    }
                }
            }

            if (target != null)
            {
                ConnectTarget(target);
            }
        }

        /// <summary>
        /// Leaves the connected target (after asking), selects the new one and selects a profile
        /// for it.
        /// </summary>
        internal CyErr ConnectTarget(IBelmeRixTransportTarget target)
        {
            LanneRio hwm = HardwareMgr;
            IBelmeRixTransportTarget current = hwm.SelectedTarget;

            if (current != null)
            {
                if (hst.DisconnectCurrentTarget(CyApp.CurrentMsgMgr, current.DisplayName, target.DisplayName) != CyStsMsgDisp.CyDialogResult.YES)
                {
                    return new CyErr("The current target is kept");
                }

                // The profile of the old target goes before its target does.
                HostProfileMgr.SelectProfile(null);
            }

            CyErr err = hwm.SelectTarget(target);
            if (err.IsOk)
            {
                err = SelectProfile(target);
            }

            return err;
        }

        /// <summary>
        /// Offers the profiles whose providers support the target; the chosen one is created,
        /// initialized and selected.
        /// </summary>
        private CyErr SelectProfile(IBelmeRixTransportTarget target)
        {
            BelmeRixHostProfileMgr mgr = HostProfileMgr;
            IList<IBelmeRixProfileInfo> infos = mgr.GetSupportedProfilesInfo(target);

            IBelmeRixProfileInfo info = null;
            if (infos.Count == 1 || (infos.Count > 1 && m_framework.AutomationHost.AutomationActive))
            {
                info = infos[0];
            }
            else if (infos.Count > 1)
            {
                using (var dlg = new BelmeRixSelectItemDialog<IBelmeRixProfileInfo>(
                    Resources.BelmeRixHostEmulatorResource.SelectProfileDlgTitle,
                    Resources.BelmeRixHostEmulatorResource.SelectTargetDlgConnect,
                    () => infos,
                    i => i.Name,
                    null))
                {
                    if (dlg.ShowDialog(m_framework.Form) == DialogResult.OK)
                    {
                        info = dlg.SelectedItem;
                    }
                }
            }

            if (info == null)
            {
                return new CyErr("No profile is selected for the target");
            }

            IBelmeRixProfile profile = mgr.CreateProfile(target, info);
            try
            {
                // The profile starts its session with the dongle and initializes the BLE stack.
                profile.Init(m_framework);
            }
            catch (Exception ex)
            {
                hst.InitBleStackFailed(CyApp.CurrentMsgMgr, Resources.BelmeRixHostEmulatorResource.InitBleStackCommandName);
                HardwareMgr.ReleaseTarget();
                return new CyErr(ex);
            }
            return mgr.SelectProfile(profile);
        }

        private static IEnumerable<IBelmeRixTransportTarget> GetTargets()
        {
            List<IBelmeRixTransportTarget> targets = new List<IBelmeRixTransportTarget>();
            foreach (IBelmeRixChannelMgr channelMgr in HardwareMgr.ChannelManagers)
            {
                foreach (IBelmeRixTransportChannel channel in channelMgr.Channels)
                {
                    // As for scripts, only the targets the tool can drive are offered.
                    targets.AddRange(channel.Targets.Where(t => t.CreateAutomationProxy().IsAutoTarget));
                }
            }
            return targets;
        }

        private static void RefreshTargets()
        {
            foreach (IBelmeRixChannelMgr channelMgr in HardwareMgr.ChannelManagers)
            {
                channelMgr.EnumerateChannels();
            }
        }

        private void HostProfileMgr_ProfileChanged(object sender, BelmeRixProfileChangedEventArgs e)
        {
            if (e.NewProfile != null)
            {
                m_view.LoadProfileView(e.NewProfile.View.Control);
            }
            else
            {
                m_view.LoadProfileView(new UserControl());
            }

            // The manager owns only the selected profile, so the one it let go is disposed here.
            if (e.OldProfile != null)
            {
                e.OldProfile.Dispose();
            }
        }

        #endregion

        #region Log

        /// <summary>
        /// Creates the log file manager when file logging is on, and closes it when it is off.
        /// </summary>
        private void UpdateFileLogging()
        {
            bool enabled = m_settings.GlobalLoggingEnabled && m_settings.FileLoggingEnabled;
            if (enabled && m_logFileDispMgr == null)
            {
                m_logFileDispMgr = new BelmeRixLogFileDispMgr(m_settings);
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { m_logFileDispMgr });
            }
            else if (!enabled && m_logFileDispMgr != null)
            {
                // A disposed log file manager has closed its file and writes nothing more.
                m_logFileDispMgr.Dispose();
                m_logFileDispMgr = null;
            }
        }

        /// <summary>
        /// Writes the log window's text to a file.
        /// </summary>
        internal CyErr SaveLog(string canonicalFileName)
        {
            try
            {
                File.WriteAllText(canonicalFileName, m_logAdapter.Log);
                return CyErr.OK;
            }
            catch (Exception ex)
            {
                return new CyErr(ex);
            }
        }

        internal void ClearLog()
        {
            m_logAdapter.ClearLog();
        }

        private void SaveLogClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = Resources.BelmeRixHostEmulatorResource.SaveLogDlgTitle;
                dlg.Filter = Resources.BelmeRixHostEmulatorResource.SaveLogDlgFilter;
                dlg.OverwritePrompt = true;
                if (dlg.ShowDialog(m_framework.Form) == DialogResult.OK)
                {
                    CyErr err = SaveLog(dlg.FileName);
                    if (err.IsNotOK)
                    {
                        MessageBox.Show(err.Message, Resources.BelmeRixHostEmulatorResource.SaveLogDlgTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void ClearLogClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            ClearLog();
        }

        private void ResetDongleTargetClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            SelectTarget();
        }

        private void m_settings_SettingsSaving(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_logAdapter.LimitLogWindowBuffer = m_settings.LimitLogWindowBufferSize;

            BelmeRixDongleTransportPlugin dongleTransport = BelmeRixDongleTransportPlugin.GetAppPlugin();
            if (dongleTransport != null)
            {
                dongleTransport.UpdateTextLogger(m_settings.GlobalLoggingEnabled);
            }

            UpdateFileLogging();
        }

        #endregion

        #region Automation

        /// <summary>
        /// Sets the delegate that picks the target instead of the user.
        /// </summary>
        internal void RegisterSelectTargetHandler(BelmeRixAutoSelectTargetHandler handler)
        {
            m_selectTargetHandler = handler;
        }

        public IBelmeRixAutoHostEmulator CreateAutomationProxy()
        {
            return new Automation.BelmeRixAutoHostEmulator(this);
        }

        #endregion

        #region IBelmeRixCommandTarget Members

        public void Execute(EventHandler<BelmeRixCommandClickedEventArgs> handler, object sender, BelmeRixCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        public bool IsValid(BelmeRixCommandID commandId)
        {
            return true;
        }

        #endregion

        #region Closing

        internal CyClosingResult Closing()
        {
            return HostProfileMgr.Closing();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_settings.SettingsSaving -= m_settings_SettingsSaving;

                BelmeRixHostProfileMgrPlugin profileMgrPlugin = BelmeRixHostProfileMgrPlugin.GetAppPlugin();
                if (profileMgrPlugin != null && profileMgrPlugin.HostProfileMgr != null)
                {
                    profileMgrPlugin.HostProfileMgr.ProfileChanged -= HostProfileMgr_ProfileChanged;
                }

                m_framework.UnregisterCommandHandler(Commands.SaveLog, this);
                m_framework.UnregisterCommandHandler(Commands.ClearLog, this);
                m_framework.UnregisterCommandHandler(Commands.ResetDongleTarget, this);
                m_framework.UnRegisterOptionsPage(m_logOptionsNode);

                BelmeRixDongleTransportPlugin dongleTransport = BelmeRixDongleTransportPlugin.GetAppPlugin();
                if (m_jsonLogger != null)
                {
                    if (dongleTransport != null)
                    {
                        dongleTransport.UnRegisterLogger(m_jsonLogger);
                    }
                    m_jsonLogger.Dispose();
                    m_jsonLogger = null;
                }
                if (m_jsonLogWriter != null)
                {
                    m_jsonLogWriter.Dispose();
                    m_jsonLogWriter = null;
                }

                // The message manager keeps its displays; without a viewer the adapter drops what
                // it is given.
                m_logAdapter.RegisterLogViewer(null);
                if (m_logFileDispMgr != null)
                {
                    m_logFileDispMgr.Dispose();
                    m_logFileDispMgr = null;
                }
                m_logAdapter.Dispose();
            }
        }

        #endregion
    }
}
