/*
 * Wraps a read-by-characteristic-UUID command and processes the dongle's replies. Execute passes
 * the stored command to ExecuteHelper. ResponseReceived ignores replies once the request has timed
 * out and otherwise hands them to HandleResponse, typed for the by-UUID read reply. After the
 * first such reply is handled, IsGattError no longer treats GATT_ATTR_NOT_FOUND_ERROR as an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixReadUsingCharacteristicUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadUsingCharacteristicUUID, Ttag>
    {
        #region Constructor
        public
        BelmeRixReadUsingCharacteristicUUIDRequest (
            BelmeRixCmdReadUsingCharacteristicUUID info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // True at first, so attribute-not-found counts as a GATT error until one read reply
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
            isHandled = HandleResponse<BelmeRixEvtReadUsingCharacteristicUUIDRsp> (response);

            if (isHandled)
            {
                // Only reached for replies HandleResponse accepted. Others leave the flag
                // unchanged.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // Accepts the packet when either check does. The || skips the second check once
            // TryNotifyStatus succeeds.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // Only a base true can change, and only to false. Example: base true, status
            // GATT_ATTR_NOT_FOUND_ERROR and flag false returns false. Every other case returns the
            // base verdict.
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
            if (IsResponseOfType<BelmeRixEvtReadUsingCharacteristicUUIDRsp> (response))
            {
                // One-way: nothing in this class sets the flag back to true.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdReadUsingCharacteristicUUID m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixReadUsingCharacteristicUUIDRequest
}   // RensaTor.DongleCommunicator
