using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the add-device-to-resolving-list command. The reply is handled untyped, because only
    /// the outcome of the command matters to the caller.
    /// </summary>
    public class BelmeRixAddDeviceToResolvingListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdAddDeviceToResolvingList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdAddDeviceToResolvingList m_requestInfo;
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
        public BelmeRixAddDeviceToResolvingListRequest(BelmeRixCmdAddDeviceToResolvingList info, object sender,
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
            // The command goes out through the base helper, the same path every command request in
            // this set uses.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply that arrives after the timeout is discarded, so a request that has already
            // ended does not complete a second time.
            if (IsRequestedTimedOut) 
                return;

            // Untyped handling: the reply is not decoded into a specific response event.
            HandleResponse(response);
        }
        #endregion
    }
}
