/*
 * Wraps one exchange-GATT-MTU-size command as a dongle request. The constructor keeps the typed
 * command, Execute passes it to the base class's ExecuteHelper, and ResponseReceived hands each
 * reply that arrives before a timeout to the base HandleResponse typed with the exchange-MTU
 * response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixExchangeGattMtuSizeRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdExchangeGattMtuSize, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdExchangeGattMtuSize m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixExchangeGattMtuSizeRequest(BelmeRixCmdExchangeGattMtuSize info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply that turns up after the request has timed out is dropped here, so
            // HandleResponse does not see it.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The type argument tells the base which response event type this request expects.
            HandleResponse<BelmeRixEvtExchangeGattMtuSizeRsp>(response);
        }
    }
}
