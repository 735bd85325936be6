/*
 * Wraps PSM registration and unregistration commands as dongle requests. Each stores its command
 * info, sends it through the base ExecuteHelper on Execute, and passes responses to the untyped
 * base HandleResponse unless the request has timed out. Neither overrides CheckHandled, so the
 * base rule decides which packets count as handled.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterPsmRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterPsm, Ttag>
    {
        private BelmeRixCmdRegisterPsm m_requestInfo;

        public BelmeRixRegisterPsmRequest(BelmeRixCmdRegisterPsm info, object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A response arriving after the timeout is ignored and HandleResponse is not called.
            if (IsRequestedTimedOut)
                return;

            // No expected event type is given, unlike the typed calls in the version and RSSI
            // requests.
            HandleResponse(response);
        }
    }

    public class BelmeRixUnregisterPsmRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdUnregisterPsm, Ttag>
    {
        private BelmeRixCmdUnregisterPsm m_requestInfo;

        public BelmeRixUnregisterPsmRequest(BelmeRixCmdUnregisterPsm info, object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {

            // Same timeout guard as registration: a late response is dropped before
            // HandleResponse.
            if (IsRequestedTimedOut)
                return;

            HandleResponse(response);
        }
    }
}
