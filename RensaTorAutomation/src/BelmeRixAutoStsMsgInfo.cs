/*
 * Enums and a holder that describe a status message and the answers it allows.
 * BelmeRixAutoStsMsgHandler receives the info and returns a BelmeRixAutoStsMsgResponse.
 */
using System;


namespace RensaTor.Automation
{
    public enum BelmeRixAutoStsMsgResponse
    {
        /// <summary>
        /// Unnumbered members count up from 0 (OK is 0, CANCEL 1, on to NONE at 7), so inserting a
        /// member renumbers every member after it; NOT_VALID is fixed at -1.
        /// </summary>
        OK, CANCEL, YES, NO, NOT_DISPLAYED, USER_NOT_PROMPTED, RETRY, NONE, NOT_VALID = -1
    }

    public enum BelmeRixAutoStsMsgResponseType
    {
        OK, OK_CANCEL, YES_NO, YES_NO_CANCEL, RETRY_CANCEL,
        NO_DISPLAY, NOT_VALID = -1
    }

    public enum BelmeRixAutoStsMsgType
    {
        /// <summary>
        /// Each type has its own bit so types can be combined: ALL is 0x1F, the sum 1+2+4+8+0x10 of
        /// ERROR through LOG.
        /// </summary>
        NONE = 0x00, ERROR = 0x01, WARNING = 0x02, INFORMATION = 0x04,
        DEBUG = 0x08, LOG = 0x10, ALL = 0x1F, NOT_VALID = -1
    }

    public class BelmeRixAutoStsMsgInfo : MarshalByRefObject
    {
        public string MessageModule { get; private set; }

        public string MessageID { get; private set; }

        public BelmeRixAutoStsMsgType MessageType { get; private set; }

        public string Description { get; private set; }

        public string Details { get; private set; }

        public BelmeRixAutoStsMsgResponseType ResponseType { get; private set; }

        public BelmeRixAutoStsMsgInfo(string msgModule, string msgID, BelmeRixAutoStsMsgType msgType,
            string desc, string details, BelmeRixAutoStsMsgResponseType respType)
        {
            MessageModule = msgModule;
            MessageID = msgID;
            MessageType = msgType;
            Description = desc;
            Details = details;
            ResponseType = respType;
        }
    }
}
