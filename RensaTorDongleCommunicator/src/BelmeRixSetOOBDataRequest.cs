#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends out-of-band pairing data to the adapter. Only status is expected back.
    /// </summary>
    public class BelmeRixSetOOBDataRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdSetOOBData
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdSetOOBData m_requestInfo;
        
        //Constructor
        public BelmeRixSetOOBDataRequest(BelmeRixCmdSetOOBData info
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

            // No payload type is given, so only the command status decides the outcome; late
            // replies are dropped above.
            this.HandleResponse(response);
        }
    }
}
