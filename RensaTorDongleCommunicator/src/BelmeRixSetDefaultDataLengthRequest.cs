using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the set-default-data-length command and completes on the dongle's reply. The reply is
    /// passed on without being decoded into a specific event type, because this command returns no
    /// data the client needs.
    /// </summary>
    public class BelmeRixSetDefaultDataLengthRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetDefaultDataLength, Ttag>
    {
        #region private data memebers
        BelmeRixCmdSetDefaultDataLength m_requestInfo;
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
        public BelmeRixSetDefaultDataLengthRequest(BelmeRixCmdSetDefaultDataLength info, object sender,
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
            // The base helper takes care of the send, so this command goes out the same way as
            // every other command request.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // If the request has already timed out, a late reply is dropped here. Without this
            // check, the client callback could fire for a request that has already ended.
            if (IsRequestedTimedOut) 
                return;

            // This untyped overload handles the reply without decoding a response event.
            HandleResponse(response);
        }
        #endregion
    }
}
