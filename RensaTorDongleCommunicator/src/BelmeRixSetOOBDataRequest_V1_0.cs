/*
 * Holds a set-OOB-data command and runs it through the base request. Execute passes the stored
 * command to ExecuteHelper. ResponseReceived forwards each reply that arrives before the timeout
 * to the non-generic HandleResponse overload, so no specific reply event type is named. The base
 * packet checks and GATT error rules are kept unchanged.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixSetOOBDataRequest_V1_0<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetOOBData_V1_0, Ttag>
    {
        #region Constructor
        public
        BelmeRixSetOOBDataRequest_V1_0 (
            BelmeRixCmdSetOOBData_V1_0 info,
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
                // Returning here keeps a reply that arrives after the timeout away from
                // HandleResponse.
                return;
            }   // if :: timed out

            // Uses the overload without a type argument, and the result is not checked, because
            // nothing here depends on it.
            HandleResponse (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdSetOOBData_V1_0 m_requestInfo;
        #endregion // Private data
    }   // BelmeRixSetOOBDataRequest_V1_0
}   // namespace RensaTor.DongleCommunicator
