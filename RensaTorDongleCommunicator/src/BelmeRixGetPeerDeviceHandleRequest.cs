using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetPeerDeviceHandleRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Peer Dongle Device Handle command. 
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetPeerDeviceHandleRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceHandle, Ttag>
    {
        /// <summary>
        /// Command payload for the peer handle lookup.
        /// </summary>
        BelmeRixCmdGetPeerDeviceHandle m_requestInfo;

        public BelmeRixGetPeerDeviceHandleRequest
            (
              BelmeRixCmdGetPeerDeviceHandle info,
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored. The request type stays at the base default.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The base helper sends the stored command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once timed out, the request ignores any late replies.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetPeerDeviceHandleRsp.
            HandleResponse<BelmeRixEvtGetPeerDeviceHandleRsp>(response);
        }
    }
}
