/*
 * Batches command log text on a background worker and passes each batch to the shared logging
 * utility. Messages taken from a synchronized queue are appended to a batch of up to 20 entries. A
 * batch is published when it is full or when a pass takes nothing from a timed poll. Publishing
 * goes through ReportProgress, whose handler writes the batch and signals an event that the worker
 * waits on. The loop ends once cancellation is requested or the disposed flag is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Attributes

        /// <summary>
        /// Per-command logging actions, keyed by the command's runtime Type.
        /// </summary>
        private Dictionary<Type, Action<BelmeRixProtocolCmdBase>> m_cmdLogHandlers;
        private BelmeRixSyncQueue<string> m_logMsgQueue;
        private BackgroundWorker m_logPublisher;
        /// <summary>
        /// Signalled by the progress handler once a batch is written. The worker waits on it before
        /// starting the next batch.
        /// </summary>
        private AutoResetEvent m_logPublisherSync;
        /// <summary>
        /// Guards m_disposed and m_logEnabled, which the worker thread reads while other threads
        /// may set them.
        /// </summary>
        private readonly object m_lock = new object();
        private bool m_collateLogs;
        private StringBuilder m_logCollator;
        private bool m_logEnabled;
        private bool m_disposed;
        private string m_latchedTime;

        #endregion

        #region Constants

        private const char SPLIT_CHAR = ' ';
        private const string LOG_DISPLAY_FORMAT = "[{0}] : {1}";
        private const string TAB_SPACE = "\t";
        public const string SET_LOG_LEVEL_CMD_LINE_ARG = "-.setCmdLogLevel";
        public const LogLevel DEFAULT_LOG_LEVEL = LogLevel.LEVEL_1;
        /// <summary>
        /// A 24-hour clock with milliseconds, for example 14:05:09:042.
        /// </summary>
        private const string LOG_TIME_STAMP_FORMAT = "HH:mm:ss:fff";

        #endregion

        #region Public Properties and Functions

        public LogLevel Level
        {
            get;
            set;
        }
        #endregion

        #region Private Variables

        private NorleNo.Common.Base.CyStsMsgMgr MessageMgr
        {
            get
            {
                // Fetched from the current application on each access rather than cached.
                return CyApp.GetCurrentApp().MessageManager;
            }
        }

        private bool IsDisposed
        {
            get
            {
                bool disposed = false;
                lock (m_lock)
                {
                    disposed = m_disposed;
                }
                return disposed;
            }
        }

        public bool LogEnabled
        {
            get
            {
                bool flag;

                lock (m_lock)
                {
                    flag = m_logEnabled;
                }
                return flag;
            }
            set
            {
                lock (m_lock)
                {
                    m_logEnabled = value;
                }
            }
        }
        #endregion

        #region Constructor

        public BelmeRixCmdLogHelper()
            : this(DEFAULT_LOG_LEVEL)
        {

        }
        /// <summary>
        /// Constructor to instantiate BelmeRixCmdLogHelper
        /// </summary>
        /// <param name="level">Set the logging level via this constructor</param>
        public BelmeRixCmdLogHelper(LogLevel level)
        {
            this.Level = level;
            m_cmdLogHandlers = new Dictionary<Type, Action<BelmeRixProtocolCmdBase>>();
            m_logMsgQueue = new BelmeRixSyncQueue<string>();
            m_logPublisher = new BackgroundWorker();
            m_logPublisher.WorkerReportsProgress = true;
            m_logPublisher.WorkerSupportsCancellation = true;
            m_logPublisher.ProgressChanged += new ProgressChangedEventHandler(m_logPublisher_ProgressChanged);
            m_logPublisher.DoWork += new DoWorkEventHandler(m_logPublisher_DoWork);

            m_disposed = false;
            m_collateLogs = true;
            m_logCollator = new StringBuilder();

            RegisterLogHandlers();

            // The worker waits on this event after each batch, so it is created before
            // RunWorkerAsync starts the worker.
            m_logPublisherSync = new AutoResetEvent(false);
            m_logPublisher.RunWorkerAsync();
        }

        private void m_logPublisher_DoWork(object sender, DoWorkEventArgs e)
        {
            // Counts down consecutive empty 50 ms polls. After five misses in a row, the next pass
            // calls Dequeue instead of polling.
            const int waitTime = 5;
            int waitTimeoutMilliseconds = waitTime;
            string msg = string.Empty;
            StringBuilder collatedLog = new StringBuilder();
            int logEntriesBeforeCollating = 20;
            while (!m_logPublisher.CancellationPending && !IsDisposed)
            {
                bool collated = false;
                if (waitTimeoutMilliseconds == 0)
                {
                    msg = m_logMsgQueue.Dequeue();
                    collatedLog.Append(msg);
                    --logEntriesBeforeCollating;
                    waitTimeoutMilliseconds = waitTime;
                }
                else
                {
                    // Example: three queued messages are taken on three passes, leaving the count
                    // at 17. The fourth poll times out, so those three are published as one batch
                    // and the count returns to 20.
                    collated = m_logMsgQueue.TryDequeue(out msg, 50);
                    if (collated)
                    {
                        collatedLog.Append(msg);
                        waitTimeoutMilliseconds = waitTime;
                        --logEntriesBeforeCollating;
                    }
                    else
                    {
                        --waitTimeoutMilliseconds;
                    }
                }

                // A batch is published when 20 entries are collected or when this pass took
                // nothing from a timed poll. The check for fewer than 20 remaining skips empty
                // batches.
                if (logEntriesBeforeCollating == 0 ||
                    (!collated && !m_logPublisher.CancellationPending && !IsDisposed))
                {
                    if (logEntriesBeforeCollating < 20)
                    {
                        m_logPublisher.ReportProgress(1, collatedLog);
                        // Pauses the worker for up to one second until the handler signals. The
                        // builder is then replaced rather than cleared, so the handler keeps the
                        // full text even if this wait times out.
                        m_logPublisherSync.WaitOne(1000);
                        logEntriesBeforeCollating = 20; //Reset the number of entries that go in the collated log
                        collatedLog = new StringBuilder();
                    }
                }
            }

        }

        private void m_logPublisher_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is the batch builder that DoWork passed to ReportProgress.
            StringBuilder logBuffer = (StringBuilder)e.UserState;
            MelreLinUtils.LogMessage(new string[] { logBuffer.ToString() });
            // Releases the worker, which is waiting in DoWork.
            m_logPublisherSync.Set();
        }
        #endregion
    }
}
