#region namespace NorleNo.Common.Base

namespace NorleNo.Common.Base
{
    #region using
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;

    using Automation = RensaTor.Automation;
    using Common = RensaTor.Common;
    using BaseGui = NorleNo.Common.Base.Controls;
    #endregion

    #region public class CyStsMsgDispGui : CyStsMsgDisp

    /// <summary>
    /// Display message for a graphical client
    /// </summary>
    public class CyStsMsgDispGui : CyStsMsgDisp
    {
        #region constructors

        /// <summary>
        /// Constructor, sets the user response mode to attended
        /// </summary>
        public CyStsMsgDispGui()
        {
            this.ResponseMode = CyUserResponseMode.ATTENDED;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Answers with no matching case, such as Abort or Ignore, become NOT_VALID.
        /// </summary>
        static CyDialogResult MapToCyDialogResult( DialogResult r )
        {
            switch( r )
            {
                case DialogResult.OK: return CyDialogResult.OK;
                case DialogResult.Cancel: return CyDialogResult.CANCEL;
                case DialogResult.Yes: return CyDialogResult.YES;
                case DialogResult.No: return CyDialogResult.NO;
                case DialogResult.Retry: return CyDialogResult.RETRY;
                default: return CyDialogResult.NOT_VALID;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Displays the message with a message dialog.
        /// </summary>
        /// <param name="msgMgr">The message manager originating the call.</param>
        /// <param name="module">The module generating the message.</param>
        /// <param name="msg">The message to display.</param>
        /// <param name="msgSummary">The message summary to display.</param>
        /// <param name="msgDesc">The message description to display.</param>
        /// <returns>The result from displaying the message.</returns>
        public override
        CyDialogResult DisplayMsg( CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc )
        {
            // The manager may hold back the message, and then no dialog is shown.
            if( !msgMgr.MsgDisplayGoAhead( msg ) )
            {
                return CyDialogResult.NOT_DISPLAYED;
            }

            Form appForm = Common.Base.CyApp.GetCurrentApp().AppForm;

            if( null != appForm )
            {
                // A call from a thread other than the form's UI thread does not show the box,
                // because doing so would need cross-thread access. It returns NOT_DISPLAYED rather
                // than marshalling the call.
                if( appForm.InvokeRequired )
                {
                    return CyDialogResult.NOT_DISPLAYED;
                }
            }

            // This value is only used if the attended branch below runs.
            DialogResult result = DialogResult.OK;


            if( CyUserResponseMode.ATTENDED == this.ResponseMode )
            {
                // when there is no app form, or app form is not visible,
                // don't use that form in the message box display.
                bool useOwner = false;
                // useOwner is true exactly when the form is missing or hidden. The flag goes to
                // CyMessageBox as given.
                if ( null == appForm || false == appForm.Visible )
                {
                    useOwner = true;
                }
                BaseGui.CyMessageBox m = new BaseGui.CyMessageBox( msg.MsgIdDisplayString, msgSummary, msgDesc, msg.MsgType, msg.MsgResult, useOwner );
                result = m.ShowDialog();
            }
            else
            {
                // When ResponseMode is not attended, no dialog is shown and msg.DefaultResult is
                // not used.
                return CyDialogResult.USER_NOT_PROMPTED;
            }

            return MapToCyDialogResult( result );
        }
        #endregion
        /// <summary>
        /// Writes the message to the display.
        /// </summary>
        /// <param name="msg">The message to write.</param>
        /// <param name="level">The level of the message being written.</param>
        /// <param name="locs">The cillection of document locations associated with the message.</param>
        public override void Write( string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs)
        {
            // Trace.Fail reports the call and then returns without writing anything.
            Trace.Fail( "Write shold not be called on an Attended display." );
        }
        #region public properties

        /// <summary>
        /// Returns a collection of displays.  Always an empty collection
        /// since attended displays are not associated with any other display.
        /// </summary>
        public override IEnumerable<ICyStsMsgDisp> Displays { get { return new List<ICyStsMsgDisp>(); } }

        #endregion
    }
    #endregion
}
#endregion
