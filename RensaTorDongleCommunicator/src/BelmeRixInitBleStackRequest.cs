/*
 * Asks the dongle to initialise its BLE stack. Execute passes the stored command to the base
 * ExecuteHelper. Replies that arrive before a timeout go to the untyped HandleResponse, because no
 * response event type is named for this command.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixInitBleStackRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdInitBleStack, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdInitBleStack m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixInitBleStackRequest(object sender, BelmeRixCmdInitBleStack info, IBelmeRixDongleRequestManager requestMgr, 
                                        IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                        Ttag tagData, bool sync)
                                        : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The command is kept as its concrete type and used unchanged by Execute.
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
            // Once the request has timed out, this return keeps the reply from reaching
            // HandleResponse.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The call is untyped, so no specific response event type is declared for this
            // request.
            HandleResponse(response);
        }
    }
}
