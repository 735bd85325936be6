using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Request that reads several characteristic values in one command and expects a
    /// BelmeRixEvtReadMultipleCharacteristicsValueRsp reply. Every GATT error status is handled the
    /// way the base class decides.
    /// </summary>
    public class BelmeRixReadMultipleCharacteristicValuesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadMultipleCharacteristicValues, Ttag>
    {
        #region Constructor
        public
        BelmeRixReadMultipleCharacteristicValuesRequest (
            BelmeRixCmdReadMultipleCharacteristicValues info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            // Kept so that Execute sends the same command each time it runs.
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
                // Replies that arrive after the timeout are ignored.
                return;
            }   // if :: timed out

            HandleResponse<BelmeRixEvtReadMultipleCharacteristicsValueRsp> (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Overriden methods
        override protected bool
        CheckHandled (BelmeRixDongleResponsePacket packet)
        {
            // A status notification or a GATT stop notification also counts as handled for this
            // request.
            return (TryNotifyStatus (packet) || TryEvtGattStopNotification (packet));
        }   // CheckHandled
        #endregion // Overriden methods

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdReadMultipleCharacteristicValues m_requestInfo;
        #endregion // Private data
    }   // BelmeRixReadMultipleCharacteristicValuesRequest
}   // RensaTor.DongleCommunicator
