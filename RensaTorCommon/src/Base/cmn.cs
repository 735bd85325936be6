/*
 * Builds and shows the application's common error and warning dialogs, each under its own code in
 * the "cmn" group. Every coded method follows the same pipeline: it fetches a localized summary
 * and details text by group and code, passing its built-in English text. It then fills the
 * summary's placeholders with its arguments and asks the message manager for a message ID and
 * documentation location. Finally it hands everything to ShowMsg and returns the user's dialog
 * result. The descriptively named methods forward unchanged to the coded ones.
 */
using NorleNo.Common.Base;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// This is the RensaTor Messaging a Message manager.
    /// It holds the message codes and localized text for error messages.
    /// </summary>
    public sealed class cmn
    {
        /// <summary>
        /// The private constructor blocks instances; every member is static, so the methods are
        /// called directly on the type.
        /// </summary>
        private cmn()
        {
        }

        /// <summary>Display validation error message</summary>
        internal static CyStsMsgDisp.CyDialogResult M0000( CyStsMsgMgr msgMgr, string msgAppName, string path)
        {
            const string summaryStrEn = "Invalid install directory structure.  Not all required files/folders are present.  Missing: {0}.";
            const string detailsStrEn = "Some required files or directories were not found in the install path.  This may indicate a corrupt install which will prevent things from operating properly.  Try reinstalling the application to fix this problem.";

            // Whatever text comes back here becomes the format string below, so a localized
            // summary must keep the {0} placeholder. A missing {0} drops the path from the text,
            // and a stray {1} makes string.Format throw FormatException.
            string summaryStr = msgMgr.GetLocalizedSummary("cmn", "M0000", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("cmn", "M0000", detailsStrEn);

            // For example, a path of "bin" yields "Invalid install directory structure.  Not all
            // required files/folders are present.  Missing: bin.".
            string summaryUI = string.Format(summaryStr, path);
            CyDocLoc docLoc;
            // The out docLoc filled here is passed to ShowMsg, so this call must run first. The
            // APPLICATION format also receives the application name, which the summary itself does
            // not contain.
            string msgID = msgMgr.CyFormatMsg(out docLoc, "cmn", "M0000", CyStsMsgFormat.APPLICATION, summaryUI, msgAppName);
            // The error uses LEVEL_0 with a single OK result.
            return msgMgr.ShowMsg ("cmn", "M0000", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        internal static CyStsMsgDisp.CyDialogResult InvalidDirectoryStructure( CyStsMsgMgr msgMgr, string msgAppName, string path)
        {
            // Forwards all arguments to M0000 in the same order.
            return M0000(msgMgr, msgAppName, path);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0001(CyStsMsgMgr msgMgr, string regEntryKey, string msg)
        {
            const string summaryStrEn = "Unable to access the registry entry '{0}'. {1}";
            const string detailsStrEn = "An attempt made to access information from the registry failed. A re-install of this product is recommended.";

            string summaryStr = msgMgr.GetLocalizedSummary("cmn", "M0001", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("cmn", "M0001", detailsStrEn);

            // Two placeholders here: {0} is the registry key and {1} is the caller's extra
            // message.
            string summaryUI = string.Format(summaryStr, regEntryKey, msg);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "cmn", "M0001", CyStsMsgFormat.PLAIN, summaryUI);
            // Unlike the other codes, this one is shown as a WARNING at LEVEL_7 rather than an
            // ERROR at LEVEL_0.
            return msgMgr.ShowMsg("cmn", "M0001", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_7, CyStsMsgType.WARNING, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult UnableToAccessRegistryEntry(CyStsMsgMgr msgMgr, string regEntryKey, string msg)
        {
            return M0001(msgMgr, regEntryKey, msg);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0002(CyStsMsgMgr msgMgr, string msgSrcFile, string errorMsg )
        {
            const string summaryStrEn = "Unable to open file from disk: ({0})";
            const string detailsStrEn = "An error occurred trying to open a file from disk.";

            string summaryStr = msgMgr.GetLocalizedSummary("cmn", "M0002", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("cmn", "M0002", detailsStrEn);

            // Only errorMsg goes into the summary text; msgSrcFile reaches the message solely
            // through the FILE format in CyFormatMsg.
            string summaryUI = string.Format(summaryStr, errorMsg);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "cmn", "M0002", CyStsMsgFormat.FILE, summaryUI, msgSrcFile);
            return msgMgr.ShowMsg("cmn", "M0002", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult ErrorOpeningFile(CyStsMsgMgr msgMgr, string msgSrcFile, string errorMsg)
        {
            // OpenFile calls this with the file name as msgSrcFile and the full path as errorMsg.
            return M0002(msgMgr, msgSrcFile, errorMsg);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0003(CyStsMsgMgr msgMgr, string target, string errMsg)
        {
            // The trailing line break and spaces become part of the formatted summary.
            const string summaryStrEn = "Sending request to {0} failed. {1}\r\n    ";
            const string detailsStrEn = "Try sending the request again. If the issue still exists, try removing the dongle from the PC and connect again.";

            string summaryStr = msgMgr.GetLocalizedSummary("cmn", "M0003", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("cmn", "M0003", detailsStrEn);

            // {0} names the request target and {1} carries the caller's error text.
            string summaryUI = string.Format(summaryStr, target, errMsg);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "cmn", "M0003", CyStsMsgFormat.PLAIN, summaryUI);
            return msgMgr.ShowMsg("cmn", "M0003", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult ErrorSendingData(CyStsMsgMgr msgMgr, string target, string errMsg)
        {
            return M0003(msgMgr, target, errMsg);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0004(CyStsMsgMgr msgMgr)
        {
            // The summary has no placeholders, so nothing is substituted into it.
            const string summaryStrEn = "\r\n      Insufficient access privilege. The application requires administrator access privilege to detect the RensaTor USB dongle. \r\n      Close the application and relaunch with administrator previleges.\r\n    ";
            // There are no details for this code, so the dialog's details start out empty unless a
            // localized text replaces them.
            const string detailsStrEn = "";

            string summaryStr = msgMgr.GetLocalizedSummary("cmn", "M0004", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("cmn", "M0004", detailsStrEn);

            // Even with no arguments, string.Format still parses braces, so a localized text
            // containing an unmatched { or } would throw FormatException.
            string summaryUI = string.Format(summaryStr);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "cmn", "M0004", CyStsMsgFormat.PLAIN, summaryUI);
            return msgMgr.ShowMsg("cmn", "M0004", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult AccessDeniedInsufficientPrivilege(CyStsMsgMgr msgMgr)
        {
            // Takes only the message manager, because M0004 needs no text arguments.
            return M0004(msgMgr);
        }
    }
}
