/*
 * Wraps a discover-primary-services-by-UUID command and processes the dongle's replies. Execute
 * passes the stored command to ExecuteHelper. ResponseReceived drops replies once the request has
 * timed out and otherwise routes them to HandleResponse, typed for the matching progress event.
 * After one such event has been handled, IsGattError no longer counts GATT_ATTR_NOT_FOUND_ERROR as
 * an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDiscoverPrimaryServicesByUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverPrimaryServicesByUUID, Ttag>
    {
        #region Constructor
        public
        BelmeRixDiscoverPrimaryServicesByUUIDRequest (
            BelmeRixCmdDiscoverPrimaryServicesByUUID info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Starts true, so attribute-not-found remains a GATT error while no progress event has
            // yet been handled.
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
            isHandled = HandleResponse<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress> (response);

            if (isHandled)
            {
                // Follows HandleResponse, so only a reply the base reported as handled can clear
                // the flag.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // Accepts the packet if either check does. TryEvtGattStopNotification runs only after
            // TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // The result can only go from the base's true to false. Example: base true with status
            // GATT_ATTR_NOT_FOUND_ERROR and the flag cleared gives false. All other statuses keep
            // the base result.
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
            if (IsResponseOfType<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress> (response))
            {
                // A one-way change: nothing in this class restores the flag to true.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdDiscoverPrimaryServicesByUUID m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixDiscoverPrimaryServicesByUUIDRequest
}   // RensaTor.DongleCommunicator
