/*
 * Wraps a read-long-characteristic-value command and processes the dongle's replies. Execute
 * passes the stored command to ExecuteHelper. ResponseReceived drops replies after a timeout and
 * otherwise gives them to HandleResponse, typed for the long-read reply. Once a long-read reply
 * has been handled, IsGattError stops counting GATT_INVALID_OFFSET_ERROR as an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixReadLongCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadLongCharacteristicValue, Ttag>
    {
        #region Constructor
        public
        BelmeRixReadLongCharacteristicValueRequest (
            BelmeRixCmdReadLongCharacteristicValue info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Starts true, so an invalid-offset status that arrives before any long-read reply is
            // handled is reported as a GATT error.
            m_isInvalidOffsetError = true;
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
            isHandled = HandleResponse<BelmeRixEvtReadLongCharacteristicValueRsp> (response);

            if (isHandled)
            {
                // Runs after HandleResponse, so only a reply the base accepted can change how
                // invalid-offset is judged.
                CheckAndUpdateInvalidOffsetInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // True if either check accepts the packet. TryEvtGattStopNotification is tried only
            // when TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // This override can only narrow the base verdict. Example: base true for
            // GATT_INVALID_OFFSET_ERROR after a handled reply gives false. Other statuses,
            // including other GATT errors, keep the base result.
            if (isGattException && status == BelmeRixAutoRequestStatus.GATT_INVALID_OFFSET_ERROR)
            {
                isGattException = m_isInvalidOffsetError;
            }   // if :: base status is error && status is GATT error

            return isGattException;
        }   // IsGattError
        #endregion // Overriden methods

        #region Private methods
        private void
        CheckAndUpdateInvalidOffsetInterpretation (BelmeRixResponseData response)
        {
            if (IsResponseOfType<BelmeRixEvtReadLongCharacteristicValueRsp> (response))
            {
                // Nothing resets the flag, so the relaxed rule lasts for the rest of this request.
                m_isInvalidOffsetError = false;
            }
        }   // CheckAndUpdateInvalidOffsetInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdReadLongCharacteristicValue m_requestInfo;
        private bool m_isInvalidOffsetError;
        #endregion // Private data
    }   // BelmeRixReadLongCharacteristicValueRequest
}   // RensaTor.DongleCommunicator
