/*
 * Wraps a CBFC disconnect command as a dongle request. Execute sends the stored command through
 * ExecuteHelper, and ResponseReceived passes replies to HandleResponse, typed on the disconnect
 * confirmation event, unless the request has timed out. CheckHandled offers each packet first to
 * the status path and then to the L2CAP command-reject path.
 */
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixCbfcSendDisconnectRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendDisconnect, Ttag>
    {
        private BelmeRixCmdCbfcSendDisconnect m_requestInfo;
        
        public BelmeRixCbfcSendDisconnectRequest(BelmeRixCmdCbfcSendDisconnect info,
                                              object sender,
                                              IBelmeRixDongleRequestManager requestMgr,
                                              IBelmeRixTransportChannel channel,
                                              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                              Ttag tagData,
                                              bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Of the three CBFC send requests in this set, only this one sets m_requestType
            // explicitly. The data and credit requests keep the value left by the base
            // constructor.
            m_requestType = BelmeRixCommandType.Send;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Late replies after a timeout are dropped before any handling.
            if (IsRequestedTimedOut)
            {
                return;
            }

            HandleResponse<BelmeRixEvtCbfcDisconnectConfirmation>(response);
        }

        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The reject check is evaluated only if the status notification did not already claim
            // the packet.
            return TryNotifyStatus(packet) || TryHandleL2CapCommandReject(packet);
        }
    }
}
