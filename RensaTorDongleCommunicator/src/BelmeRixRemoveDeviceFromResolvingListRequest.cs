using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the remove-device-from-resolving-list command. The reply is handled untyped, because
    /// the command returns no data beyond its outcome.
    /// </summary>
    public class BelmeRixRemoveDeviceFromResolvingListRequest<Ttag>
    : BelmeRixDongleRequestBase<BelmeRixCmdRemoveDeviceFromResolvingList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdRemoveDeviceFromResolvingList m_requestInfo;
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
        public BelmeRixRemoveDeviceFromResolvingListRequest(BelmeRixCmdRemoveDeviceFromResolvingList info, object sender,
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
            // The stored command is sent unchanged through the shared base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies arriving after the timeout are dropped, so the client sees either a timeout
            // or a reply, never both from this check.
            if (IsRequestedTimedOut) 
                return;

            // The untyped overload is used because there is no response event type to decode here.
            HandleResponse(response);
        }
        #endregion
    }
}
