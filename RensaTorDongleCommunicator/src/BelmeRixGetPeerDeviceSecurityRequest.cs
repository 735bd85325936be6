using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetPeerDeviceSecurityRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Peer device security request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetPeerDeviceSecurityRequest<Ttag>
      : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Command payload for reading the peer security settings.
        /// </summary>
        BelmeRixCmdGetPeerDeviceSecurity m_requestInfo;

        public BelmeRixGetPeerDeviceSecurityRequest
            (
              BelmeRixCmdGetPeerDeviceSecurity info,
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
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A timed-out request ignores any replies that come later.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetPeerDeviceSecurityRsp.
            HandleResponse<BelmeRixEvtGetPeerDeviceSecurityRsp>(response);
        }
    }
}
