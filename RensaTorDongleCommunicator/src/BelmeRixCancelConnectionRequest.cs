#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Cancels a connection attempt that is still pending. It is an event command, so it waits for
    /// a later event rather than only a direct reply.
    /// </summary>
    public class BelmeRixCancelConnectionRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdCancelConnection
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdCancelConnection m_requestInfo;
        
        //Constructor
        public BelmeRixCancelConnectionRequest(BelmeRixCmdCancelConnection info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData
                            , bool sync)
                            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            this.m_requestInfo = info;
            this.m_requestType = BelmeRixCommandType.CMD_EVENT;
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

            // Once the request has timed out, late replies are ignored rather than passed to the
            // handler.
            this.HandleResponse(response);
        }
    }
}
