using System;
using System.IO;
using System.Windows.Forms;
using RensaTor.HostEmulator.Properties;
using RensaTor.Common.Base;

namespace RensaTor.HostEmulator.GUI
{
    /// <summary>
    /// This class represents the Log Options control and is used by the BelmeRixOptionsBase class.
    /// </summary>
    public partial class BelmeRixHostEmulatorLogOptions : System.Windows.Forms.UserControl, RensaTor.Framework.IBelmeRixOptionsControl
    {     
        #region Private Fields

        /// <summary>
        /// This object is used to lock anything that needs to be thread-safe.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// The dirty handler.
        /// </summary>
        private EventHandler m_dirty;

        /// <summary>
        /// This field holds the settings
        /// </summary>
        private Properties.BelmeRixHostEmulatorSettings m_settings;

        /// <summary>
        /// Are we loading settings values?
        /// </summary>
        private bool m_loading;

        /// <summary>
        /// Holds the last valid path for the log folder
        /// </summary>
        private string m_lastValidFolderPath;

        /// <summary>
        /// This is the JSON counterpart of m_lastValidFolderPath. Validating restores it when the
        /// JSON folder path is rejected.
        /// </summary>
        private string m_lastValidJsonFolderPath;

        #endregion

        #region Events
        /// <summary>
        /// This event implements IBelmeRixOptionsControl.Dirty.
        /// </summary>
        /// <see cref="RensaTor.Framework.IBelmeRixOptionsControl.Dirty"/>
        public event EventHandler Dirty
        {
            add
            {
                // Combining delegates is a read-modify-write, so subscribe and unsubscribe share
                // the lock with IsLoading to avoid losing a handler added from another thread.
                lock (m_lock)
                {
                    m_dirty += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_dirty -= value;
                }
            }
        }

        #endregion

        #region IBelmeRixOptionsControl Implementation

        /// <summary>
        /// Implements RensaTor.Framework.IBelmeRixOptionsControl.View.
        /// </summary>
        /// <see cref="RensaTor.Framework.IBelmeRixOptionsControl.View"/>
        public Control View { get { return this; } }

        /// <summary>
        /// Implements RensaTor.Framework.IBelmeRixOptionsControl.OnApplyOk.
        /// </summary>
        /// <see cref="RensaTor.Framework.IBelmeRixOptionsControl.OnApplyOk"/>
        public void OnApplyOk()
        {
            // This check must run before the assignments below, because it compares the stored
            // settings with the controls. Once the controls are copied into the settings, the two
            // always match and the message would never show.
            if (IsJsonLogSettingsChanged())
            {
                ShowJsonChangesNotAppliedTillRestart();
            }

            // Every value is copied, including those in disabled controls. Turning a parent option
            // off does not clear the values beneath it.
            m_settings.GlobalLoggingEnabled = m_enableLogChkBox.Checked;
            m_settings.LimitLogWindowBufferSize = m_limitLogWindowBufferChkBox.Checked;
            m_settings.FileLoggingEnabled = m_enableFileLogChkBox.Checked;
            m_settings.LogFolderPath = m_logDirPathTxtBox.Text;
            // The settings store the inverse of the checkbox. Checked (custom prefix) is saved as
            // UseDefaultLogFileName = false.
            m_settings.UseDefaultLogFileName = !m_useCustomLogFileNameFormatChkBox.Checked;
            m_settings.FileNamePrefix = m_logFileNamePrefixTxtBox.Text;
            m_settings.AppendDateTimeStampToLogFileName = m_appendDateTimeChkBox.Checked;
            m_settings.LimitLogFileSize = m_logFileSizeLimitChkBox.Checked;
            // The cast fits because the designer limits this box to 1..2048.
            m_settings.LogFileSize = (ushort)m_logFileSizeLimitNumBox.Value;
            m_settings.AppendSequenceNumberToLogFileName = m_appendSeqNumChkBox.Checked;
            // The start number is stored as a ushort. The parse fits because the designer limits
            // this box to whole numbers from 0 to 65535, and the box puts other text back when it
            // loses the focus.
            m_settings.LogFileSeqNumStart = ushort.Parse(m_seqNumStartTxtBox.Text);
            // The designer sets Minimum to 1 and leaves Maximum at the NumericUpDown default of
            // 100, so the cast always fits a ushort.
            m_settings.LogFileSeqIncrement = (ushort)m_seqIncrementNumBox.Value;
            m_settings.ForceCreateNewLogFile = m_forceCreateNewLogFileChkBox.Checked;

            m_settings.AppendDateTimeStampToJsonLogFileName = m_appendDateTimeToJsonLogFileNameChkBox.Checked;
            m_settings.JsonFileNamePrefix = m_jsonLogFilePrefixTxtBox.Text;
            m_settings.JsonLogFolderPath = m_jsonLogDirPathTxtBox.Text;
            m_settings.JsonLoggingEnabled = m_enableJsonLoggingChkBox.Checked;
            m_settings.UseDefaultJsonLogFileName = !m_useCustomJsonFileNameChkBox.Checked;

            // This is the only place in this control that persists the settings. Resets done
            // through ResetSetting elsewhere stay in memory until this runs.
            m_settings.Save();
        }

        /// <summary>
        /// Implements RensaTor.Framework.IBelmeRixOptionsControl.ResetToDefaults.
        /// </summary>
        /// <see cref="RensaTor.Framework.IBelmeRixOptionsControl.ResetToDefaults"/>
        public void ResetToDefaults()
        {
            // Only the named log settings go back to their defaults. Each name must match a
            // settings property, and a setting left out here keeps its current value.
            m_settings.ResetSetting(
                "AppendDateTimeStampToLogFileName",
                "AppendSequenceNumberToLogFileName",
                "FileLoggingEnabled",
                "FileNamePrefix",
                "ForceCreateNewLogFile",
                "GlobalLoggingEnabled",
                "LimitLogWindowBufferSize",
                "LimitLogFileSize",
                "LogFileSeqIncrement",
                "LogFileSeqNumStart",
                "LogFileSize",
                "LogFolderPath",
                "UseDefaultLogFileName",
                "AppendDateTimeStampToJsonLogFileName",
                "JsonFileNamePrefix",
                "JsonLogFolderPath",
                "JsonLoggingEnabled",
                "UseDefaultJsonLogFileName");

            // The controls are refreshed from the reset values with loading suppressed, so this
            // alone raises no Dirty event. The checkbox handlers still run and update the enabled
            // states.
            UpdateControlValuesFromSettings();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Controls an internal flag that indicates if the GUI controls are
        /// being loaded from the settings.
        /// </summary>
        private bool IsLoading
        {
            get
            {
                lock (m_lock)
                {
                    return m_loading;
                }
            }

            set
            {
                lock(m_lock)
                {
                    m_loading = value;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor for the log options.
        /// </summary>
        /// <param name="settings">
        /// The settings to use for the options dialog.
        /// </param>
        internal BelmeRixHostEmulatorLogOptions(RensaTor.HostEmulator.Properties.BelmeRixHostEmulatorSettings settings )
        {
            InitializeComponent();
            m_settings = settings;
            m_loading = false;

            // The handlers are attached after InitializeComponent. The designer sets the numeric
            // box values and the start number text, and those changes would otherwise fire the
            // handlers before m_settings is in use.
            this.m_enableLogChkBox.CheckedChanged += new EventHandler(m_enableLogChkBox_CheckedChanged);
            this.m_limitLogWindowBufferChkBox.CheckedChanged += new EventHandler(m_limitLogWindowBufferChkBox_CheckedChanged);
            this.m_enableFileLogChkBox.CheckedChanged += new EventHandler(m_enableFileLogChkBox_CheckedChanged);
            this.m_useCustomLogFileNameFormatChkBox.CheckedChanged += new EventHandler(m_useDefaultLogFileNameFormatChkBox_CheckedChanged);
            this.m_logFileSizeLimitChkBox.CheckedChanged += new EventHandler(m_logFileSizeLimitChkBox_CheckedChanged);
            this.m_appendSeqNumChkBox.CheckedChanged += new EventHandler(m_appendSeqNumChkBox_CheckedChanged);
            this.m_forceCreateNewLogFileChkBox.CheckedChanged += new EventHandler(m_forceCreateNewLogFileChkBox_CheckedChanged);
            this.m_appendDateTimeChkBox.CheckedChanged += new EventHandler(m_appendDateTimeChkBox_CheckedChanged);
            this.m_logFileNamePrefixTxtBox.TextChanged += new EventHandler(m_logFileNamePrefixTxtBox_TextChanged);
            this.m_logFileSizeLimitNumBox.ValueChanged += new EventHandler(m_logFileSizeLimitNumBox_ValueChanged);
            this.m_seqIncrementNumBox.ValueChanged += new EventHandler(m_seqIncrementNumBox_ValueChanged);
            this.m_seqNumStartTxtBox.TextChanged += new EventHandler(m_seqNumStartTxtBox_TextChanged);
            this.m_enableJsonLoggingChkBox.CheckedChanged += new EventHandler(this.m_enableJsonLoggingChkBox_CheckedChanged);
            this.m_useCustomJsonFileNameChkBox.CheckedChanged += new EventHandler(this.m_useDefaultJsonFileNameChkBox_CheckedChanged);
            this.m_jsonLogDirPathTxtBox.Validating += new System.ComponentModel.CancelEventHandler(this.m_jsonLogDirPathTxtBox_Validating);
            this.m_jsonLogDirPathTxtBox.Validated += new EventHandler(this.m_jsonLogDirPathTxtBox_Validated);
            this.m_appendDateTimeToJsonLogFileNameChkBox.CheckedChanged += new EventHandler(this.m_appendDateTimeToJsonLogFileNameChkBox_CheckedChanged);
            this.m_jsonLogFilePrefixTxtBox.TextChanged += new EventHandler(this.m_jsonLogFilePrefixTxtBox_TextChanged);
        }

        #endregion
        
        #region Helpers
        /// <summary>
        /// This method will update all the GUI controls based on the loaded
        /// Properties.Settings values.
        /// </summary>
        private void UpdateControlValuesFromSettings()
        {
            // While this flag is set, StateChanged and OnDirty raise no Dirty event. The
            // CheckedChanged handlers still run, so the enabled states follow the loaded values.
            IsLoading = true;
            
            m_enableLogChkBox.Checked = m_settings.GlobalLoggingEnabled;
            m_limitLogWindowBufferChkBox.Checked = m_settings.LimitLogWindowBufferSize;
            m_enableFileLogChkBox.Checked = m_settings.FileLoggingEnabled;
            // An empty stored path shows the default folder instead, and that default also becomes
            // the revert target for validation.
            m_logDirPathTxtBox.Text = 
                (string.IsNullOrEmpty(m_settings.LogFolderPath) ? 
                    m_settings.GetDefaultLogFolder() : m_settings.LogFolderPath);

            // Store last valid folder path.
            m_lastValidFolderPath = m_logDirPathTxtBox.Text;
            
            // If this unchecks the box, its handler resets the prefix and date-time settings. That
            // reset happens before the next two lines read those settings.
            m_useCustomLogFileNameFormatChkBox.Checked = !m_settings.UseDefaultLogFileName;
            m_logFileNamePrefixTxtBox.Text = m_settings.FileNamePrefix;
            m_appendDateTimeChkBox.Checked = m_settings.AppendDateTimeStampToLogFileName;
            m_logFileSizeLimitChkBox.Checked = m_settings.LimitLogFileSize;
            // NumericUpDown.Value throws when the value is out of range, so the stored LogFileSize
            // must lie in 1..2048.
            m_logFileSizeLimitNumBox.Value = m_settings.LogFileSize;
            m_appendSeqNumChkBox.Checked = m_settings.AppendSequenceNumberToLogFileName;
            m_seqNumStartTxtBox.Text = m_settings.LogFileSeqNumStart.ToString();
            // The stored increment must lie in 1..100, the range of this box.
            m_seqIncrementNumBox.Value = m_settings.LogFileSeqIncrement;
            m_forceCreateNewLogFileChkBox.Checked = m_settings.ForceCreateNewLogFile;
            // The JSON enable box is set before the custom JSON name box, so each handler sees its
            // parent's final state.
            m_enableJsonLoggingChkBox.Checked = m_settings.JsonLoggingEnabled;
            m_jsonLogDirPathTxtBox.Text =
                (string.IsNullOrEmpty(m_settings.JsonLogFolderPath) ?
                    m_settings.GetDefaultJsonLogFolder() : m_settings.JsonLogFolderPath);
            m_lastValidJsonFolderPath = m_jsonLogDirPathTxtBox.Text;
            m_useCustomJsonFileNameChkBox.Checked = !m_settings.UseDefaultJsonLogFileName;
            m_jsonLogFilePrefixTxtBox.Text = m_settings.JsonFileNamePrefix;
            m_appendDateTimeToJsonLogFileNameChkBox.Checked = m_settings.AppendDateTimeStampToJsonLogFileName;

            IsLoading = false;
        }

        /// <summary>
        /// This method will enable/disable controls based on the enabled status of
        /// other controls.
        /// </summary>
        private void UpdateControlStatus()
        {
            // Check log window buffer CheckBox.
            this.m_limitLogWindowBufferChkBox.Enabled =
                this.m_enableLogChkBox.Checked;

            // Check file logging CheckBox.
            this.m_enableFileLogChkBox.Enabled =
                this.m_enableLogChkBox.Checked;

            // Each control below takes its parent's Enabled && Checked, so a parent must be set
            // before its children. Unchecking a top-level box disables the whole chain under it
            // even though the children keep their Checked state.
            this.m_enableJsonLoggingChkBox.Enabled =
                this.m_enableLogChkBox.Checked;

            // Check directory related controls.
            this.m_selectDirLbl.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;
            // The folder controls are enabled only while file logging is both enabled and checked.
            this.m_logDirPathTxtBox.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;
            this.m_logDirBrowseBtn.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;

            // Check user defined log file name format CheckBox.
            this.m_useCustomLogFileNameFormatChkBox.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;

            // Check log file size limit CheckBox.
            this.m_logFileSizeLimitChkBox.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;

            // Check file size label.
            this.m_fileSizeUnitLbl.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;

            // Check force create file CheckBox.
            this.m_forceCreateNewLogFileChkBox.Enabled =
                this.m_enableFileLogChkBox.Enabled && this.m_enableFileLogChkBox.Checked;

            // Check file name prefix Label and TextBox.
            this.m_fileNamePrefixLbl.Enabled =
                this.m_useCustomLogFileNameFormatChkBox.Enabled && this.m_useCustomLogFileNameFormatChkBox.Checked;
            this.m_logFileNamePrefixTxtBox.Enabled =
                this.m_useCustomLogFileNameFormatChkBox.Enabled && this.m_useCustomLogFileNameFormatChkBox.Checked;

            // Check appending data-time CheckBox.
            this.m_appendDateTimeChkBox.Enabled =
                this.m_useCustomLogFileNameFormatChkBox.Enabled && this.m_useCustomLogFileNameFormatChkBox.Checked;

            // Check appending sequence number CheckBox.
            this.m_appendSeqNumChkBox.Enabled =
                this.m_logFileSizeLimitChkBox.Enabled && this.m_logFileSizeLimitChkBox.Checked;

            // Check file size NumericBox.
            this.m_logFileSizeLimitNumBox.Enabled =
                this.m_logFileSizeLimitChkBox.Enabled && this.m_logFileSizeLimitChkBox.Checked;

            // Check sequence start Label and TextBox.
            this.m_seqStartLbl.Enabled =
                this.m_appendSeqNumChkBox.Enabled && this.m_appendSeqNumChkBox.Checked;
            // The sequence fields hang off the append sequence box, which in turn depends on the
            // size limit box. All three must be enabled and checked for these fields to be usable.
            this.m_seqNumStartTxtBox.Enabled = 
                this.m_appendSeqNumChkBox.Enabled && this.m_appendSeqNumChkBox.Checked;

            // Check sequence increment Label and NumericBox.
            this.m_seqIncrementLbl.Enabled =
                this.m_appendSeqNumChkBox.Enabled && this.m_appendSeqNumChkBox.Checked;
            this.m_seqIncrementNumBox.Enabled =
                this.m_appendSeqNumChkBox.Enabled && this.m_appendSeqNumChkBox.Checked;
            // The JSON branch depends on m_enableJsonLoggingChkBox, whose Enabled value was set
            // from the global logging box above.
            this.m_jsonLogFolderPathLbl.Enabled =
                this.m_enableJsonLoggingChkBox.Enabled && this.m_enableJsonLoggingChkBox.Checked;
            this.m_jsonLogDirPathTxtBox.Enabled =
                this.m_enableJsonLoggingChkBox.Enabled && this.m_enableJsonLoggingChkBox.Checked;
            this.m_jsonLogDirBrowseBtn.Enabled =
                this.m_enableJsonLoggingChkBox.Enabled && this.m_enableJsonLoggingChkBox.Checked;
            this.m_useCustomJsonFileNameChkBox.Enabled =
                this.m_enableJsonLoggingChkBox.Enabled && this.m_enableJsonLoggingChkBox.Checked;
            this.m_jsonLogFilePrefixLbl.Enabled =
                this.m_useCustomJsonFileNameChkBox.Enabled && this.m_useCustomJsonFileNameChkBox.Checked;
            this.m_jsonLogFilePrefixTxtBox.Enabled =
                this.m_useCustomJsonFileNameChkBox.Enabled && this.m_useCustomJsonFileNameChkBox.Checked;
            this.m_appendDateTimeToJsonLogFileNameChkBox.Enabled =
                this.m_useCustomJsonFileNameChkBox.Enabled && this.m_useCustomJsonFileNameChkBox.Checked;
        }

        /// <summary>
        /// This changes only the in-memory settings. The change is persisted only when OnApplyOk
        /// calls Save.
        /// </summary>
        private void ResetLogFilenameToDefault()
        {
            m_settings.ResetSetting(
                "FileNamePrefix",
                "AppendDateTimeStampToLogFileName");
        }

        /// <summary>
        /// Setting these controls fires their change handlers, which mark the page dirty unless it
        /// is loading.
        /// </summary>
        private void UpdateLogFilenameUIFromSettings()
        {
            m_logFileNamePrefixTxtBox.Text = m_settings.FileNamePrefix;
            m_appendDateTimeChkBox.Checked = m_settings.AppendDateTimeStampToLogFileName;
        }

        private void ResetJsonLogFilenameToDefault()
        {
            m_settings.ResetSetting(
                "JsonFileNamePrefix",
                "AppendDateTimeStampToJsonLogFileName");
        }

        private void UpdateJsonLogFilenameUIFromSettings()
        {
            m_jsonLogFilePrefixTxtBox.Text = m_settings.JsonFileNamePrefix;
            m_appendDateTimeToJsonLogFileNameChkBox.Checked = m_settings.AppendDateTimeStampToJsonLogFileName;
        }

        private void ShowJsonChangesNotAppliedTillRestart()
        {
            MessageBox.Show(
                    Resources.BelmeRixHostEmulatorResource.JsonSettingsChangedMsg,
                    Resources.BelmeRixHostEmulatorResource.JsonSettingsChangedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
        }

        /// <summary>
        /// The settings hold UseDefault while the box shows "custom", so equal values here mean the
        /// choice differs.
        /// </summary>
        private bool IsJsonLogSettingsChanged()
        {
            if ((m_settings.JsonLoggingEnabled != m_enableJsonLoggingChkBox.Checked) ||
               !(m_settings.JsonLogFolderPath.Equals(m_jsonLogDirPathTxtBox.Text)) ||
               (m_settings.UseDefaultJsonLogFileName == m_useCustomJsonFileNameChkBox.Checked) ||
               (m_settings.UseDefaultJsonLogFileName == m_useCustomJsonFileNameChkBox.Checked))
            {
                return true;
            }

            // The prefix and date-time are compared only for a custom name. Unchecking the box
            // resets both to their defaults.
            if (m_useCustomJsonFileNameChkBox.Checked)
            {
                if(!(m_settings.JsonFileNamePrefix.Equals(m_jsonLogFilePrefixTxtBox.Text)) ||
                    (m_settings.AppendDateTimeStampToJsonLogFileName != m_appendDateTimeToJsonLogFileNameChkBox.Checked))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Loads the control values from the settings when the control is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The controls are filled before base.OnLoad, so Load subscribers see the loaded
            // values.
            UpdateControlValuesFromSettings();
            base.OnLoad(e);
        }

        /// <summary>
        /// Callback when there is a checked state change in a control.
        /// </summary>
        /// <param name="sender">
        /// The object that sent this handler.
        /// </param>
        /// <param name="e">
        /// Event information.
        /// </param>
        private void StateChanged( object sender, EventArgs e )
        {
            // Changes made while settings are being loaded are not user edits and must not mark
            // the page dirty.
            if( !this.m_loading )
            {
                // Update everything
                this.OnDirty( e );
            }
        }

        /// <summary>
        /// This method raises the Dirty event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnDirty( EventArgs e )
        {
            if( !IsLoading )
            {
                this.m_dirty.RaiseEvent( this, e );
            }
        }

        /// <summary>
        /// This method is called when the append sequence number CheckBox is clicked.
        /// </summary>
        private void m_appendSeqNumChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the limit log file size CheckBox is clicked.
        /// </summary>
        private void m_logFileSizeLimitChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the user defined log file name format is clicked.
        /// </summary>
        private void m_useDefaultLogFileNameFormatChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            if (m_useCustomLogFileNameFormatChkBox.Checked == false)
            {
                ResetLogFilenameToDefault();
                UpdateLogFilenameUIFromSettings();
            }
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the enable automatic logging CheckBox is clicked.
        /// </summary>
        private void m_enableFileLogChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the enable logging CheckBox is clicked.
        /// </summary>
        private void m_enableLogChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the limit log window buffer CheckBox is clicked.
        /// </summary>
        private void m_limitLogWindowBufferChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the force create file CheckBox is clicked.
        /// </summary>
        private void m_forceCreateNewLogFileChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the log folder Browse button is
        /// clicked.
        /// </summary>
        private void m_logDirBrowseBtn_Click( object sender, EventArgs e )
        {
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                folderDlg.Description = Resources.BelmeRixHostEmulatorResource.LogDirBrowseDlgTitle;
                folderDlg.ShowNewFolderButton = true;
                // The dialog opens at the current folder only when that folder exists. Otherwise
                // it keeps its own default start.
                if(Directory.Exists(m_logDirPathTxtBox.Text))
                {
                    folderDlg.SelectedPath = m_logDirPathTxtBox.Text;
                }
                // Cancelling the dialog leaves the path and the dirty state unchanged.
                if(DialogResult.OK == folderDlg.ShowDialog())
                {
                    m_logDirPathTxtBox.Text = folderDlg.SelectedPath;
                    // The path box is read-only and its TextChanged is not hooked, so the browse
                    // button must raise the change itself.
                    this.StateChanged( this, EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// This method is called when the log folder Browse path textbox is validated.
        /// </summary>
        private void m_logDirPathTxtBox_Validated( object sender, EventArgs e )
        {
            m_lastValidFolderPath = m_logDirPathTxtBox.Text;
            StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the log folder Browse path textbox is being validated.
        /// </summary>
        private void m_logDirPathTxtBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // This text is built from the path box and a validation message, and it ends with a
            // fixed message appended after the formatted part.
            CyErr isPathValid = CyDirectory.IsValidPath(m_logDirPathTxtBox.Text);
            if (isPathValid.IsNotOK)
            {
                MessageBox.Show(
                    string.Format(Resources.BelmeRixHostEmulatorResource.InvalidLogFolderPathMsgFormat,
                    m_logDirPathTxtBox.Text, isPathValid.Message) + Resources.BelmeRixHostEmulatorResource.InvalidLogFolderPathMsg,
                    Resources.BelmeRixHostEmulatorResource.InvalidLogFolderMsgTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Cancel control validation event. The focus won't leave this control.
                e.Cancel = true;

                // Revert back to last stored folder path.
                m_logDirPathTxtBox.Text = m_lastValidFolderPath;                
            }
        }

        /// <summary>
        /// This method is called when the log folder Browse path textbox is validated.
        /// </summary>
        private void m_jsonLogDirPathTxtBox_Validated(object sender, EventArgs e)
        {
            // Validated fires only when Validating did not cancel, so only accepted paths become
            // the revert target.
            m_lastValidJsonFolderPath = m_jsonLogDirPathTxtBox.Text;
            this.StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the log folder Browse path textbox is being validated.
        /// </summary>
        private void m_jsonLogDirPathTxtBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On a rejected path, cancelling keeps the focus in the box and the text reverts to
            // the last accepted path.
            CyErr isPathValid = CyDirectory.IsValidPath(m_jsonLogDirPathTxtBox.Text);
            if (isPathValid.IsNotOK)
            {
                MessageBox.Show(
                    string.Format(Resources.BelmeRixHostEmulatorResource.InvalidLogFolderPathMsgFormat,
                    m_jsonLogDirPathTxtBox.Text, isPathValid.Message) + Resources.BelmeRixHostEmulatorResource.InvalidLogFolderPathMsg,
                    Resources.BelmeRixHostEmulatorResource.InvalidLogFolderMsgTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Cancel control validation event. The focus won't leave this control.
                e.Cancel = true;

                // Revert back to last stored folder path.
                m_jsonLogDirPathTxtBox.Text = m_lastValidJsonFolderPath;

            }
        }

        /// <summary>
        /// This handler is attached to m_useCustomJsonFileNameChkBox. Unchecking it resets the JSON
        /// prefix and date-time in the settings right away, before Apply.
        /// </summary>
        private void m_useDefaultJsonFileNameChkBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateControlStatus();
            // The enabled states are updated first, so the prefix controls are already disabled
            // when the reset values are written into them.
            if (m_useCustomJsonFileNameChkBox.Checked == false)
            {
                ResetJsonLogFilenameToDefault();
                UpdateJsonLogFilenameUIFromSettings();
            }
            this.StateChanged(this, EventArgs.Empty);
        }

        private void m_enableJsonLoggingChkBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateControlStatus();
            this.StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This mirrors the log folder browse button, using the JSON path box and the same dialog
        /// title.
        /// </summary>
        private void m_jsonLogDirBrowseBtn_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
                folderDlg.Description = Resources.BelmeRixHostEmulatorResource.LogDirBrowseDlgTitle;
                folderDlg.ShowNewFolderButton = true;
                if (Directory.Exists(m_jsonLogDirPathTxtBox.Text))
                {
                    folderDlg.SelectedPath = m_jsonLogDirPathTxtBox.Text;
                }
                if (DialogResult.OK == folderDlg.ShowDialog())
                {
                    m_jsonLogDirPathTxtBox.Text = folderDlg.SelectedPath;
                    this.StateChanged(this, EventArgs.Empty);
                }
            }
        }

        private void m_appendDateTimeToJsonLogFileNameChkBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateControlStatus();
            this.StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the append datetime CheckBox is clicked.
        /// </summary>
        private void m_appendDateTimeChkBox_CheckedChanged( object sender, EventArgs e )
        {
            this.UpdateControlStatus();
            this.StateChanged( this, EventArgs.Empty );
        }

        private void m_jsonLogFilePrefixTxtBox_TextChanged(object sender, EventArgs e)
        {
            this.StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the log file name prefix TextBox text is changed.
        /// </summary>
        private void m_logFileNamePrefixTxtBox_TextChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the sequence number start TextBox text is changed.
        /// </summary>
        private void m_seqNumStartTxtBox_TextChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the sequence number increment value is changed.
        /// </summary>
        private void m_seqIncrementNumBox_ValueChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// This method is called when the log file size limit value is changed.
        /// </summary>
        private void m_logFileSizeLimitNumBox_ValueChanged( object sender, EventArgs e )
        {
            this.StateChanged( this, EventArgs.Empty );
        }
        #endregion
    }
}
