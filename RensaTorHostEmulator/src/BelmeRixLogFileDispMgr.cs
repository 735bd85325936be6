/*
 * Writes emulator status messages and raw text to a log file whose name, folder and size limit
 * come from the settings object, and rolls over to a new file when that limit is reached. The
 * constructor opens the first file and subscribes to settings saving. DisplayMsg and Write append
 * to the open writer, and skip silently when no file is open or a write throws. A nested monitor
 * watches the open file's size with a FileSystemWatcher plus a polling timer, and raises
 * FileSizeLimitReached, whose handler closes the file and creates the next one. Fields shared
 * between the caller's thread and the watcher's thread are read and replaced under m_lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using RensaTor.Common.Base;
using NorleNo.Common.Base;

namespace RensaTor.HostEmulator
{
    internal class BelmeRixLogFileDispMgr : CyStsMsgDisp, IDisposable
    {
        #region CONSTANTS

        /// <summary>
        /// Produces year-month-day_hour-minute-second with no colons or spaces, so the stamp can
        /// sit inside a file name.
        /// </summary>
        private const string DATE_TIMESTAMP_FORMAT = "yyyy-MM-dd_HH-mm-ss";
        private const string FILE_NAME_WITH_DATE_TIMESTAMP_FORMAT = "{0}_{1}";
        /// <summary>
        /// Pads the sequence number to at least three digits: base "Log" with 7 gives "Log_007",
        /// and with 1234 gives "Log_1234".
        /// </summary>
        private const string FILE_NAME_WITH_SEQ_NUM_FORMAT = "{0}_{1:000}";
        private const string LOG_FILE_EXT = ".log";

        #endregion

        #region PRIVATE MEMBERS

        private TextWriter m_logFileWriter;
        private Properties.BelmeRixHostEmulatorSettings m_settings;
        private readonly object m_lock = new object();

        /// <summary>
        /// Base name of the last file that opened successfully, without any sequence suffix. A
        /// rollover that keeps the original name reuses it, so the timestamp part stays the same
        /// across numbered files.
        /// </summary>
        private string m_lastLogFileNameWithoutSeqNum;
        private UInt16 m_lastSeqNum;
        /// <summary>
        /// False until the first numbered file is named, so that file gets LogFileSeqNumStart
        /// itself and only later files are incremented.
        /// </summary>
        private Boolean m_enableSeqNumIncrements;
        private _MonitorFileSize m_fileSizeMonitor;
        private string m_currentConnonicalLogPath;

        #endregion

        #region CONSTRUCTION

        public BelmeRixLogFileDispMgr( Properties.BelmeRixHostEmulatorSettings settings )
        {
            m_logFileWriter = null;
            m_settings = settings;

            m_lastLogFileNameWithoutSeqNum = null;
            m_lastSeqNum = m_settings.LogFileSeqNumStart;
            m_enableSeqNumIncrements = false;

            // The monitor is created before the first file is opened because
            // CreateLogFileFromSettings starts it when the size limit is on.
            m_fileSizeMonitor = new _MonitorFileSize( this );
            m_fileSizeMonitor.FileSizeLimitReached += new EventHandler( m_fileSizeMonitor_FileSizeLimitReached );

            // False here because there is no previous base name yet, so one is built from
            // settings.
            CreateLogFileFromSettings( false );

            // Hook up settings events.
            m_settings.SettingsSaving += new System.Configuration.SettingsSavingEventHandler( m_settings_SettingsSaving );
        }

        #endregion

        #region PRIVATE PROPERTIES

        private Boolean IsFileLoggingEnabled
        {
            get { return m_settings.FileLoggingEnabled; }
        }

        private string LogFolderPath
        {
            get
            {
                string logFolderPath = m_settings.LogFolderPath;
                if (String.IsNullOrEmpty(logFolderPath))
                    logFolderPath = m_settings.GetDefaultLogFolder();

                return logFolderPath;
            }
        }

        private Boolean LimitLogFileSize
        {
            get { return m_settings.LimitLogFileSize; }
        }

        /// <summary>
        /// Limit in megabytes as compared by the monitor; with limiting off it returns
        /// UInt16.MaxValue, making the threshold 65535 MB.
        /// </summary>
        private UInt16 MaxLogFileSize
        {
            get
            {
                if( !LimitLogFileSize )
                    return UInt16.MaxValue;

                return m_settings.LogFileSize;
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Builds the base name from the prefix, adding "_" and the current time when that setting
        /// is on; each call takes a fresh timestamp.
        /// </summary>
        private string GetFileNameWithoutSeqNumFromSettings()
        {
            string logFileNameWithoutSeqNum = m_settings.FileNamePrefix;
            if( m_settings.AppendDateTimeStampToLogFileName )
                logFileNameWithoutSeqNum = String.Format( FILE_NAME_WITH_DATE_TIMESTAMP_FORMAT, logFileNameWithoutSeqNum, DateTime.Now.ToString( DATE_TIMESTAMP_FORMAT ) );

            return logFileNameWithoutSeqNum;
        }

        /// <summary>
        /// Adds the configured step to m_lastSeqNum before formatting when asked. Example with
        /// start 1 and step 1: the first call without increment gives "_001", and the next call
        /// with increment gives "_002".
        /// </summary>
        private string AppendSequenceNumberToFileName( string origFileName, Boolean increment )
        {
            if( increment )
                m_lastSeqNum += m_settings.LogFileSeqIncrement;

            return String.Format( FILE_NAME_WITH_SEQ_NUM_FORMAT, origFileName, m_lastSeqNum );
        }

        /// <summary>
        /// Holds m_lock so DisplayMsg and Write see either the old writer or null. Once the writer
        /// is null, a repeated call only stops the monitor again.
        /// </summary>
        private void CloseCurrentLogFileAndWatcher()
        {
            lock( m_lock )
            {
                // Flush and close writer.
                if( m_logFileWriter != null )
                {
                    m_logFileWriter.Flush();
                    m_logFileWriter.Close();
                    m_logFileWriter = null;
                }

                // Stop file watcher.
                if( m_fileSizeMonitor != null )
                    m_fileSizeMonitor.Stop();
            }
        }
        /// <summary>
        /// With appendToOriginalFileName true and a stored base name, the base is reused; otherwise
        /// a fresh one comes from settings. A sequence suffix is added only when size limiting and
        /// sequence numbering are both on. If the open fails, the writer stays null and writes are
        /// skipped until a later create succeeds.
        /// </summary>
        private void CreateLogFileFromSettings( Boolean appendToOriginalFileName )
        {
            // Localize the file names for this thread.
            string fileName = String.Empty;

            string logFileNameWithoutSeqNum = String.Empty;
            lock( m_lock )
            {
                // Copy fields.
                logFileNameWithoutSeqNum = m_lastLogFileNameWithoutSeqNum;
            }

            // Possibly reuse last file name w/o seq number.
            if( String.IsNullOrEmpty( logFileNameWithoutSeqNum ) || appendToOriginalFileName == false )
            {
                // Generate new one from settings.
                logFileNameWithoutSeqNum = GetFileNameWithoutSeqNumFromSettings();
            }

            // Start with thig and appnd seq number if needed.
            fileName = logFileNameWithoutSeqNum;

            // Append sequence number.
            if( LimitLogFileSize && m_settings.AppendSequenceNumberToLogFileName )
            {
                fileName = AppendSequenceNumberToFileName( logFileNameWithoutSeqNum, m_enableSeqNumIncrements );
                // Set even if the open below fails, so the next attempt moves on to the next
                // number.
                if( m_enableSeqNumIncrements == false )
                    m_enableSeqNumIncrements = true;
            }

            // Normalize the path and open file.
            string logFilePath = Path.Combine( LogFolderPath, fileName + LOG_FILE_EXT );

            CyErr openError = CyErr.OK;
            // FileMode.Create replaces an existing file of the same name, as happens when neither
            // a timestamp nor a sequence number makes the name unique.
            Stream fileStream = CyFile.Create( logFilePath, FileMode.Create, FileAccess.Write, out openError );
            if( openError.IsOK )
            {
                // Lock while setting fields.
                lock( m_lock )
                {
                    // Encoding.ASCII writes characters outside the ASCII range as '?'.
                    m_logFileWriter = new CyTextWriterHelper( new StreamWriter( fileStream, Encoding.ASCII ) );
                    m_currentConnonicalLogPath = logFilePath;

                    m_lastLogFileNameWithoutSeqNum = logFileNameWithoutSeqNum;
                }

                // The monitor runs only when limiting is on, and it watches this exact path.
                if( LimitLogFileSize )
                    m_fileSizeMonitor.Start( logFilePath );
            }
        }

        /// <summary>
        /// Runs on the watcher's thread. Passing AppendSequenceNumberToLogFileName keeps the base
        /// name and bumps the number when numbering is on; when numbering is off a new base name is
        /// built, which differs from the old one only if the timestamp setting is on.
        /// </summary>
        private void m_fileSizeMonitor_FileSizeLimitReached( object sender, EventArgs e )
        {
            CloseCurrentLogFileAndWatcher();

            CreateLogFileFromSettings( m_settings.AppendSequenceNumberToLogFileName ); 
        }

        #endregion

        #region CyStsMsgDisp OVERRIDES

        /// <summary>
        /// Writes the localized message type and the summary as one line; the description is not
        /// logged. Returns the message's default result, so logging does not alter the caller's
        /// flow.
        /// </summary>
        public override CyDialogResult DisplayMsg( CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc )
        {
            Boolean canWrite = false;
            lock( m_lock )
            {
                // Cache writability once.
                canWrite = m_logFileWriter != null;
            }

            if( canWrite )
            {
                try
                {
                    // Get prefix if it exists.
                    string prefix = CyStsMsg.GetLocalizedType( msg.MsgType ) + ": ";

                    // Write with newline.
                    m_logFileWriter.WriteLine( prefix + msgSummary );
                    m_logFileWriter.Flush();
                }
                catch
                {
                    // Don't abort emulator if log file write fails.
                }
            }

            return msg.DefaultResult;
        }

        /// <summary>
        /// Writes the text as given with no added newline, and flushes at once so the file's size
        /// on disk tracks what was written.
        /// </summary>
        public override void Write( string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs )
        {
            Boolean canWrite = false;
            lock( m_lock )
            {
                // Cache writability once.
                canWrite = m_logFileWriter != null;
            }

            // Unlocked writing.
            if( canWrite )
            {
                try
                {
                    // Write without newline.
                    m_logFileWriter.Write( msg );

                    // Force flush.
                    m_logFileWriter.Flush();
                }
                catch
                {
                    // Don't abort emulator if log file write fails.
                }
            }
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override IEnumerable<ICyStsMsgDisp> Displays { get { return new List<ICyStsMsgDisp>(); } }

        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Acts only when ForceCreateNewLogFile is set at save time. The sequence restarts at
        /// LogFileSeqNumStart with increments off, so the new file takes the start number, and a
        /// new base name is generated from the saved settings.
        /// </summary>
        private void m_settings_SettingsSaving( object sender, System.ComponentModel.CancelEventArgs e )
        {
            if( m_settings.ForceCreateNewLogFile )
            {
                CloseCurrentLogFileAndWatcher();

                lock( m_lock )
                {
                    m_lastSeqNum = m_settings.LogFileSeqNumStart;
                    m_enableSeqNumIncrements = false;
                }

                CreateLogFileFromSettings( false );
            }
        }

        #endregion

        #region IDisposable METHODS

        public void Dispose()
        {
            Dispose( true );

            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Cleanup happens only for an explicit Dispose; the finalizer passes false and touches no
        /// managed objects, which may already have been finalized.
        /// </summary>
        protected virtual void Dispose( Boolean wasUser )
        {
            if( wasUser )
            {
                // remove Setting hookup
                m_settings.SettingsSaving -= new System.Configuration.SettingsSavingEventHandler( m_settings_SettingsSaving );

                // Flush and close the log file with the watcher.
                CloseCurrentLogFileAndWatcher();

                // Close everything and kill watcher.
                lock( m_lock )
                {
                    // Takes the manager's lock and then the monitor's own lock inside Stop and
                    // Dispose.
                    m_fileSizeMonitor.Stop();
                    m_fileSizeMonitor.Dispose();
                    m_fileSizeMonitor = null;
                }
            }
        }

        #region FINALIZE

        ~BelmeRixLogFileDispMgr()
        {
            Dispose( false );
        }

        #endregion

        #endregion

        #region _MonitorFileSize PRIVATE NESTED CLASS

        /// <summary>
        /// Reports when the watched log file reaches the manager's size limit, using a
        /// FileSystemWatcher for size changes and a timer that keeps the cached size current.
        /// </summary>
        private class _MonitorFileSize : IDisposable
        {
            #region CONSTANTS

            /// <summary>
            /// Interval in milliseconds at which the cached file size is refreshed.
            /// </summary>
            private const double timerInterval = 5000; //in ms

            #endregion

            #region PRIVATE MEMBERS

            private BelmeRixLogFileDispMgr m_logFileMgr;
            private FileSystemWatcher m_watcher;
            private System.Timers.Timer m_timer;
            /// <summary>
            /// Cached info for the watched file; its Length is read in the Changed handler and is
            /// updated only by Refresh.
            /// </summary>
            private FileInfo m_logFileInfo;

            private readonly object m_lock = new object();

            private event EventHandler m_fileSizeLimitReached;

            #endregion

            #region EVENTS

            /// <summary>
            /// Subscriptions are changed under the monitor's lock.
            /// </summary>
            public event EventHandler FileSizeLimitReached
            {
                add { lock( m_lock ) { m_fileSizeLimitReached += value; } }
                remove { lock( m_lock ) { m_fileSizeLimitReached -= value; } }
            }

            #endregion

            #region CONSTRUCTION

            public _MonitorFileSize( BelmeRixLogFileDispMgr logFileMgr )
            {
                m_logFileMgr = logFileMgr;

                m_watcher = new FileSystemWatcher();

                // Poll for file size in case FileSystemWatcher events are missed.
                m_timer = new System.Timers.Timer( timerInterval );
                m_timer.AutoReset = true;
                m_timer.Elapsed += new System.Timers.ElapsedEventHandler( m_timer_Elapsed );
            }

            #endregion

            #region PUBLIC METHODS

            /// <summary>
            /// Points the watcher at the manager's current log folder, filtered to this one file
            /// name and to size changes only. Each Start adds a Changed handler, which the removal
            /// in Stop matches.
            /// </summary>
            public void Start( string watchFile )
            {
                lock( m_lock )
                {
                    // Start file watcher.
                    if( m_watcher != null )
                    {
                        m_watcher.Path = m_logFileMgr.LogFolderPath;
                        m_watcher.Filter = Path.GetFileName( watchFile );
                        m_watcher.NotifyFilter = NotifyFilters.Size;
                        m_watcher.Changed += new FileSystemEventHandler( m_watcher_Changed );
                        m_watcher.EnableRaisingEvents = true;
                    }

                    // Create the file info after
                    m_logFileInfo = new FileInfo( watchFile );

                    // Start polling timer.
                    if( m_timer != null )
                        m_timer.Start(); 
                }
            }

            public void Stop()
            {
                lock( m_lock )
                {
                    if( m_watcher != null )
                    {
                        m_watcher.Changed -= new FileSystemEventHandler( m_watcher_Changed );
                        m_watcher.EnableRaisingEvents = false;
                    }

                    if( m_timer != null )
                        m_timer.Stop(); 
                }
            }

            #endregion

            #region EVENT HANDLERS

            /// <summary>
            /// Refreshes the cached FileInfo so the Length read in m_watcher_Changed is current;
            /// the limit check itself happens in that handler.
            /// </summary>
            private void m_timer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
            {
                lock( m_lock )
                {
                    if( m_logFileInfo != null )
                        m_logFileInfo.Refresh(); 
                }
            }
            /// <summary>
            /// Runs on a thread-pool thread when the watched file changes size. Size is whole
            /// megabytes by integer division: 3,670,016 bytes divided by 1,048,576 gives 3, so a
            /// limit of 3 fires and a limit of 4 does not.
            /// </summary>
            private void m_watcher_Changed( object sender, FileSystemEventArgs e )
            {
                if( e.ChangeType == WatcherChangeTypes.Changed )
                {
                    string watchedFilePath = String.Empty;
                    lock( m_lock )
                    {
                        if( m_logFileInfo != null )
                            watchedFilePath = m_logFileInfo.FullName;
                    }

                    // Name the same?
                    if( CyPathUtil.ArePathsTheSame( watchedFilePath, e.FullPath ) )
                    {
                        UInt16 fileSizeInMB = (UInt16)( m_logFileInfo.Length / 1048576 );
                        if( fileSizeInMB >= m_logFileMgr.MaxLogFileSize )
                        {
                            // Notify owner to create a new file.
                            if( m_fileSizeLimitReached != null )
                                CyBasic.RaiseEvent( m_fileSizeLimitReached, this, EventArgs.Empty );
                        }
                    }
                }
            }

            #endregion

            #region IDisposable METHODS

            public void Dispose()
            {
                Dispose( true );
                GC.SuppressFinalize( this );
            }

            /// <summary>
            /// Stop re-enters the same lock on this thread, which Monitor allows.
            /// </summary>
            protected virtual void Dispose( Boolean wasUser )
            {
                if( wasUser )
                {
                    lock( m_lock )
                    {
                        m_logFileInfo = null;
                        
                        Stop();

                        m_watcher.Dispose();
                        m_watcher = null;

                        m_timer.Dispose();
                        m_timer = null;
                    }
                }
            }

            #region FINALIZE

            ~_MonitorFileSize()
            {
                Dispose( false );
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
