/*
 * Reads the hardware version from the dongle. The stored command is sent through the base
 * ExecuteHelper when Execute runs. Replies that arrive before the request times out go to
 * HandleResponse typed with the hardware-version response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetHardwareVersionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetHardwareVersion, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetHardwareVersion m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetHardwareVersionRequest(object sender, BelmeRixCmdGetHardwareVersion info, IBelmeRixDongleRequestManager requestMgr, 
                                              IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                              Ttag tagData, bool sync)
                                              : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The constructor takes sender before info, which is the reverse of the order in the
            // write and descriptor requests.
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
            // After a timeout, the reply is returned from here without being handled.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The response event type passed here is the one this query expects back from the
            // dongle.
            HandleResponse<BelmeRixEvtGetHardwareVersionRsp>(response);
        }
    }
}
