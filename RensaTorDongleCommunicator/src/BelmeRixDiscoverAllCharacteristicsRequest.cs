/*
 * Wraps a discover-all-characteristics command and processes the dongle's replies. Execute passes
 * the stored command to ExecuteHelper. ResponseReceived ignores replies once the request has timed
 * out and otherwise feeds them to HandleResponse, typed for the characteristics progress event.
 * After the first handled progress event, IsGattError no longer treats GATT_ATTR_NOT_FOUND_ERROR
 * as an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDiscoverAllCharacteristicsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllCharacteristics, Ttag>
    {
        #region Constructor
        public
        BelmeRixDiscoverAllCharacteristicsRequest (
            BelmeRixCmdDiscoverAllCharacteristics info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Starts true, so attribute-not-found counts as a GATT error until at least one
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
            isHandled = HandleResponse<BelmeRixEvtDiscoverAllCharacteristicsResultProgress> (response);

            if (isHandled)
            {
                // Called after HandleResponse, so only a reply the base accepted can change how
                // later statuses are judged.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // Accepts the packet if either check does. The second check is tried only when
            // TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // This override only ever turns a base true into false. Example: base true, status
            // GATT_ATTR_NOT_FOUND_ERROR and flag false gives false. A base false stays false, and
            // any other error keeps the base result.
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
            if (IsResponseOfType<BelmeRixEvtDiscoverAllCharacteristicsResultProgress> (response))
            {
                // Nothing resets the flag, so the relaxed rule lasts for the rest of this request
                // object's life.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdDiscoverAllCharacteristics m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixDiscoverAllCharacteristicsRequest
}   // RensaTor.DongleCommunicator
