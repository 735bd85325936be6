/*
 * Requests the device description from the dongle. Execute forwards the stored command to the base
 * ExecuteHelper. ResponseReceived discards replies after a timeout and passes the rest to
 * HandleResponse typed with the device-description response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetDeviceDescriptionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceDescription, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetDeviceDescription m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetDeviceDescriptionRequest(object sender, BelmeRixCmdGetDeviceDescription info, IBelmeRixDongleRequestManager requestMgr, 
                                                IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                                Ttag tagData, bool sync)
                                                : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The command is stored once here and sent as is by Execute. Note that sender precedes
            // info in this constructor, unlike in the write and descriptor requests.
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
            // The timeout check comes first, so a late reply has no effect on the request.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The typed call declares the device-description response event as the expected reply
            // type.
            HandleResponse<BelmeRixEvtGetDeviceDescriptionRsp>(response);
        }
    }
}
