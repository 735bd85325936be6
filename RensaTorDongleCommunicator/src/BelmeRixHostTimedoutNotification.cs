/*
 * Sends a host-timed-out notification through the base ExecuteHelper. The request is typed
 * NO_RESPONSE, and ResponseReceived ignores anything delivered to it. Unlike the disconnect
 * notification, its constructor calls the base without a sync argument, so the base's choice for
 * that argument applies.
 */
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixHostTimedoutNotification<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdHostTimedoutNotification, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdHostTimedoutNotification m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixHostTimedoutNotification(object sender, BelmeRixCmdHostTimedoutNotification info, IBelmeRixDongleRequestManager requestMgr, 
                                        IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
                                        : base(sender, requestMgr, channel, cb, tagData)
        {
            m_requestInfo = info;
            // This flag is cleared here, as in the disconnect notification and the device-id
            // request, the other classes in these files that clear it.
            m_sendTimeoutNotificationToDongle = false; 
            m_requestType = BelmeRixCommandType.NO_RESPONSE; // No response is expected
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            // Unlike the disconnect notification, this request is sent through the shared
            // ExecuteHelper path and not with a hand-built packet.
            ExecuteHelper(m_requestInfo);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
        }
    }
}
