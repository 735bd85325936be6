using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// GetLocalBDAddrRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Local device Dongle BDAddr command. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetLocalBdAddrRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalBDAddr, Ttag>
    {
        /// <summary>
        /// Command payload. Here info is the first constructor argument, ahead of sender.
        /// </summary>
        BelmeRixCmdGetLocalBDAddr m_requestInfo;
        
        public BelmeRixGetLocalBdAddrRequest
            (
              BelmeRixCmdGetLocalBDAddr info,
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The same info object is sent again on every Execute call.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // Shared base path. No request type is set here, so the base default is used.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once the request has timed out, the response is ignored and the callback is not
            // invoked again.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetLocalBDAddrRsp, which carries the local address.
            HandleResponse<BelmeRixEvtGetLocalBDAddrRsp>(response);
        }
    }
}
