using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the clear-resolving-list command. It has no per-device data, and its reply is handled
    /// untyped.
    /// </summary>
    public class BelmeRixClearResolvingListRequest<Ttag>
    : BelmeRixDongleRequestBase<BelmeRixCmdClearResolvingList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdClearResolvingList m_requestInfo;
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
        public BelmeRixClearResolvingListRequest(BelmeRixCmdClearResolvingList info, object sender,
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
            // The command data from construction is sent unchanged through the base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply after the timeout is ignored, so the callback does not run for an
            // expired request.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled without decoding it into a typed event.
            HandleResponse(response);
        }
        #endregion
    }
}
