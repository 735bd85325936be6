#region UsingDeclarations

using RensaTor.Common.Hardware;

#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the user's passkey or confirmation back to the adapter during pairing.
    /// </summary>
    public class BelmeRixPairingPasskeyResponse<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdPairingPasskeyResponse
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdPairingPasskeyResponse m_requestInfo;
                
        //Constructor
        public BelmeRixPairingPasskeyResponse(BelmeRixCmdPairingPasskeyResponse info
                            , object sender
                            , IBelmeRixDongleRequestManager requestMgr
                            , IBelmeRixTransportChannel channel
                            , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                            , Ttag tagData
                            , bool sync)
                            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            this.m_requestInfo = info;
            // Response type marks this as a reply to an adapter prompt rather than a new request.
            this.m_requestType = BelmeRixCommandType.CMD_RESPONSE;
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

            // Replies after a timeout are dropped above; the shared handler deals with everything
            // else.
            this.HandleResponse(response);
        }
    }
}
