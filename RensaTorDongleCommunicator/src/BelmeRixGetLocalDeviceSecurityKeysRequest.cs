#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Reads the local device's security keys from the adapter.
    /// </summary>
    public class BelmeRixGetLocalDeviceSecurityKeysRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceSecurityKeys
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdGetLocalDeviceSecurityKeys m_requestInfo;
        
        //Constructor
        public BelmeRixGetLocalDeviceSecurityKeysRequest(BelmeRixCmdGetLocalDeviceSecurityKeys info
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

            // The typed handler parses the key payload from the local-keys reply event.
            this.HandleResponse<BelmeRixEvtGetLocalDeviceSecurityKeysRsp>(response);
        }
    }
}
