using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetPeerBDAddrRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Peer Dongle Device BDAddr command. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetPeerBDAddrRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerBDAddr, Ttag>
    {
        /// <summary>
        /// Command payload for the peer address query.
        /// </summary>
        BelmeRixCmdGetPeerBDAddr m_requestInfo;

        public BelmeRixGetPeerBDAddrRequest
            (
              BelmeRixCmdGetPeerBDAddr info,
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored for Execute.
            m_requestInfo = info;
            // This overrides the base request type with Controller. Other requests in this group
            // leave it at the default, so this decides how the request is routed.
            m_requestType = BelmeRixCommandType.Controller;
        }

        public override void Execute()
        {
            // The base helper sends the stored command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Responses that arrive after the timeout are dropped.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetPeerBDAddrRsp.
            HandleResponse<BelmeRixEvtGetPeerBDAddrRsp>(response);
        }
    }
}
