/*
 * Holds a write-characteristic-value command and runs it through the base request. Execute passes
 * the stored command to ExecuteHelper. ResponseReceived forwards each reply that arrives before
 * the timeout to the non-generic HandleResponse overload. CheckHandled accepts a packet when
 * either of its two checks does, and GATT error rules stay as the base defines them.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixWriteCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteCharacteristicValue, Ttag>
    {
        #region Constructor
        public
        BelmeRixWriteCharacteristicValueRequest (
            BelmeRixCmdWriteCharacteristicValue info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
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
                // Returning early keeps replies that arrive after the timeout away from
                // HandleResponse.
                return;
            }   // if :: timed out

            // Uses the overload without a reply type, and its result is discarded.
            HandleResponse (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // The second check is tried only when TryNotifyStatus returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled
        #endregion // Overriden methods

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdWriteCharacteristicValue m_requestInfo;
        #endregion // Private data
    }   // BelmeRixWriteCharacteristicValueRequest
}   // RensaTor.DongleCommunicator
