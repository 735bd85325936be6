/*
 * Queries the dongle for its device id. Execute sends the stored command through ExecuteHelper,
 * and replies that arrive before a timeout go to HandleResponse typed with the device-id response
 * event. The constructor turns off the timeout notification to the dongle. The StartTimer override
 * starts the request timer from the timeout that RequestInfoMapper maps to this command type, but
 * only when such a mapping exists and its Key is true.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetDeviceIdRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceId, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdGetDeviceId m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixGetDeviceIdRequest(object sender, BelmeRixCmdGetDeviceId info, IBelmeRixDongleRequestManager requestMgr, 
                                       IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
                                       Ttag tagData, bool sync)
                                       : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // One of three classes in these files that clear this flag; the other two are the host
            // notifications.
            m_sendTimeoutNotificationToDongle = false;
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

            HandleResponse<BelmeRixEvtGetDeviceIdRsp>(response);
        }

        //-------------------------------------------------------------------
        protected override void StartTimer()
        {
            // The mapping is a pair stored in m_timeoutInfo, a field not declared in this class.
            // Key is read as whether to send a notification, and Value is the timeout handed to
            // the timer.
            bool isTimeoutDefined = RequestInfoMapper.TryGetRequestTimeout(typeof(BelmeRixCmdGetDeviceId), out m_timeoutInfo);
            var sendNotification = m_timeoutInfo.Key;
            var timeout = m_timeoutInfo.Value;

            if (isTimeoutDefined == true)
            {
                if (sendNotification == true)
                {
                    // Example: a mapping of (true, t) starts m_requestTimer with t, while (false,
                    // t) or no mapping at all leaves the timer unstarted.
                    m_requestTimer.StartTimer(timeout);
                }
            }

        }
    }
}
