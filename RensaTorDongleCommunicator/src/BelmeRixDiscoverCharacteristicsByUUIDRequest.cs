/*
 * Wraps a discover-characteristics-by-UUID command and processes the dongle's replies. Execute
 * passes the stored command to ExecuteHelper. ResponseReceived ignores replies after a timeout and
 * otherwise gives them to HandleResponse, typed for the by-UUID characteristics progress event.
 * After the first handled progress event, IsGattError stops treating GATT_ATTR_NOT_FOUND_ERROR as
 * an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDiscoverCharacteristicsByUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverCharacteristicsByUUID, Ttag>
    {
        #region Constructor
        public
        BelmeRixDiscoverCharacteristicsByUUIDRequest (
            BelmeRixCmdDiscoverCharacteristicsByUUID info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // True at first, so attribute-not-found is reported as a GATT error until a progress
            // event has been handled.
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
            isHandled = HandleResponse<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress> (response);

            if (isHandled)
            {
                // Placed after HandleResponse, so the flag only changes for replies the base
                // accepted.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // True when either check accepts the packet. The || means the second check is skipped
            // once TryNotifyStatus succeeds.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // The override narrows the base verdict and never widens it. Example: base true,
            // status GATT_ATTR_NOT_FOUND_ERROR and flag false returns false. Every other case
            // returns the base result.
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
            if (IsResponseOfType<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress> (response))
            {
                // Nothing sets the flag back, so the change holds for the rest of this request.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdDiscoverCharacteristicsByUUID m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixDiscoverCharacteristicsByUUIDRequest
}   // RensaTor.DongleCommunicator
