/*
 * Sends a GATT stop command through the base ExecuteHelper and passes replies that arrive before a
 * timeout to the untyped HandleResponse. Of the requests in these files, it is the only one whose
 * constructor sets the request type to IMMEDIATE.
 */
using RensaTor.Automation;

using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGattStopRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGattStop, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGattStop m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGattStopRequest(BelmeRixCmdGattStop info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The command is kept as its concrete type and handed to ExecuteHelper unchanged when
            // Execute runs.
            m_requestInfo = info;
            m_requestType = BelmeRixCommandType.IMMEDIATE; // Such that user can call this immediately and need not wait for response
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // Even though the request is IMMEDIATE, a reply that does arrive in time still goes
            // through HandleResponse like any other request.
            HandleResponse(response);
        }
    }
}
