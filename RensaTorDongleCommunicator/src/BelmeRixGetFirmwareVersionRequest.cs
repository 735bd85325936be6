/*
 * Reads the firmware version from the dongle. The constructor keeps the command, Execute sends it
 * through the base ExecuteHelper, and ResponseReceived passes replies that arrive before a timeout
 * to HandleResponse typed with the firmware-version response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetFirmwareVersionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetFirmwareVersion, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetFirmwareVersion m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetFirmwareVersionRequest(object sender, BelmeRixCmdGetFirmwareVersion info, IBelmeRixDongleRequestManager requestMgr, 
                                              IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                              Ttag tagData, bool sync)
                                              : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // As with the other query requests, the constructor takes sender before info, the
            // opposite of the write and descriptor requests.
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
            // A timed-out request ignores any reply that still arrives.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The type argument identifies the firmware-version response event as the reply this
            // request expects.
            HandleResponse<BelmeRixEvtGetFirmwareVersionRsp>(response);
        }
    }
}
