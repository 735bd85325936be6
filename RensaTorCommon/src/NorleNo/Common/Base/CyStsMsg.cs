#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    #region using
    using System;

    using Automation = RensaTor.Automation;
    #endregion

    /// <summary>
    /// One status message as CyStsMsgMgr.ShowMsg hands it to the displays.
    /// </summary>
    public class CyStsMsg
    {
        #region constructors

        public CyStsMsg( string module, string msgId, string msgIdDisplayString, string summary,
            CyStsMsgLevel level, CyStsMsgType type, CyStsMsgResult result, CyDocLoc docLoc )
        {
            MsgModule = module;
            MsgId = msgId;
            MsgIdDisplayString = msgIdDisplayString;
            MsgSummary = summary;
            MsgLevel = level;
            MsgType = type;
            MsgResult = result;
            DocLoc = docLoc;
        }

        #endregion

        #region public properties

        public string MsgModule { get; private set; }

        public string MsgId { get; private set; }

        /// <summary>
        /// The message line built by CyStsMsgMgr.CyFormatMsg.
        /// </summary>
        public string MsgIdDisplayString { get; private set; }

        public string MsgSummary { get; private set; }

        public CyStsMsgLevel MsgLevel { get; private set; }

        public CyStsMsgType MsgType { get; private set; }

        /// <summary>
        /// The answers the message offers.
        /// </summary>
        public CyStsMsgResult MsgResult { get; private set; }

        public CyDocLoc DocLoc { get; private set; }

        /// <summary>
        /// The answer given when nobody is asked: the first (affirmative) answer the message
        /// offers, except that a retry is not repeated without a user and gives CANCEL.
        /// </summary>
        public CyStsMsgDisp.CyDialogResult DefaultResult
        {
            get
            {
                switch( (Automation.BelmeRixAutoStsMsgResponseType)MsgResult )
                {
                    case Automation.BelmeRixAutoStsMsgResponseType.OK:
                    case Automation.BelmeRixAutoStsMsgResponseType.OK_CANCEL:
                        return CyStsMsgDisp.CyDialogResult.OK;

                    case Automation.BelmeRixAutoStsMsgResponseType.YES_NO:
                    case Automation.BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL:
                        return CyStsMsgDisp.CyDialogResult.YES;

                    case Automation.BelmeRixAutoStsMsgResponseType.RETRY_CANCEL:
                        return CyStsMsgDisp.CyDialogResult.CANCEL;

                    case Automation.BelmeRixAutoStsMsgResponseType.NO_DISPLAY:
                        return CyStsMsgDisp.CyDialogResult.NOT_DISPLAYED;

                    default:
                        return CyStsMsgDisp.CyDialogResult.NOT_VALID;
                }
            }
        }

        #endregion

        #region public static methods

        /// <summary>
        /// The word put in front of a message of this type, e.g. "Error".
        /// </summary>
        public static string GetLocalizedType( CyStsMsgType type )
        {
            switch( type )
            {
                case CyStsMsgType.ERROR: return CyStsMsgResource.TypeError;
                case CyStsMsgType.WARNING: return CyStsMsgResource.TypeWarning;
                case CyStsMsgType.INFORMATION: return CyStsMsgResource.TypeInformation;
                case CyStsMsgType.DEBUG: return CyStsMsgResource.TypeDebug;
                case CyStsMsgType.LOG: return CyStsMsgResource.TypeLog;
                case CyStsMsgType.FATAL_ERROR: return CyStsMsgResource.TypeFatalError;
                case CyStsMsgType.ASSERT: return CyStsMsgResource.TypeAssert;
                case CyStsMsgType.QUESTION: return CyStsMsgResource.TypeQuestion;
                default: return type.ToString();
            }
        }

        #endregion
    }
}
#endregion
