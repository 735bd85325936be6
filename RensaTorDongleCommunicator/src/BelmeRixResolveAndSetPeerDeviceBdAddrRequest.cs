#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Asks the adapter to resolve a peer's private address and set the result as the peer address.
    /// </summary>
    public class BelmeRixResolveAndSetPeerDeviceBdAddrRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdResolveAndSetPeerBdAddr
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdResolveAndSetPeerBdAddr m_requestInfo;
        
        //Constructor
        public BelmeRixResolveAndSetPeerDeviceBdAddrRequest(BelmeRixCmdResolveAndSetPeerBdAddr info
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

            // The resolved address comes back in the typed reply parsed here; replies after a
            // timeout are skipped.
            this.HandleResponse<BelmeRixEvtResolveAndSetPeerBdAddrRsp>(response);
        }
    }
}
