#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    #region using
    using System.Collections.Generic;
    #endregion

    /// <summary>
    /// A place where CyStsMsgMgr shows status messages and writes text.
    /// </summary>
    public interface ICyStsMsgDisp
    {
        /// <summary>
        /// Displays the message and returns the user's answer, or the message's default result
        /// when nobody is asked.
        /// </summary>
        CyStsMsgDisp.CyDialogResult DisplayMsg( CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc );

        /// <summary>
        /// Writes text to the display.
        /// </summary>
        void Write( string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs );

        /// <summary>
        /// A collection of associated displays.
        /// </summary>
        IEnumerable<ICyStsMsgDisp> Displays { get; }

        /// <summary>
        /// Requests the window try to gain focus.
        /// </summary>
        void FocusDisplay();

        void StartAutoScroll();
    }
}
#endregion
