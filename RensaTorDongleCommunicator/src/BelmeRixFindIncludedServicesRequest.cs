/*
 * Wraps a find-included-services command and processes the dongle's replies. Execute passes the
 * stored command to ExecuteHelper. ResponseReceived ignores replies after a timeout and otherwise
 * hands them to HandleResponse, typed for the included-services progress event. Once a progress
 * event is handled, IsGattError treats GATT_ATTR_NOT_FOUND_ERROR as no error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixFindIncludedServicesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdFindIncludedServices, Ttag>
    {
        #region Constructor
        public
        BelmeRixFindIncludedServicesRequest (
            BelmeRixCmdFindIncludedServices info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Starts true, so attribute-not-found is an error until at least one progress event
            // has been handled.
            m_isAttrNotFoundError = true;
        }
        #endregion // Constructor

        #region IBelmeRixCommandRequest members
        override public void
        Execute ()
        {
            ExecuteHelper (m_requestInfo);
        }   // Execute

        override public void
        ResponseReceived (BelmeRixResponseData response)
        {
            // Check if time out has happened
            if (IsRequestedTimedOut)
            {
                return;
            }   // if :: timed out

            bool isHandled = false;
            isHandled = HandleResponse<BelmeRixEvtFindIncludedServicesResultProgress> (response);

            if (isHandled)
            {
                // Reached only when HandleResponse accepted the reply. Rejected replies cannot
                // clear the flag.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // Either check may claim the packet. The second runs only when TryNotifyStatus returns
            // false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // This override only turns a base true into false. Example: base true for
            // GATT_ATTR_NOT_FOUND_ERROR with the flag false gives false. Other statuses keep the
            // base result.
            if (isGattException && status == BelmeRixAutoRequestStatus.GATT_ATTR_NOT_FOUND_ERROR)
            {
                isGattException = m_isAttrNotFoundError;
            }   // if :: base status is error && status is GATT error

            return isGattException;
        }   // IsGattError
        #endregion // Overriden methods

        #region Private methods
        private void
        CheckAndUpdateAttrNotFoundInterpretation (BelmeRixResponseData response)
        {
            if (IsResponseOfType<BelmeRixEvtFindIncludedServicesResultProgress> (response))
            {
                // One-way: nothing in this class sets the flag back to true.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdFindIncludedServices m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixFindIncludedServicesRequest
}   // RensaTor.DongleCommunicator
