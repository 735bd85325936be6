#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    #region using
    using System;
    #endregion

    /// <summary>
    /// Level of a status message. LEVEL_0 is the most important; the manager passes on a message
    /// only when its level is not above the manager's maximum level.
    /// </summary>
    public enum CyStsMsgLevel
    {
        LEVEL_0 = 0,
        LEVEL_1 = 1,
        LEVEL_2 = 2,
        LEVEL_3 = 3,
        LEVEL_4 = 4,
        LEVEL_5 = 5,
        LEVEL_6 = 6,
        LEVEL_7 = 7,
        LEVEL_8 = 8,
        LEVEL_9 = 9,

        sl_Critical = LEVEL_0,
        ERROR = LEVEL_0,
        CYSTS_MSGLEVEL_NORMAL = LEVEL_1,
        UserLogAll = LEVEL_9,
    }

    /// <summary>
    /// Type of a status message. The values up to LOG are those of the automation message type,
    /// so a type converts to it by a cast; the types can be combined into a mask.
    /// </summary>
    [Flags]
    public enum CyStsMsgType
    {
        NONE = 0x00,
        ERROR = 0x01,
        WARNING = 0x02,
        INFORMATION = 0x04,
        DEBUG = 0x08,
        LOG = 0x10,
        FATAL_ERROR = 0x20,
        ASSERT = 0x40,
        QUESTION = 0x80,
        ALL = 0xFF,
        NOT_VALID = -1,

        CYSTS_MSGTYPE_ERROR = ERROR,
        mt_Warning = WARNING,
        mt_Information = INFORMATION,
        STOP_MSG = FATAL_ERROR,
        CYSTS_MSGTYPE_QUESTION = QUESTION,
        YES_CANCEL = QUESTION,
    }

    /// <summary>
    /// How CyStsMsgMgr.CyFormatMsg lays out the message line.
    /// </summary>
    public enum CyStsMsgFormat
    {
        /// <summary>module.id: summary</summary>
        PLAIN,
        /// <summary>application: module.id: summary (the application name is the extra argument)</summary>
        APPLICATION,
        /// <summary>file: module.id: summary (the file name is the extra argument and becomes the location)</summary>
        FILE,
        /// <summary>the summary alone</summary>
        SUMMARY,

        CYSTS_FORMAT_SUMMARY_IS_FORMAT = SUMMARY,
        DescWithSummary = PLAIN,
        DescWithSummaryAndSource = FILE,
        ProdSummaryAndDesc = APPLICATION,
    }
}
#endregion
