#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the answer to a peer's connection-parameter update request back to the adapter.
    /// </summary>
    public class BelmeRixUpdateConnectionParametersResponse<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdUpdateConnectionParametersRsp
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdUpdateConnectionParametersRsp m_requestInfo;
                
        //Constructor
        public BelmeRixUpdateConnectionParametersResponse(BelmeRixCmdUpdateConnectionParametersRsp info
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

            // Status-only reply; anything after a timeout is dropped at the top.
            this.HandleResponse(response);
        }
    }
}
