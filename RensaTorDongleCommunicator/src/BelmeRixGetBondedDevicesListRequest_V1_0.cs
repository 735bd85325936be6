 using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Request that asks the dongle for its list of bonded devices and reports replies of type
    /// BelmeRixEvtGetBondedDevicesListRsp_V1_0 through the callback.
    /// </summary>
    public class BelmeRixGetBondedDevicesListRequest_V1_0<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetBondedDevicesList, Ttag>
    {
        #region Constructor
        /// <summary>
        /// Unlike the other requests in this folder, sender comes before info here, so callers must
        /// pass the arguments in this order.
        /// </summary>
        public
        BelmeRixGetBondedDevicesListRequest_V1_0 (
            object sender,
            BelmeRixCmdGetBondedDevicesList info,
            IBelmeRixDongleRequestManager requestMgr,
            RensaTor.Common.Hardware.IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Only this request sets the request type itself; the value is
            // BONDED_DEVICES_LIST_REQ.
            m_requestType = BelmeRixCommandType.BONDED_DEVICES_LIST_REQ;
        }
        #endregion // Constructor

        #region IBelmeRixCommandRequest members
        override public void
        Execute ()
        {
            // Sends the stored command through the base helper.
            ExecuteHelper (m_requestInfo);
        }   // Execute

        override public void
        ResponseReceived (BelmeRixResponseData response)
        {
            // Check if time out has happened
            if (IsRequestedTimedOut)
            {
                // Once the request has timed out, late replies are dropped and the callback is not
                // invoked again.
                return;
            }   // if :: timed out

            HandleResponse<BelmeRixEvtGetBondedDevicesListRsp_V1_0> (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdGetBondedDevicesList m_requestInfo;
        #endregion // Private data
    }   // BelmeRixGetBondedDevicesListRequest_V1_0
}   // namespace RensaTor.DongleCommunicator
