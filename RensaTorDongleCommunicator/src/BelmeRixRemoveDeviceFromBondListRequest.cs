using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the remove-device-from-bond-list command. The reply is handled untyped, because only
    /// its outcome is of interest.
    /// </summary>
    public class BelmeRixRemoveDeviceFromBondListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdRemoveDeviceFromBondList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdRemoveDeviceFromBondList m_requestInfo;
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
        public BelmeRixRemoveDeviceFromBondListRequest(BelmeRixCmdRemoveDeviceFromBondList info, object sender,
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
            // The stored command is sent through the shared base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies received after the timeout are ignored, so a request that has already ended
            // is not completed again.
            if (IsRequestedTimedOut) 
                return;

            // Untyped handling: no response event type is tied to this command.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the clear-bond-list command. Like removing a single device, it uses untyped reply
    /// handling and checks for timeout before handling a reply.
    /// </summary>
    public class BelmeRixClearBondListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdClearBondList, Ttag>
    {
        #region private data memebers
        BelmeRixCmdClearBondList m_requestInfo;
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
        public BelmeRixClearBondListRequest(BelmeRixCmdClearBondList info, object sender,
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
            // The command data from construction is sent unchanged.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply is discarded once the request has timed out, so the client callback
            // does not fire after the timeout.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled untyped, because this command returns no data beyond its
            // outcome.
            HandleResponse(response);
        }
        #endregion
    }
}
