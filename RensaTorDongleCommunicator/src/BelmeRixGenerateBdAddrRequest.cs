#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Asks the adapter to generate a device address and returns it in the reply event.
    /// </summary>
    public class BelmeRixGenerateBdAddrRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdGenerateBdAddr
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdGenerateBdAddr m_requestInfo;
        
        //Constructor
        public BelmeRixGenerateBdAddrRequest(BelmeRixCmdGenerateBdAddr info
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

            // The generic type tells the shared handler which payload to parse from the address
            // reply.
            this.HandleResponse<BelmeRixEvtGenerateBdAddrRsp>(response);
        }
    }
}
