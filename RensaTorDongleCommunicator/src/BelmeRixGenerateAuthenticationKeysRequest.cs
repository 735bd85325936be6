#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Asks the adapter to generate authentication keys and returns them in a typed reply.
    /// </summary>
    public class BelmeRixGenerateAuthenticationKeysRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdGenerateKeys
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdGenerateKeys m_requestInfo;
        
        //Constructor
        public BelmeRixGenerateAuthenticationKeysRequest(BelmeRixCmdGenerateKeys info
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

            // The reply is parsed as the key-generation response type; a mismatched payload is
            // left to the shared handler.
            this.HandleResponse<BelmeRixEvtGenerateKeysRsp>(response);
        }
    }
}
