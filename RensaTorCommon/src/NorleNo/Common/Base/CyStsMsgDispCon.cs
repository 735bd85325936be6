#region namespace NorleNo.Common.Base

namespace NorleNo.Common.Base
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Security;

    using RensaTor.Common;
    using RensaTor.Common.Base;

    using Automation = RensaTor.Automation;
    #endregion

    #region public class CyStsMsgDispCon : CyStsMsgDisp

    /// <summary>
    /// Message Display form for a command line clients
    /// </summary>
    public class CyStsMsgDispCon : CyStsMsgDisp
    {
        #region constructors
        /// <summary>
        /// Constructor using unattended mode.
        /// </summary>
        public CyStsMsgDispCon()
            : this( false, false )
        {
        }

        /// <summary>
        /// Constructor using unattended mode, and error display trace.
        /// </summary>
        /// <param name="displayErrorTrace">when true, error errors will be displayed in the Trace</param>
        public CyStsMsgDispCon( bool displayErrorTrace )
            : this( displayErrorTrace, false )
        {
        }

        /// <summary>
        /// Constructor using unattended mode, and error display trace.
        /// </summary>
        /// <param name="displayErrorTrace">when true, error errors will be displayed in the Trace</param>
        /// <param name="useStdErr">when true, output is written to the standard error stream</param>
        public CyStsMsgDispCon( bool displayErrorTrace, bool useStdErr )
        {
            m_displayErrorTrace = displayErrorTrace;
            // In unattended mode, DisplayMsg returns the message's default result without reading
            // any input.
            this.ResponseMode = CyUserResponseMode.UNATTENDED;
            if( useStdErr )
            {
                this.m_out = Console.Error;
            }
            else
            {
                this.m_out = Console.Out;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Based on the string determines dialog result
        /// </summary>
        /// <param name="dialogResult">string representing dialog result</param>
        /// <returns>CyDialogResult</returns>
        static private CyDialogResult MapDiaglogResult( string dialogResult )
        {
            // Null, which ReadLine returns at end of input, and an empty line both count as OK.
            if( null == dialogResult ) { return CyDialogResult.OK; }
            // The comparison ignores case, and the answer is matched against the localized
            // resource strings.
            string dr = dialogResult.ToUpper();
            if( string.IsNullOrEmpty( dr ) ) { return CyDialogResult.OK; }
            if( dr == CyStsMsgResource.OK.ToUpper() ) { return CyDialogResult.OK; }
            if( dr == CyStsMsgResource.CANCEL.ToUpper() ) { return CyDialogResult.CANCEL; }
            if( dr == CyStsMsgResource.YES.ToUpper() ) { return CyDialogResult.YES; }
            if( dr == CyStsMsgResource.NO.ToUpper() ) { return CyDialogResult.NO; }
            if( dr == CyStsMsgResource.RETRY.ToUpper() ) { return CyDialogResult.RETRY; }
            // Any other input gives NOT_VALID. The user is not asked again.
            return CyDialogResult.NOT_VALID;
        }
        #endregion
        /// <summary>
        /// Sets the console color based on the type of the message.
        /// </summary>
        /// <param name="msgType">The type of the message.</param>
        private static void SetConsoleColor(CyStsMsgType msgType)
        {
            switch (msgType)
            {
                case CyStsMsgType.ERROR:
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;
                case CyStsMsgType.WARNING:
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case CyStsMsgType.INFORMATION:
                    Console.ForegroundColor = ConsoleColor.Blue;
                    break;
                case CyStsMsgType.NOT_VALID:
                case CyStsMsgType.NONE:
                case CyStsMsgType.DEBUG:
                case CyStsMsgType.LOG:
                case CyStsMsgType.ALL:
                    // All remaining types use the default console colours.
                    Console.ResetColor();
                    break;
                default:
                    Console.ResetColor();
                    break;
            }
        }

        #region public methods
        /// <summary>
        /// Display the message in the console.
        /// </summary>
        /// <param name="msgMgr">The message manager.</param>
        /// <param name="module">The module name that caused this message.</param>
        /// <param name="msg">The message to display.</param>
        /// <param name="msgSummary">The message summary to display.</param>
        /// <param name="msgDesc">The message description to display.</param>
        /// <returns>Dialog result from user.</returns>
        public override
        CyDialogResult DisplayMsg( CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc )
        {
            // The flag is static, so the first SecurityException or IOException turns off colour
            // for every console display in the process.
            if (m_canSetColor)
            {
                try
                {
                    SetConsoleColor(msg.MsgType);
                }
                catch (SecurityException)
                {
                    m_canSetColor = false;
                }
                catch (IOException)
                {
                    m_canSetColor = false;
                }
            }

            // The finally block restores the console colour even when writing or reading throws.
            try
            {
                string msgType = CyStsMsg.GetLocalizedType( msg.MsgType ) + ": ";
                m_out.Write( msgType );
                m_out.Write( msgSummary );
                if( m_displayErrorTrace )
                {
                    if( CyStsMsgType.ERROR == msg.MsgType || CyStsMsgType.WARNING == msg.MsgType )
                    {
                        // Only raised when the display was created with displayErrorTrace.
                        // Trace.Assert can show a dialog and block.
                        Trace.Assert( false, msgSummary );
                    }
                }

                if( CyUserResponseMode.ATTENDED == ResponseMode )
                {
                    string options = string.Empty;
                    // This cast needs MsgResult to convert to the automation response type.
                    Automation.BelmeRixAutoStsMsgResponseType msgResult = (Automation.BelmeRixAutoStsMsgResponseType)msg.MsgResult;
                    switch( msgResult )
                    {
                        case Automation.BelmeRixAutoStsMsgResponseType.OK:
                            options = CyStsMsgResource.OK;
                            break;

                        case Automation.BelmeRixAutoStsMsgResponseType.OK_CANCEL:
                            options = CyStsMsgResource.OK_CANCEL;
                            break;

                        case Automation.BelmeRixAutoStsMsgResponseType.YES_NO:
                            options = CyStsMsgResource.YES_NO;
                            break;

                        case Automation.BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL:
                            options = CyStsMsgResource.YES_NO_CANCEL;
                            break;

                        case Automation.BelmeRixAutoStsMsgResponseType.RETRY_CANCEL:
                            options = CyStsMsgResource.RETRY_CANCEL;
                            break;

                        // A response type that is not mapped shows no option text, but input is
                        // still read.
                        default:
                            break;
                    }
                    m_out.Write( " " + options + " " );
                    string response = Console.ReadLine();
                    return MapDiaglogResult( response );
                }
                // Ends the line that the summary was written on.
                m_out.WriteLine( "" );
                return msg.DefaultResult;
            }
            finally
            {
                if (m_canSetColor)
                {
                    Console.ResetColor();
                }
            }
        }
        /// <summary>
        /// Writes the message to the output.
        /// </summary>
        /// <param name="msg">The message to write.</param>
        /// <param name="level">The level of the message.</param>
        /// <param name="locs">The locations for the message.</param>
        public override void Write( string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs)
        {
            // Only unattended displays get raw writes. Attended displays expect messages to go
            // through DisplayMsg.
            Trace.Assert(ResponseMode != CyUserResponseMode.ATTENDED, "Write cannot be called on an attended display.");
            m_out.Write( msg );
        }
              
        #endregion
        #region public properties
        /// <summary>
        /// Gets a collection of associated displays.
        /// </summary>
        public override IEnumerable<ICyStsMsgDisp> Displays { get { return new List<ICyStsMsgDisp>(); } }
        #endregion

        #region members
        private bool m_displayErrorTrace;
        private TextWriter m_out;
        /// <summary>
        /// Static, so it is shared by all instances. Once cleared, it never resets.
        /// </summary>
        private static bool m_canSetColor = true;
        #endregion
    }
    #endregion
}
#endregion
