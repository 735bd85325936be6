/*
 * Asks the dongle for its supported tool versions. Execute sends the stored command through the
 * base ExecuteHelper. ResponseReceived ignores replies after a timeout and passes the others to
 * HandleResponse typed with the supported-tool-version response event.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetSupportedToolVersionsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetSupportedToolVersion, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetSupportedToolVersion m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetSupportedToolVersionsRequest(object sender, BelmeRixCmdGetSupportedToolVersion info, IBelmeRixDongleRequestManager requestMgr, 
                                                    IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                                    Ttag tagData, bool sync)
                                                    : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The constructor takes sender before info, like the other query requests and unlike
            // the write and descriptor requests. Note that the class name is plural while the
            // command type is singular.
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
            // A late reply stops here, so the timed-out request is not handled a second time.
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // The type argument is the tool-version response event this query expects from the
            // dongle.
            HandleResponse<BelmeRixEvtGetSupportedToolVersionRsp>(response);
        }
    }
}
