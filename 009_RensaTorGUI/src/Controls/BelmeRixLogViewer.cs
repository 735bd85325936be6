using System;
using System.Text;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Shows a text log. Text may be appended from any thread: it is kept in a buffer under a lock
    /// and shown on the control's own thread.
    /// </summary>
    public class BelmeRixLogViewer : UserControl, IBelmeRixLogViewer
    {
        /// <summary>
        /// Number of characters kept while LimitBuffer is set; older text is dropped first, down
        /// to three quarters of the limit, so that the text box is rebuilt only now and then.
        /// </summary>
        private const int BUFFER_LIMIT = 1024 * 1024;
        private const int BUFFER_KEEP = BUFFER_LIMIT / 4 * 3;

        private readonly object m_lock = new object();
        private readonly StringBuilder m_buffer = new StringBuilder();
        private readonly TextBox m_textBox;
        private bool m_limitBuffer = true;

        /// <summary>
        /// Text appended since the text box was last brought up to date.
        /// </summary>
        private readonly StringBuilder m_pending = new StringBuilder();
        private bool m_refreshAll;
        private bool m_updateQueued;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixLogViewer"/> class.
        /// </summary>
        public BelmeRixLogViewer()
        {
            m_textBox = new TextBox();
            m_textBox.Multiline = true;
            m_textBox.ReadOnly = true;
            m_textBox.ScrollBars = ScrollBars.Vertical;
            m_textBox.WordWrap = true;
            m_textBox.BackColor = System.Drawing.SystemColors.Window;
            m_textBox.Dock = DockStyle.Fill;
            m_textBox.MaxLength = 0;

            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(TorvoNoControlsResource.Copy, null, delegate { m_textBox.Copy(); });
            menu.Items.Add(TorvoNoControlsResource.SelectAll, null, delegate { m_textBox.SelectAll(); });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(TorvoNoControlsResource.ClearLog, null, delegate { ClearLog(); });
            m_textBox.ContextMenuStrip = menu;

            this.Controls.Add(m_textBox);
        }

        #region IBelmeRixLogViewer

        /// <summary>
        /// Gets the whole log text.
        /// </summary>
        public string Log
        {
            get
            {
                lock (m_lock)
                {
                    return m_buffer.ToString();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the log keeps only its newest text.
        /// </summary>
        public bool LimitBuffer
        {
            get
            {
                lock (m_lock)
                {
                    return m_limitBuffer;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_limitBuffer = value;
                    if (TrimBuffer())
                    {
                        m_refreshAll = true;
                    }
                }
                QueueUpdate();
            }
        }

        /// <summary>
        /// Appends text to the log.
        /// </summary>
        public void AppendLog(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            lock (m_lock)
            {
                m_buffer.Append(message);
                if (!m_refreshAll)
                {
                    m_pending.Append(message);
                }
                if (TrimBuffer())
                {
                    m_refreshAll = true;
                }
            }
            QueueUpdate();
        }

        /// <summary>
        /// Empties the log.
        /// </summary>
        public void ClearLog()
        {
            lock (m_lock)
            {
                m_buffer.Length = 0;
                m_pending.Length = 0;
                m_refreshAll = true;
            }
            QueueUpdate();
        }

        #endregion

        /// <summary>
        /// Drops the oldest text beyond the limit. Returns whether anything was dropped. Called
        /// under m_lock.
        /// </summary>
        private bool TrimBuffer()
        {
            if (m_limitBuffer && m_buffer.Length > BUFFER_LIMIT)
            {
                m_buffer.Remove(0, m_buffer.Length - BUFFER_KEEP);
                m_pending.Length = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Brings the text box up to date on the control's thread; from another thread the update
        /// is posted, once until it has run.
        /// </summary>
        private void QueueUpdate()
        {
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                // Shown in full once the handle exists.
                lock (m_lock)
                {
                    m_refreshAll = true;
                    m_pending.Length = 0;
                }
                return;
            }

            if (this.InvokeRequired)
            {
                lock (m_lock)
                {
                    if (m_updateQueued)
                    {
                        return;
                    }
                    m_updateQueued = true;
                }
                try
                {
                    this.BeginInvoke(new MethodInvoker(UpdateTextBox));
                }
                catch (InvalidOperationException)
                {
                    // The handle went away in between.
                }
            }
            else
            {
                UpdateTextBox();
            }
        }

        private void UpdateTextBox()
        {
            string all = null;
            string pending;
            lock (m_lock)
            {
                m_updateQueued = false;
                if (m_refreshAll)
                {
                    all = m_buffer.ToString();
                    m_refreshAll = false;
                }
                pending = m_pending.ToString();
                m_pending.Length = 0;
            }

            if (all != null)
            {
                m_textBox.Text = all;
                m_textBox.SelectionStart = m_textBox.TextLength;
                m_textBox.ScrollToCaret();
            }
            else if (pending.Length > 0)
            {
                m_textBox.AppendText(pending);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateTextBox();
        }
    }
}
