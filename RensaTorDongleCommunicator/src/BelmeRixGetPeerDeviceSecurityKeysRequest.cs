#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Reads the security keys the adapter holds for the peer device.
    /// </summary>
    public class BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurityKeys
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdGetPeerDeviceSecurityKeys m_requestInfo;
        
        //Constructor
        public BelmeRixGetPeerDeviceSecurityKeysRequest(BelmeRixCmdGetPeerDeviceSecurityKeys info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData
                            , bool sync)
                            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            this.m_requestInfo = info;
        }
        
        //Execute function where the request is formed and queued
        public override void Execute()
        {
            this.ExecuteHelper(m_requestInfo);
        }

        //ResponseReceived function which decides the outcome of the response received
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // We don't need to handle any more response if requested timed out already
            if (this.IsRequestedTimedOut)
                return;

            // The typed handler parses the key payload from the peer-keys reply event.
            this.HandleResponse<BelmeRixEvtGetPeerDeviceSecurityKeysRsp>(response);
        }
    }
}
