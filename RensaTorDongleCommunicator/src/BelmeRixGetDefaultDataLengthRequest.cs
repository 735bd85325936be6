#region UsingDeclarations

using RensaTor.Common.Hardware;


#endregion

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Reads the adapter's default data length settings.
    /// </summary>
    public class BelmeRixGetDefaultDataLengthRequest<Ttag>
                                : BelmeRixDongleRequestBase<BelmeRixCmdGetDefaultDataLength
                                , Ttag>
    {        
        //Data structures, variables
        private BelmeRixCmdGetDefaultDataLength m_requestInfo;
        
        //Constructor
        public BelmeRixGetDefaultDataLengthRequest(BelmeRixCmdGetDefaultDataLength info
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

            // The reply is parsed as the data-length response type, which carries the returned
            // values.
            this.HandleResponse<BelmeRixEvtGetDataLengthRsp>(response);
        }
    }
}
