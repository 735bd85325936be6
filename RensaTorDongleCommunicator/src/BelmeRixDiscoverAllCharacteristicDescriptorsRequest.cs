/*
 * Wraps a discover-all-characteristic-descriptors command as a dongle request and processes the
 * replies until the request ends. Execute passes the stored command to ExecuteHelper.
 * ResponseReceived drops replies after a timeout and otherwise hands them to HandleResponse, typed
 * for the descriptor progress event. Once a progress event has been handled, IsGattError stops
 * counting GATT_ATTR_NOT_FOUND_ERROR as an error.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixDiscoverAllCharacteristicDescriptorsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllCharacteristicDescriptors, Ttag>
    {
        #region Constructor
        public
        BelmeRixDiscoverAllCharacteristicDescriptorsRequest (
            BelmeRixCmdDiscoverAllCharacteristicDescriptors info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Starts true, so an attribute-not-found status that arrives before any progress event
            // is still reported as a GATT error.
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
            isHandled = HandleResponse<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress> (response);

            if (isHandled)
            {
                // Runs only after HandleResponse reports the reply as handled. A reply the base
                // rejects can never clear the flag.
                CheckAndUpdateAttrNotFoundInterpretation (response);
            }

        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // True if either check accepts the packet. Because || short-circuits,
            // TryEvtGattStopNotification runs only when TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled

        override protected bool
        IsGattError (BelmeRixAutoRequestStatus status)
        {
            bool isGattException = base.IsGattError (status);

            // This override can only narrow the base verdict. Example: with the flag cleared, a
            // base result of true for GATT_ATTR_NOT_FOUND_ERROR becomes false. Every other status
            // keeps the base result.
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
            if (IsResponseOfType<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress> (response))
            {
                // The change is one-way: nothing in this class sets the flag back to true.
                m_isAttrNotFoundError = false;
            }
        }   // CheckAndUpdateAttrNotFoundInterpretation
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdDiscoverAllCharacteristicDescriptors m_requestInfo;
        private bool m_isAttrNotFoundError;
        #endregion // Private data
    }   // BelmeRixDiscoverAllCharacteristicDescriptorsRequest
}   // RensaTor.DongleCommunicator
