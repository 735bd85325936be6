/*
 * Holds a signed write-without-response command and runs it through the base request. Execute
 * passes the stored command to ExecuteHelper. ResponseReceived forwards each reply that arrives
 * before the timeout to the non-generic HandleResponse overload. CheckHandled accepts a packet
 * that either TryNotifyStatus or TryEvtGattStopNotification accepts.
 */
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixSignedCharacteristicValueWriteWithoutResponseRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse, Ttag>
    {
        #region Constructor
        public
        BelmeRixSignedCharacteristicValueWriteWithoutResponseRequest (
            BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info,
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
                // An early return means a reply that arrives after the timeout never reaches
                // HandleResponse.
                return;
            }   // if :: timed out

            // No reply event type is named here, and the result of HandleResponse is ignored.
            HandleResponse (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // The || short-circuits, so TryEvtGattStopNotification runs only when TryNotifyStatus
            // returns false.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled
        #endregion // Overriden methods

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse m_requestInfo;
        #endregion // Private data
    }   // BelmeRixSignedCharacteristicValueWriteWithoutResponseRequest
}   // RensaTor.DongleCommunicator
