using Action = RensaTor.Common.Compatibility.Net20.Action;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using RensaTor.Common.Utilities;
using RensaTor.Common.Base;
using RensaTor.Common;
using RensaTor.GUI.Controls;

namespace RensaTor.Framework
{
    /// <summary>
    /// The main window which follows complete MMI.
    /// </summary>
    public partial class RensaTorForm : Form
    {

        #region Installing clipboard (winapi) com interface
        /// <summary>
        /// Clipboard viewer function
        /// </summary>
        /// <param name="hWndNewViewer">HANLDE. The window handle of new clipboard viewer.</param>
        /// <returns>nextviewer of the chain</returns>
        [DllImport("User32.dll", SetLastError = true)]
        protected extern static IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        /// <summary>
        /// Changes to the chain
        /// </summary>
        /// <param name="hWndRemove">HANDLE. The window handle of window being removed form chain.</param>
        /// <param name="hWndNewNext">HANDLE.  The window handle of next window after removed one.</param>
        /// <returns>success or not</returns>
        [System.Runtime.InteropServices.DllImport("User32.dll", SetLastError = true)]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        /// <summary>
        /// Sends specified message to window.
        /// </summary>
        /// <param name="hwnd">HANDLE. Handle of window receiving message.</param>
        /// <param name="wMsg">UINT. The message to be sent.</param>
        /// <param name="wParam">WPARAM. Additional message-specific information.</param>
        /// <param name="lParam">LPARAM. Additional message-specific information.</param>
        /// <returns>LRESULT. The return value specifies the result of the message processing; 
        /// it depends on the message.
        /// </returns>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);
        #endregion Installing clipboard (winapi) com interface



        #region Progress Bar Notification

        /// <summary>
        /// This is the only priority level used for queued progress updates.
        /// </summary>
        private const int PROGRESS_BAR_UPDATE_LEVEL = 0;

        #endregion Progress Bar Notification

        private readonly object m_lock = new object();

        private BelmeRixPrioritySyncQueue<int, object> m_progressBarQueue;
        private bool m_isDisposed = false;
        private BackgroundWorker m_progressUpdateWorker;

        private IntPtr m_nextClipboardViewer;
        private event EventHandler m_clipboardContentsChanged;
        /// <summary>
        /// This event fires when data copied to clipboard changes.
        /// </summary>
        public event EventHandler ClipboardContentsChanged
        {
            add { lock (m_lock) m_clipboardContentsChanged += value; }
            remove { lock (m_lock) m_clipboardContentsChanged -= value; }
        }
        /// <summary>
        /// Raise the <see cref="E:ClipboardContentsChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> 
        /// instance containing the event data.
        /// </param>
        protected virtual void OnClipbaordContentsChanged(EventArgs e)
        {
            m_clipboardContentsChanged.RaiseEvent(this, e, m_lock);
        }



        private bool m_loaded = false;
        private EventHandler m_formLoadComplete;
        /// <summary>
        /// Occurs when form loads completely.
        /// </summary>
        public event EventHandler FormLoadComplete
        {
            add { lock (m_lock) m_formLoadComplete += value; }
            remove { lock (m_lock) m_formLoadComplete -= value; }
        }
        /// <summary>
        /// Raises the form load complete signal.
        /// </summary>
        protected virtual void OnFormLoaded()
        {
            // The null check skips raising when there are no subscribers.
            if (m_formLoadComplete != null) m_formLoadComplete(this, EventArgs.Empty);
        }

        /// <summary>
        /// Flag to check if form load complete event notification has been made or not.
        /// </summary>
        private bool m_isFormLoadedNotified = false;

        #region Help Provider

        /// <summary>
        /// Help Provider which can be used to decide upon current frame's 
        /// help for intercept help requests.
        /// </summary>
        protected CyApp.CyHelpProvider m_helpProvider = null;
        /// <summary>
        /// Gets or sets the help provider.
        /// </summary>
        /// <value>The help provider.</value>
        public CyApp.CyHelpProvider HelpProvider
        {
            get { return m_helpProvider; }
            set { m_helpProvider = value; }
        }


        private event EventHandler<HelpEventArgs> m_interceptHelpRequested;
        /// <summary>
        /// This event fires when help is requested before calling OnHelpRequested.
        /// </summary>
        public event EventHandler<HelpEventArgs> InterceptHelpRequested
        {
            add { lock(m_lock) m_interceptHelpRequested += value; }
            remove { lock (m_lock) m_interceptHelpRequested -= value; }
        }
        /// <summary>
        /// Raise the <see cref="E:InterceptHelpRequested"/> event.
        /// </summary>
        /// <param name="e">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        protected virtual void OnInterceptHelpRequested(HelpEventArgs e)
        {
            m_interceptHelpRequested.RaiseEvent(this, e);
        }


        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.HelpRequested"/> event.
        /// </summary>
        /// <param name="hevent">A <see cref="T:System.Windows.Forms.HelpEventArgs"/> that contains the event data.</param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // InterceptHelpRequested subscribers run before the base class raises HelpRequested,
            // so they see each request first.
            OnInterceptHelpRequested(hevent);
            base.OnHelpRequested(hevent);
        }

        #endregion Help Provider


        /// <summary>
        /// Gets the settings to save between application launches.
        /// </summary>
        /// <value>The smart form settings.</value>
        private Properties.RensaTorFormSettings SmartFormSettings
        {
            get
            {
                return CyApp.AquireSettings<Properties.RensaTorFormSettings>();
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RensaTorForm"/> class.
        /// </summary>
        public RensaTorForm()
        {
            InitializeComponent();

            // CreateControl forces the window handle to exist, because SetClipboardViewer below
            // needs this.Handle while still in the constructor.
            this.CreateControl();
            this.SuspendLayout();

            m_progressBarQueue = new BelmeRixPrioritySyncQueue<int, object>();
            m_progressUpdateWorker = new BackgroundWorker();
            m_progressUpdateWorker.WorkerReportsProgress = true;
            m_progressUpdateWorker.WorkerSupportsCancellation = true;
            m_progressUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(m_progressUpdateWorker_ProgressChanged);
            m_progressUpdateWorker.DoWork += new DoWorkEventHandler(m_progressUpdateWorker_DoWork);
            m_progressUpdateWorker.RunWorkerAsync();

            // The returned handle is the next viewer in the chain. It is kept for forwarding
            // messages and for ChangeClipboardChain in Dispose.
            m_nextClipboardViewer = SetClipboardViewer(this.Handle);

            if (SmartFormSettings.FreshStart)
            {
                var area = Screen.PrimaryScreen.WorkingArea;
                // On a fresh start the window takes two thirds of the primary working area and is
                // offset by a quarter of that size, which centres it. For a 1920x1040 area the
                // size is 1280x693 at (320, 173), leaving 320 pixels on each side.
                Bounds = Rectangle.Round(new RectangleF(area.Width * m_ratio / 4, area.Height * m_ratio / 4, area.Width * m_ratio, area.Height * m_ratio));
                // The computed bounds are stored at once, so the saved settings hold a usable
                // position even if the user never moves or resizes the window.
                SmartFormSettings.Bounds = this.Bounds;
            }
            else
            {
                Bounds = SmartFormSettings.Bounds.GetPreferredBounds();
            }
            this.ResumeLayout();

            // The window state is applied after ResumeLayout and after Bounds, so the normal
            // bounds are in place when a maximized state is restored.
            WindowState = SmartFormSettings.WindowState;
            // FreshStart is cleared so later launches restore the saved bounds instead of
            // recomputing them.
            SmartFormSettings.FreshStart = false;
        }

        /// <summary>
        /// The fraction of the working area used for the first-run window size.
        /// </summary>
        private const float m_ratio = 0.6666667f;

        /// <summary>
        /// Raises the <see cref="E:Closed"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // A minimized state is saved as Normal, so the next launch never starts hidden in the
            // taskbar.
            SmartFormSettings.WindowState = this.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : this.WindowState;
            base.OnClosed(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.LocationChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Bounds are saved only after Load and only in the Normal state. This keeps the
            // constructor's own Bounds assignment and maximized or minimized sizes out of the
            // settings.
            if (m_loaded && WindowState == FormWindowState.Normal)
            {
                SmartFormSettings.Bounds = this.Bounds;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetForegroundWindow(this.Handle);
            // m_loaded is set last, so resize and move events raised while loading do not
            // overwrite the saved bounds.
            m_loaded = true;
        }

        /// <summary>
        /// Imports to bring window to foreground.
        /// </summary>
        /// <param name="hWnd">The handle of window to focus.</param>
        /// <returns>True for success, false otherwise.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Same rule as OnLocationChanged, so only the restored (normal) size is remembered.
            if (m_loaded && WindowState == FormWindowState.Normal)
            {
                SmartFormSettings.Bounds = this.Bounds;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that 
        /// contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // FormLoadComplete is raised once, on the first paint after Load, when the window is
            // actually visible rather than merely loaded.
            if (m_loaded && !m_isFormLoadedNotified)
            {
                m_isFormLoadedNotified = true;
                OnFormLoaded();
            }
        }

        #region Clipboard Viewer Logic

        /// <summary>
        /// Overridden. Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
        protected override void WndProc(ref Message m)
        {
            // This form is one link in the Windows clipboard viewer chain, so both clipboard
            // messages must reach the next viewer, or the windows after this one stop being
            // notified.
            switch (m.Msg)
            {
                case 0x0308:        // WM_DRAWCLIPBOARD - the contents of the Clipboard 
                                    // has changed so invoke ClipboardContentsChanged event;
                    OnClipbaordContentsChanged(EventArgs.Empty);
                    // WM_DRAWCLIPBOARD is forwarded after our own subscribers run, so the rest of
                    // the chain still sees every clipboard change.
                    SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    break;
                // When the window removed from the chain is our direct successor, its own
                // successor in LParam becomes our next viewer. Otherwise the message is passed
                // down the chain so the window that links to the removed one can splice it out.
                case 0x030D:        // WM_CHANGECBCHAIN - Someone removes window 
                                    // from clipboard viewer chain
                    if (m.WParam == m_nextClipboardViewer)
                        m_nextClipboardViewer = m.LParam;
                    else
                        SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #endregion Clipboard Viewer Logic


        /// <summary>
        /// Loads the client area with specified user control.
        /// </summary>
        /// <param name="client">User control conatining actual code.</param>
        internal void LoadClientArea(UserControl client)
        {
            // Any previous client is removed so the work area hosts a single view at a time. Clear
            // does not dispose the removed controls.
            if (panelMainWorkArea.Controls.Count > 0) panelMainWorkArea.Controls.Clear();
            panelMainWorkArea.Controls.Add(client);
            // Fill docking makes the client track the work area as the window resizes.
            client.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Gets the main tool bar of the application.
        /// </summary>
        internal BelmeRixToolStrip MainToolBar { get { return m_mainToolStrip; } }

        /// <summary>
        /// Gets the main menu bar of the application.
        /// </summary>
        internal BelmeRixMenuStrip MainMenuBar { get { return m_mainMenuStrip; } }
        #region Progress Bar Handling

        internal void UpdateProgressbar(BelmeRixReportProgressInfo info)
        {
            if (info != null)
            {
                // Every progress update goes in at the same priority level, and null infos are
                // dropped before they reach the queue.
                m_progressBarQueue.Enqueue(PROGRESS_BAR_UPDATE_LEVEL, info);
            }
        }

        void m_progressUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            object data = null;
            // This loop runs on the worker thread until CancelAsync is called from Dispose. Each
            // dequeued item is handed to ReportProgress, so the UI is touched only in
            // ProgressChanged, on the thread that started the worker.
            while (!m_progressUpdateWorker.CancellationPending)
            {
                // Cancellation is checked again after the dequeue, so no progress is reported once
                // Dispose has begun tearing the form down.
                if ((data = m_progressBarQueue.Dequeue()) != null && !m_progressUpdateWorker.CancellationPending)
                {
                    m_progressUpdateWorker.ReportProgress(1, data);
                }
            }
        }

        void m_progressUpdateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // GUI may break due to repainting on disposed object causing handle not found exception.
            if (this.IsDisposed) return;

            Action action = null;

            // Only BelmeRixReportProgressInfo payloads update the status strip; any other queued
            // object is ignored.
            if (e.UserState is BelmeRixReportProgressInfo)
            {
                lock (m_progressUpdateWorker)
                {
                    action = action ?? delegate()
                    {
                        var progress = e.UserState as BelmeRixReportProgressInfo;
                        m_mainProgressbar.Visible = progress.IsProgressbarVisible;
                        m_statusLabel.Text = progress.Label;

                        // A position above 100 switches the bar to marquee to show indeterminate
                        // progress. Otherwise the position is used as the bar value, so it must
                        // fall within the bar's range.
                        if (progress.ProgressbarPosition > 100)
                        {
                            m_mainProgressbar.Style = ProgressBarStyle.Marquee;
                        }
                        else
                        {
                            m_mainProgressbar.Style = ProgressBarStyle.Continuous;
                            m_mainProgressbar.Value = progress.ProgressbarPosition;
                        }

                        // The status strip is refreshed at once so the label and bar repaint even
                        // while the UI thread stays busy.
                        this.belmeRixStatusStrip1.Refresh();
                    };
                    // The update runs through ExceptionSafeCall rather than being invoked
                    // directly.
                    MelreLinUtils.ExceptionSafeCall(action);
                }
            }
        }

        #endregion Progress Bar Handling
    
    }
}
