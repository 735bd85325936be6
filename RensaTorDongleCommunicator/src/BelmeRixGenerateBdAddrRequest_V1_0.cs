 /*
  * Holds a generate-address command and runs it through the base request. The constructor stores
  * the command, and Execute passes it to ExecuteHelper. ResponseReceived forwards each reply that
  * arrives before the timeout to HandleResponse, typed for the address reply. No GATT error or
  * packet-check behaviour is overridden.
  */
 using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Request that asks the dongle to generate a device address and expects a
    /// BelmeRixEvtGenerateBdAddrRsp reply.
    /// </summary>
    public class BelmeRixGenerateBdAddrRequest_V1_0<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGenerateBdAddr_V1_0, Ttag>
    {
        #region Constructor
        public
        BelmeRixGenerateBdAddrRequest_V1_0 (
            BelmeRixCmdGenerateBdAddr_V1_0 info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            // Stored unchanged; only Execute reads it again.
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
                // Returning here means HandleResponse never sees a reply that arrives after the
                // timeout.
                return;
            }   // if :: timed out

            // The bool result is discarded, because nothing else in this class depends on whether
            // the reply was handled.
            HandleResponse<BelmeRixEvtGenerateBdAddrRsp> (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdGenerateBdAddr_V1_0 m_requestInfo;
        #endregion // Private data
    }   // BelmeRixGenerateBdAddrRequest_V1_0
}   // namespace RensaTor.DongleCommunicator
