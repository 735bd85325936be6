/*
 * Wraps a discover-all-primary-services command and processes the dongle's replies. Execute passes
 * the stored command to ExecuteHelper. ResponseReceived skips replies once the request has timed
 * out; otherwise it hands them to HandleResponse, typed for the primary-services progress event.
 * Once such an event is handled, IsGattError treats GATT_ATTR_NOT_FOUND_ERROR as no error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDiscoverAllPrimaryServicesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllPrimaryServices, Ttag>
    {
        #region Constructor
        public
        BelmeRixDiscoverAllPrimaryServicesRequest (
            BelmeRixCmdDiscoverAllPrimaryServices info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Defaults to true, so attribute-not-found is an error when it arrives before any
            // progress event has been handled.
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
            isHandled = HandleResponse<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress> (response);

            if (isHandled)
            {
                // Runs only for replies HandleResponse accepted. A rejected reply leaves the flag
                // as it was.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // Either check may claim the packet. TryEvtGattStopNotification is consulted only when
            // TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // The override can only lower the base verdict. Example: base true for
            // GATT_ATTR_NOT_FOUND_ERROR with the flag false gives false. Statuses the base does
            // not count, and other GATT errors, pass through unchanged.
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
            if (IsResponseOfType<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress> (response))
            {
                // One-way switch: nothing in this class sets the flag back to true.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdDiscoverAllPrimaryServices m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixDiscoverAllPrimaryServicesRequest
}   // RensaTor.DongleCommunicator
