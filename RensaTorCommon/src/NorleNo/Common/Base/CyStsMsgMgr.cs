#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    #region using
    using System;
    using System.Collections.Generic;
    #endregion

    /// <summary>
    /// Status message manager. Messages go to one attended display, which may ask the user, and
    /// to any number of unattended displays (console, log window, log file), which never ask.
    /// A message above the maximum level goes nowhere; the unattended displays get only the
    /// message types in the manager's type mask, while the attended display gets every type.
    /// </summary>
    public class CyStsMsgMgr : IDisposable
    {
        #region constructors

        /// <param name="maxLevel">the highest (least important) level that is still passed on</param>
        /// <param name="msgTypes">the message types that the unattended displays receive</param>
        /// <param name="console">when true, written text goes to the console while no unattended display takes it</param>
        public CyStsMsgMgr( CyStsMsgLevel maxLevel, CyStsMsgType msgTypes, bool console )
        {
            m_maxLevel = maxLevel;
            m_msgTypes = msgTypes;
            m_console = console;
        }

        #endregion

        #region localization

        /// <summary>
        /// Returns the localized summary text of the message, or the given default text when no
        /// localized text exists.
        /// </summary>
        public string GetLocalizedSummary( string module, string msgId, string defaultText )
        {
            return defaultText;
        }

        /// <summary>
        /// Returns the localized description of the message, or the given default text when no
        /// localized text exists.
        /// </summary>
        public string GetLocalizedDesc( string module, string msgId, string defaultText )
        {
            return defaultText;
        }

        #endregion

        #region messages

        /// <summary>
        /// Builds the message line in the given format. For FILE the first extra argument is the
        /// file, which is also returned as the location; for APPLICATION it is the application
        /// name.
        /// </summary>
        public string CyFormatMsg( out CyDocLoc loc, string module, string msgId, CyStsMsgFormat format, string summary, params string[] extra )
        {
            loc = null;
            string first = ( extra != null && extra.Length > 0 ) ? extra[0] : null;
            string id = string.Format( "{0}.{1}", module, msgId );
            switch( format )
            {
                case CyStsMsgFormat.SUMMARY:
                    return summary;

                case CyStsMsgFormat.APPLICATION:
                    return string.IsNullOrEmpty( first ) ? string.Format( "{0}: {1}", id, summary ) :
                        string.Format( "{0}: {1}: {2}", first, id, summary );

                case CyStsMsgFormat.FILE:
                    if( string.IsNullOrEmpty( first ) )
                    {
                        return string.Format( "{0}: {1}", id, summary );
                    }
                    loc = new CyDocLoc( first );
                    return string.Format( "{0}: {1}: {2}", first, id, summary );

                default:
                    return string.Format( "{0}: {1}", id, summary );
            }
        }

        /// <summary>
        /// Shows a message. Returns the attended display's answer, else the message's default
        /// result; NOT_DISPLAYED when the message is held back.
        /// </summary>
        public CyStsMsgDisp.CyDialogResult ShowMsg( string module, string msgId, string formattedMsg, string summary, string desc,
            object context, CyStsMsgLevel level, CyStsMsgType type, CyStsMsgResult result, CyDocLoc docLoc )
        {
            CyStsMsg msg = new CyStsMsg( module, msgId, formattedMsg, summary, level, type, result, docLoc );
            if( !MsgDisplayGoAhead( msg ) )
            {
                return CyStsMsgDisp.CyDialogResult.NOT_DISPLAYED;
            }

            ICyStsMsgDisp[] unattended;
            CyStsMsgDisp attended;
            lock( m_lock )
            {
                unattended = m_unattended.ToArray();
                attended = m_attended;
            }

            if( 0 != ( type & m_msgTypes ) )
            {
                foreach( ICyStsMsgDisp disp in unattended )
                {
                    disp.DisplayMsg( this, module, msg, summary, desc );
                }
            }

            if( null != attended )
            {
                return attended.DisplayMsg( this, module, msg, summary, desc );
            }
            return msg.DefaultResult;
        }

        /// <summary>
        /// Whether a message may be displayed: the manager is not disposed and the message's level
        /// is not above the maximum level.
        /// </summary>
        public bool MsgDisplayGoAhead( CyStsMsg msg )
        {
            return !m_disposed && msg.MsgLevel <= m_maxLevel;
        }

        #endregion

        #region text output

        public void Write( string msg )
        {
            Write( msg, CyStsMsgLevel.LEVEL_0 );
        }

        /// <summary>
        /// Writes text to the unattended displays (to the console instead when there are none and
        /// the manager was made for the console). Text above the maximum level is dropped.
        /// </summary>
        public void Write( string msg, CyStsMsgLevel level )
        {
            if( m_disposed || level > m_maxLevel )
            {
                return;
            }

            ICyStsMsgDisp[] unattended;
            lock( m_lock )
            {
                unattended = m_unattended.ToArray();
            }

            foreach( ICyStsMsgDisp disp in unattended )
            {
                disp.Write( msg, level, null );
            }
            if( 0 == unattended.Length && m_console )
            {
                Console.Write( msg );
            }
        }

        /// <summary>
        /// Writes a line; the text is a format string only when arguments are given.
        /// </summary>
        public void WriteLine( string fmt, params object[] args )
        {
            string text = ( args != null && args.Length > 0 ) ? string.Format( fmt, args ) : fmt;
            Write( text + Environment.NewLine );
        }

        /// <summary>
        /// Writes a line to the log (the unattended displays).
        /// </summary>
        public void LogFileWriteLine( string msg )
        {
            Write( msg + Environment.NewLine );
        }

        #endregion

        #region displays

        /// <summary>
        /// Adds displays that receive messages without asking the user.
        /// </summary>
        public void AddUnattenedDisplay( ICyStsMsgDisp[] displays )
        {
            lock( m_lock )
            {
                foreach( ICyStsMsgDisp disp in displays )
                {
                    CyStsMsgDisp d = disp as CyStsMsgDisp;
                    if( null != d )
                    {
                        d.ResponseMode = CyStsMsgDisp.CyUserResponseMode.UNATTENDED;
                        d.Owner = this;
                    }
                    m_unattended.Add( disp );
                }
            }
        }

        /// <summary>
        /// Sets the one display that asks the user; it replaces the previous one.
        /// </summary>
        public void SetAttendedDisplay( CyStsMsgDisp display )
        {
            lock( m_lock )
            {
                if( null != display )
                {
                    display.ResponseMode = CyStsMsgDisp.CyUserResponseMode.ATTENDED;
                    display.Owner = this;
                }
                m_attended = display;
            }
        }

        #endregion

        public void Dispose()
        {
            lock( m_lock )
            {
                m_disposed = true;
                m_unattended.Clear();
                m_attended = null;
            }
        }

        #region members
        private readonly object m_lock = new object();
        private readonly CyStsMsgLevel m_maxLevel;
        private readonly CyStsMsgType m_msgTypes;
        private readonly bool m_console;
        private readonly List<ICyStsMsgDisp> m_unattended = new List<ICyStsMsgDisp>();
        private CyStsMsgDisp m_attended;
        private bool m_disposed;
        #endregion
    }
}
#endregion
