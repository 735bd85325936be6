/*
 * Builds and shows the base layer's three warning messages. Each has a numbered method and a
 * descriptive alias that forwards to it unchanged. Each numbered method looks up its summary and
 * description under module "bse" and its id, with the English text as the fallback. It then fills
 * the summary's placeholders and has the manager lay the line out as PLAIN ("bse.id: summary").
 * Finally it passes everything to ShowMsg as a level-7 warning offering OK and returns whatever
 * ShowMsg returns.
 */
namespace NorleNo.Common.Base
{
    /// <summary>
    /// Message codes and texts of the base layer (application object and type mapper).
    /// </summary>
    public sealed class bse
    {
        /// <summary>
        /// The private constructor means no instance can be made, so every member is reached
        /// statically.
        /// </summary>
        private bse()
        {
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0000(CyStsMsgMgr msgMgr, string regEntryKey, string msg)
        {
            // Placeholder {0} takes the registry key and {1} the caller's extra text. A localized
            // summary is used as the format string instead, so it must keep both placeholders.
            const string summaryStrEn = "Unable to access the registry entry '{0}'. {1}";
            const string detailsStrEn = "An attempt made to access information from the registry failed. A re-install of this product is recommended.";

            // The module and id used for the lookup must match those passed to CyFormatMsg and
            // ShowMsg, so the displayed id and the looked-up text stay paired.
            string summaryStr = msgMgr.GetLocalizedSummary("bse", "M0000", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("bse", "M0000", detailsStrEn);

            // With key "Key1" and msg "Access denied." the summary becomes "Unable to access the
            // registry entry 'Key1'. Access denied."; CyFormatMsg then turns it into "bse.M0000:
            // Unable to access …".
            string summaryUI = string.Format(summaryStr, regEntryKey, msg);
            CyDocLoc docLoc;
            // PLAIN never assigns a location, so docLoc comes back null and ShowMsg gets no
            // document.
            string msgID = msgMgr.CyFormatMsg(out docLoc, "bse", "M0000", CyStsMsgFormat.PLAIN, summaryUI);
            // LEVEL_7 means the manager returns NOT_DISPLAYED unless its maximum level is LEVEL_7
            // or higher. WARNING reaches the unattended displays only if the manager's type mask
            // includes it, while an attended display gets it either way.
            return msgMgr.ShowMsg("bse", "M0000", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_7, CyStsMsgType.WARNING, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult UnableToAccessRegistryEntry(CyStsMsgMgr msgMgr, string regEntryKey, string msg)
        {
            return M0000(msgMgr, regEntryKey, msg);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0001(CyStsMsgMgr msgMgr, string assemblyName, string msg)
        {
            // {0} is the assembly name and {1} the caller's extra text, filled in the same way as
            // M0000.
            const string summaryStrEn = "Unable to load the assembly '{0}' for the type mapper. {1}";
            const string detailsStrEn = "A referenced assembly could not be loaded, so its types are not known to the application. A re-install of this product is recommended.";

            string summaryStr = msgMgr.GetLocalizedSummary("bse", "M0001", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("bse", "M0001", detailsStrEn);

            string summaryUI = string.Format(summaryStr, assemblyName, msg);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "bse", "M0001", CyStsMsgFormat.PLAIN, summaryUI);
            return msgMgr.ShowMsg("bse", "M0001", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_7, CyStsMsgType.WARNING, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult UnableToLoadTypeMapperAssembly(CyStsMsgMgr msgMgr, string assemblyName, string msg)
        {
            return M0001(msgMgr, assemblyName, msg);
        }

        /// <summary> Display error message </summary>
        public static CyStsMsgDisp.CyDialogResult M0002(CyStsMsgMgr msgMgr, string msg)
        {
            // Only one placeholder here, so a localized summary for M0002 must use {0} alone for
            // the caller's text.
            const string summaryStrEn = "Unable to add a type to the type mapper. {0}";
            const string detailsStrEn = "Two types have the same identifier; the first one is kept.";

            string summaryStr = msgMgr.GetLocalizedSummary("bse", "M0002", summaryStrEn);
            string detailsStr = msgMgr.GetLocalizedDesc("bse", "M0002", detailsStrEn);

            string summaryUI = string.Format(summaryStr, msg);
            CyDocLoc docLoc;
            string msgID = msgMgr.CyFormatMsg(out docLoc, "bse", "M0002", CyStsMsgFormat.PLAIN, summaryUI);
            // Same level, type and answer as the other two messages, so all three are filtered and
            // answered alike.
            return msgMgr.ShowMsg("bse", "M0002", msgID, summaryUI, detailsStr, null, CyStsMsgLevel.LEVEL_7, CyStsMsgType.WARNING, CyStsMsgResult.OK, docLoc);
        }

        // for backward compatibilty
        public static CyStsMsgDisp.CyDialogResult UnableToAddTypeToMapper(CyStsMsgMgr msgMgr, string msg)
        {
            return M0002(msgMgr, msg);
        }
    }
}
