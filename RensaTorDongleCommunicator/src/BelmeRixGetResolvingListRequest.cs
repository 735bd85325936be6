using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the get-resolving-list command. The reply carries the list, so it is handled as a
    /// typed response event.
    /// </summary>
    public class BelmeRixGetResolvingListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetResolvingList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetResolvingList m_requestInfo;
        #endregion

        #region Request Implementation
        /// <summary>
        /// Constructor
        /// </summary>      
        /// <param name="info">Request Data.</param>
        /// <param name="sender">Sender of this request.</param>
        /// <param name="requestMgr">The BelmeRixDongleRequestManager instance.</param>
        /// <param name="channel">The stack transport channel.</param>
        /// <param name="cb">The Client callback.</param>
        /// <param name="tagData">The Client tag.</param>
        /// <param name="sync">Is the request synchronous or asynchronous.</param>
        public BelmeRixGetResolvingListRequest(BelmeRixCmdGetResolvingList info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Framework Interface
        /// </summary>
        public override void Execute()
        {
            // The command data given at construction is sent as is. This class adds only the reply
            // type.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are ignored, so the callback is not invoked for an expired
            // request.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGetResolvingListRsp. That type must stay the one
            // matching this command's response.
            HandleResponse<BelmeRixEvtGetResolvingListRsp>(response);
        }
        #endregion
    }
}
