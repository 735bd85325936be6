using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using RensaTor.Automation;
using RensaTor.Common.Base;

namespace RensaTor.Framework.Automation
{
    /// <summary>
    /// Status messages of an automation session: the script's handler answers each message that
    /// would otherwise ask the user in a dialog.
    /// </summary>
    public class BelmeRixAutoStsMsgMgr : BelmeRixAutoBase, IBelmeRixAutoStsMsgMgr
    {
        #region IBelmeRixAutoStsMsgMgr Members

        /// <summary>
        /// Makes the handler the app's attended display. With a null handler no one is asked and
        /// each message gives its default result.
        /// </summary>
        public BelmeRixAutoErr SetStatusMsgHandler(BelmeRixAutoStsMsgHandler handler)
        {
            return SafeCall(() =>
            {
                CyApp.CurrentMsgMgr.SetAttendedDisplay(new BelmeRixAutoStsMsgDisp(handler));
                return BelmeRixAutoErr.OK;
            });
        }

        #endregion

        /// <summary>
        /// Attended display that passes the message to the script's handler.
        /// </summary>
        private class BelmeRixAutoStsMsgDisp : CyStsMsgDisp
        {
            private readonly BelmeRixAutoStsMsgHandler m_handler;

            public BelmeRixAutoStsMsgDisp(BelmeRixAutoStsMsgHandler handler)
            {
                m_handler = handler;
                ResponseMode = CyUserResponseMode.ATTENDED;
            }

            public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                if (!msgMgr.MsgDisplayGoAhead(msg))
                {
                    return CyDialogResult.NOT_DISPLAYED;
                }
                if (m_handler == null)
                {
                    return msg.DefaultResult;
                }

                try
                {
                    return m_handler(new BelmeRixAutoStsMsgInfo(module, msg.MsgId, (BelmeRixAutoStsMsgType)msg.MsgType,
                        msgSummary, msgDesc, msg.MsgResult));
                }
                catch (Exception)
                {
                    // The script could not answer (its handler threw or its domain is gone).
                    return msg.DefaultResult;
                }
            }

            public override void Write(string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs)
            {
            }

            public override IEnumerable<ICyStsMsgDisp> Displays
            {
                get { return new List<ICyStsMsgDisp>(); }
            }
        }
    }
}
