#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Asks the adapter to change the parameters of a connection. The reply goes through the shared
    /// handler with no event payload type.
    /// </summary>
    public class BelmeRixUpdateConnectionParametersRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdUpdateConnectionParameters
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdUpdateConnectionParameters m_requestInfo;
        
        //Constructor
        public BelmeRixUpdateConnectionParametersRequest(BelmeRixCmdUpdateConnectionParameters info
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

            // The timeout guard above keeps late replies from touching a finished request.
            this.HandleResponse(response);
        }
    }
}
