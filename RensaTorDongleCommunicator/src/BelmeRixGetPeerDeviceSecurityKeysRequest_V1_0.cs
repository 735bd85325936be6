/*
 * Holds a peer-security-keys command and runs it through the base request. The constructor stores
 * the command, and Execute passes it to ExecuteHelper. ResponseReceived forwards each reply that
 * arrives before the timeout to HandleResponse, typed for the security-keys reply. No GATT error
 * or packet-check behaviour is overridden here.
 */
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Request that reads the security keys stored for a peer device and expects a
    /// BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0 reply.
    /// </summary>
    public class BelmeRixGetPeerDeviceSecurityKeysRequest_V1_0<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0, Ttag>
    {
        #region Constructor
        public
        BelmeRixGetPeerDeviceSecurityKeysRequest_V1_0 (
            BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0 info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            ) : base (sender, requestMgr, channel, cb, tagData, sync)
        {
            // Kept unchanged; Execute is the only member that reads it again.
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
                // Returning early means a reply that arrives after the timeout never reaches
                // HandleResponse.
                return;
            }   // if :: timed out

            // The bool result is ignored, because no later step in this class depends on whether
            // the reply was handled.
            HandleResponse<BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0> (response);
        }   // ResponseReceived
        #endregion // IBelmeRixCommandRequest members

        #region Private methods
        #endregion // Private methods

        #region Private data
        private BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0 m_requestInfo;
        #endregion // Private data
    }   // BelmeRixGetPeerDeviceSecurityKeysRequest_V1_0
}   // namespace RensaTor.DongleCommunicator
