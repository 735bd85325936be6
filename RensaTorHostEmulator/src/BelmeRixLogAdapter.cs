/*
 * Routes status messages from the CyStsMsgDisp framework into a text log viewer that can be
 * attached, replaced or detached at any time. Each member that touches the viewer reads or changes
 * it under one shared lock, so a swap through RegisterLogViewer cannot interleave with an append,
 * a clear or a buffer query. With no viewer attached, output is dropped, Log reads as empty and
 * LimitLogWindowBuffer reports true.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using RensaTor.GUI.Controls;

namespace RensaTor.HostEmulator
{
    public class BelmeRixLogAdapter : CyStsMsgDisp, IDisposable
    {
        /// <summary>
        /// Guards m_viewer: each read or write of the viewer reference, and each call on it,
        /// happens inside this lock.
        /// </summary>
        private readonly object m_lock = new object();

        public BelmeRixLogAdapter(IBelmeRixLogViewer viewer)
        {
            RegisterLogViewer(viewer);
            // Stored once here and exposed read-only through Level; the shown methods never
            // consult it when writing.
            m_level = CyStsMsgLevel.UserLogAll;
        }

        public BelmeRixLogAdapter()
            : this(null)
        {
        }

        internal void RegisterLogViewer(IBelmeRixLogViewer viewer)
        {
            lock (m_lock)
            {
                m_viewer = viewer;
            }
        }

        internal void ClearLog()
        {
            lock (m_lock)
            {
                if (m_viewer != null)
                {
                    m_viewer.ClearLog();
                }
            }
        }

        /// <summary>
        /// Builds one line from the localized message type, a colon and the summary (msgDesc is
        /// ignored), then returns msg.DefaultResult without prompting.
        /// </summary>
        public override CyStsMsgDisp.CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            string text = CyStsMsg.GetLocalizedType(msg.MsgType) + ": " + msgSummary + Environment.NewLine;
            lock (m_lock)
            {
                if (m_viewer != null)
                {
                    m_viewer.AppendLog(text);
                }
            }

            return msg.DefaultResult;
        }

        public override IEnumerable<ICyStsMsgDisp> Displays
        {
            get
            {
                // A new empty list on each read, so this adapter reports no child displays.
                return new List<ICyStsMsgDisp>();
            }
        }

        private readonly CyStsMsgLevel m_level;
        public CyStsMsgLevel Level
        {
            get
            {
                return m_level;
            }
        }

        /// <summary>
        /// Appends msg exactly as given, with no newline added; level and locs are not used.
        /// </summary>
        public override void Write(string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs)
        {
            lock (m_lock)
            {
                if (m_viewer != null)
                {
                    m_viewer.AppendLog(msg);
                }
            }
        }

        private void WriteLine(string msg)
        {
            base.Write(msg + Environment.NewLine);
        }

        private IBelmeRixLogViewer m_viewer;

        internal string Log
        {
            get
            {
                string logText = String.Empty;
                lock (m_lock)
                {
                    if (m_viewer != null)
                    {
                        logText = m_viewer.Log;
                    }
                }

                return logText;
            }
        }

        internal bool LimitLogWindowBuffer
        {
            get
            {
                bool limitBuffer;
                lock (m_lock)
                {
                    // With no viewer attached this reports true.
                    limitBuffer = m_viewer == null || m_viewer.LimitBuffer;
                }

                return limitBuffer;
            }
            set
            {
                lock (m_lock)
                {
                    if (m_viewer != null)
                    {
                        // Without a viewer the value is dropped rather than stored, so a viewer
                        // registered later keeps its own setting.
                        m_viewer.LimitBuffer = value;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Only suppresses finalization; the viewer stays registered.
            GC.SuppressFinalize(this);
        }
    }
}
