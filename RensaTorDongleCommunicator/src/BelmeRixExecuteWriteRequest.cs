/*
 * Sends one execute-write command and routes its replies. Execute passes the stored command to the
 * base ExecuteHelper. ResponseReceived drops replies once the request has timed out and otherwise
 * calls the untyped HandleResponse. The CheckHandled override gives the base two extra checks,
 * TryNotifyStatus and then TryEvtGattStopNotification, and reports true if either one accepts the
 * packet.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixExecuteWriteRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdExecuteWrite, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdExecuteWrite m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixExecuteWriteRequest(BelmeRixCmdExecuteWrite info, object sender,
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
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // This call is untyped, unlike the query requests, which pass the response event type
            // they expect.
            HandleResponse(response);
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The || short-circuits: once TryNotifyStatus returns true, TryEvtGattStopNotification
            // is not called for that packet, so the order matters if both could match.
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }
    }
}
