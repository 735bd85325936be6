/*
 * Wraps a CBFC flow-control-credit command as a dongle request. It follows the same
 * send-then-handle pattern as the data and disconnect requests: the constructor stores the
 * command, Execute sends it through ExecuteHelper, and ResponseReceived forwards replies to
 * HandleResponse until the request times out. CheckHandled tries the status path and then the
 * L2CAP command-reject path.
 */
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixCbfcSendFlowControlCreditRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendFlowControlCredit, Ttag>
    {
        private BelmeRixCmdCbfcSendFlowControlCredit m_requestInfo;
        
        public BelmeRixCbfcSendFlowControlCreditRequest(BelmeRixCmdCbfcSendFlowControlCredit info,
                                                     object sender,
                                                     IBelmeRixDongleRequestManager requestMgr,
                                                     IBelmeRixTransportChannel channel,
                                                     BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                     Ttag tagData,
                                                     bool sync)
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
            {
                // A timed-out request stops processing replies here.
                return;
            }

            // Uses the HandleResponse overload without a type argument, so no specific reply event
            // type is named here, unlike the data and disconnect requests.
            HandleResponse(response);
        }

        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // TryHandleL2CapCommandReject runs only when TryNotifyStatus returns false.
            return TryNotifyStatus(packet) || TryHandleL2CapCommandReject(packet);
        }
    }
}
