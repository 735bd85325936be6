/*
 * Asks the dongle which GATT roles it supports. The constructor stores the command, Execute sends
 * it through the base ExecuteHelper, and ResponseReceived passes replies that arrive in time to
 * HandleResponse typed with the supported-GATT-roles response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetSupportedGattRolesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetSupportedGattRoles, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetSupportedGattRoles m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetSupportedGattRolesRequest(object sender, BelmeRixCmdGetSupportedGattRoles info, IBelmeRixDongleRequestManager requestMgr, 
                                                 IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                                 Ttag tagData, bool sync)
                                                 : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // Parameter order here is sender and then info, the reverse of the write and
            // descriptor requests, so callers must match it.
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
            // Replies for a request that has already timed out are discarded at this point.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The generic argument names the supported-GATT-roles response event as the expected
            // reply.
            HandleResponse<BelmeRixEvtGetSupportedGattRolesRsp>(response);
        }
    }
}
