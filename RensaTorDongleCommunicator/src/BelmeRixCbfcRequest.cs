/*
 * Wraps two CBFC connection commands as dongle requests. Each stores its command info, sends it
 * through the base ExecuteHelper when executed, and hands each later response to the base
 * HandleResponse unless the request has already timed out. Both widen the base handled check with
 * status and L2CAP command reject packets.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixCbfcEstablishConnectionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcEstablishConnection, Ttag>
    {
        private BelmeRixCmdCbfcEstablishConnection m_requestInfo;

        public BelmeRixCbfcEstablishConnectionRequest(BelmeRixCmdCbfcEstablishConnection info, object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A response that arrives after the timeout is dropped here and never reaches
            // HandleResponse.
            if (IsRequestedTimedOut)
                return;

            // The type argument names BelmeRixEvtCbfcConnectionConfirmation as the expected event,
            // whereas the send-connection-response request below uses the untyped overload.
            HandleResponse<BelmeRixEvtCbfcConnectionConfirmation>(response);
        }

        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // With || the reject check runs only when TryNotifyStatus returns false, so a packet
            // accepted as a status notification is never tested as a command reject.
            return TryNotifyStatus(packet) || TryHandleL2CapCommandReject(packet);
        }
    }

    public class BelmeRixCbfcSendConnectionResponseRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendConnectionResponse, Ttag>
    {
        private BelmeRixCmdCbfcSendConnectionResponse m_requestInfo;

        public BelmeRixCbfcSendConnectionResponseRequest(BelmeRixCmdCbfcSendConnectionResponse info, object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            HandleResponse(response);
        }

        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // Same handled rule as the establish request: status packets first, then L2CAP command
            // rejects.
            return TryNotifyStatus(packet) || TryHandleL2CapCommandReject(packet);
        }
    }
}
