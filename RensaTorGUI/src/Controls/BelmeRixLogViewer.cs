using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// Shows a text log. Text may be appended from any thread: it is kept in a buffer under a lock
    /// and shown on the control's own thread by a timer, a few times a second. Laying out text
    /// costs the text box time for each character (under Mono about 25 us), so the text box holds
    /// only the newest part of the buffer and skips text that came faster than it can be shown.
    /// </summary>
    public class BelmeRixLogViewer : UserControl, IBelmeRixLogViewer
    {
        /// <summary>
        /// Number of characters kept while LimitBuffer is set; older text is dropped first, down
        /// to three quarters of the limit.
        /// </summary>
        private const int BUFFER_LIMIT = 1024 * 1024;
        private const int BUFFER_KEEP = BUFFER_LIMIT / 4 * 3;

        /// <summary>
        /// The text box holds at most DISPLAY_LIMIT characters; when more would be added, or more
        /// than DISPLAY_KEEP came since the last update, it is rebuilt from the buffer's newest
        /// DISPLAY_KEEP characters (whole lines). Updates run every UPDATE_INTERVAL ms, or less
        /// often where an update takes longer than a fifth of that.
        /// </summary>
        private const int DISPLAY_LIMIT = 32 * 1024;
        private const int DISPLAY_KEEP = 4 * 1024;
        private const int UPDATE_INTERVAL = 250;

        private readonly object m_lock = new object();
        private readonly StringBuilder m_buffer = new StringBuilder();
        private readonly TextBox m_textBox;
        private bool m_limitBuffer = true;

        /// <summary>
        /// Number of characters at the end of the buffer not yet in the text box, and number of
        /// characters the text box holds.
        /// </summary>
        private int m_pending;
        private int m_shown;
        private bool m_refreshAll;
        private readonly Timer m_timer;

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

            m_timer = new Timer();
            m_timer.Interval = UPDATE_INTERVAL;
            m_timer.Tick += delegate { UpdateTextBox(); };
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
                    TrimBuffer();
                }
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
                m_pending += message.Length;
                TrimBuffer();
            }
        }

        /// <summary>
        /// Empties the log.
        /// </summary>
        public void ClearLog()
        {
            lock (m_lock)
            {
                m_buffer.Length = 0;
                m_pending = 0;
                m_refreshAll = true;
            }
        }

        #endregion

        /// <summary>
        /// Drops the oldest text beyond the limit. Called under m_lock.
        /// </summary>
        private void TrimBuffer()
        {
            if (m_limitBuffer && m_buffer.Length > BUFFER_LIMIT)
            {
                m_buffer.Remove(0, m_buffer.Length - BUFFER_KEEP);
                m_pending = Math.Min(m_pending, m_buffer.Length);
            }
        }

        /// <summary>
        /// Brings the text box up to date; runs on the control's thread.
        /// </summary>
        private void UpdateTextBox()
        {
            Stopwatch watch = Stopwatch.StartNew();
            string text;
            bool all;
            lock (m_lock)
            {
                all = m_refreshAll || m_pending > DISPLAY_KEEP || m_shown + m_pending > DISPLAY_LIMIT;
                if (all)
                {
                    int start = Math.Max(0, m_buffer.Length - DISPLAY_KEEP);
                    text = m_buffer.ToString(start, m_buffer.Length - start);
                    int newline = text.IndexOf('\n');
                    if (start > 0 && newline >= 0)
                    {
                        text = text.Substring(newline + 1);
                    }
                }
                else
                {
                    text = m_buffer.ToString(m_buffer.Length - m_pending, m_pending);
                }
                m_refreshAll = false;
                m_pending = 0;
            }

            if (all)
            {
                m_textBox.Text = text;
                m_textBox.SelectionStart = m_textBox.TextLength;
                m_textBox.ScrollToCaret();
                m_shown = text.Length;
            }
            else if (text.Length > 0)
            {
                m_textBox.AppendText(text);
                m_shown += text.Length;
            }
            m_timer.Interval = Math.Max(UPDATE_INTERVAL, (int)watch.ElapsedMilliseconds * 5);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateTextBox();
            m_timer.Start();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            m_timer.Stop();
            base.OnHandleDestroyed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
