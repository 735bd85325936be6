#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Loads authentication keys into the adapter. The reply carries only status, with no key data.
    /// </summary>
    public class BelmeRixSetAuthenticationKeysRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdSetAuthenticationKeys
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdSetAuthenticationKeys m_requestInfo;
        
        //Constructor
        public BelmeRixSetAuthenticationKeysRequest(BelmeRixCmdSetAuthenticationKeys info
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

            // Status-only handling; anything that arrives after a timeout is ignored above.
            this.HandleResponse(response);
        }
    }
}
