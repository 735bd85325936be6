/*
 * Builds and shows two error dialogs through a CyStsMsgMgr: one asks whether to drop the current
 * target for a new one, the other reports a failed BLE stack start-up. Each numbered method gets
 * localized text under "hst" and its id, with the English text as default. It then fills the
 * summary and shows the dialog. The named methods just forward to them.
 */
using NorleNo.Common.Base;
using static NorleNo.Common.Base.CyStsMsgDisp;

namespace RensaTor.HostEmulator
{
    public sealed class hst
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since all its members
        /// are static.
        /// </summary>
        private hst()
        {
            
        }

        internal static CyDialogResult M0000(CyStsMsgMgr msgMgr, string currentTarget, string newTarget)
        {
            string summaryText =
                "The tool needs to disconnect from '{0}' before connecting to '{1}'. Do you want to continue? ";

            string descText =
                "The tool does not support simultaneous connection to multiple targets. The tool needs to disconnect " +
                "from the previous target before connecting to the new target. Click 'Yes' to connect to the new " +
                "target. The current session will be closed, and all progress will be lost.";

            string msgSummaryMsg = msgMgr.GetLocalizedSummary("hst", "M0000", summaryText);
            string msgDescString = msgMgr.GetLocalizedDesc("hst", "M0000", descText);
            // Placeholders {0} and {1} take the two targets in that order, so "A" and "B" give
            // "disconnect from 'A' before connecting to 'B'".
            string msgSummaryText = string.Format(msgSummaryMsg, currentTarget, newTarget);

            CyDocLoc docLoc;
            // CyFormatMsg must run before ShowMsg, because its out parameter supplies the docLoc
            // the dialog receives.
            string msgText = msgMgr.CyFormatMsg(out docLoc, "hst", "M0000",
                CyStsMsgFormat.SUMMARY, msgSummaryText);

            // The caller reads the returned result to decide whether to go on with the new
            // connection.
            return msgMgr.ShowMsg("hst", "M0000", msgText, msgSummaryText,
               msgDescString, null, CyStsMsgLevel.ERROR, CyStsMsgType.YES_CANCEL,
               CyStsMsgResult.YES_NO, docLoc);
        }

        internal static CyDialogResult DisconnectCurrentTarget(CyStsMsgMgr msgMgr, string currentTarget, string newTarget)
        {
            return M0000(msgMgr, currentTarget, newTarget);
        }

        internal static CyDialogResult M0001(CyStsMsgMgr msgMgr, string command)
        {
            string summaryText =
                "Failed to initialize the BLE stack. The tool will disconnect from the dongle";

            string descText =
                "The BLE stack initialization timed out. Press the reset button on the dongle and try again.";

            string msgSummaryMsg = msgMgr.GetLocalizedSummary("hst", "M0001", summaryText);
            string msgDescString = msgMgr.GetLocalizedDesc("hst", "M0001", descText);
            string msgSummaryText = string.Format(msgSummaryMsg, command);

            CyDocLoc docLoc;
            string msgText = msgMgr.CyFormatMsg(out docLoc, "hst", "M0001",
                CyStsMsgFormat.SUMMARY, msgSummaryText);

            // Shown as a stop message with only an OK result to return.
            return msgMgr.ShowMsg("hst", "M0001", msgText, msgSummaryText,
                msgDescString, null, CyStsMsgLevel.ERROR, CyStsMsgType.STOP_MSG,
                CyStsMsgResult.OK, docLoc);
        }

        internal static CyDialogResult InitBleStackFailed(CyStsMsgMgr msgMgr, string command)
        {
            return M0001(msgMgr, command);
        }
    }
}
