#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sets the data length for one connection. The reply holds only a status.
    /// </summary>
    public class BelmeRixSetConnectionDataLengthRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdSetConnectionDataLength
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdSetConnectionDataLength m_requestInfo;
        
        //Constructor
        public BelmeRixSetConnectionDataLengthRequest(BelmeRixCmdSetConnectionDataLength info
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

            // Status-only handling; the timeout guard stops late replies from changing the state.
            this.HandleResponse(response);
        }
    }
}
