/*
 * Wraps a CBFC send-data command as a dongle request. The constructor stores the command, Execute
 * passes it to the base class's ExecuteHelper, and ResponseReceived hands later replies to
 * HandleResponse, typed on the data-write indication event. Replies that arrive after the request
 * has timed out are skipped.
 */
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixCbfcSendDataRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendData, Ttag>
    {
        private BelmeRixCmdCbfcSendData m_requestInfo;
        
        public BelmeRixCbfcSendDataRequest(BelmeRixCmdCbfcSendData info, 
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
            // Once the request has timed out, further replies are ignored here instead of being
            // passed to HandleResponse.
            if (IsRequestedTimedOut)
            {
                return;
            }

            HandleResponse<BelmeRixEvtCbfcDataWriteIndication>(response);
        }

        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The || short-circuits, so the L2CAP command-reject check runs only when
            // TryNotifyStatus returns false.
            return TryNotifyStatus(packet) || TryHandleL2CapCommandReject(packet);
        }
    }
}
