/*
 * Asks the dongle which GAP roles it supports. Execute hands the stored command to the base
 * ExecuteHelper. ResponseReceived forwards each reply that arrives before a timeout to
 * HandleResponse typed with the supported-GAP-roles response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetSupportedGapRolesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetSupportedGapRoles, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetSupportedGapRoles m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetSupportedGapRolesRequest(object sender, BelmeRixCmdGetSupportedGapRoles info, IBelmeRixDongleRequestManager requestMgr, 
                                                IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                                Ttag tagData, bool sync)
                                                : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The command is kept as its concrete type. The constructor lists sender before info,
            // unlike the write and descriptor requests.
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
            // The timeout test runs before any handling, so a reply that comes too late changes
            // nothing.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The typed call tells the base to expect the supported-GAP-roles response event.
            HandleResponse<BelmeRixEvtGetSupportedGapRolesRsp>(response);
        }
    }
}
