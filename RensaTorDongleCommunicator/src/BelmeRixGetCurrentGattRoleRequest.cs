/*
 * Queries the dongle for its current GATT role. The stored command goes out through the base
 * ExecuteHelper when Execute runs. Any reply received before the request times out is passed to
 * HandleResponse typed with the current-GATT-role response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetCurrentGattRoleRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetCurrentGattRole, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetCurrentGattRole m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetCurrentGattRoleRequest(object sender, BelmeRixCmdGetCurrentGattRole info, IBelmeRixDongleRequestManager requestMgr, 
                                              IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                              Ttag tagData, bool sync)
                                              : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The constructor's parameter order is sender first and then info, unlike the write
            // and descriptor requests, which take info first.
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
            // Once the request has timed out, the reply is ignored and nothing is passed on.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The generic argument tells the base which response event type belongs to this
            // request.
            HandleResponse<BelmeRixEvtGetCurrentGattRoleRsp>(response);
        }
    }
}
