using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetScanParametersRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Scan Parameters Request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetScanParametersRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetScanParameters, Ttag>
    {
        /// <summary>
        /// Command payload for reading the scan parameters.
        /// </summary>
        BelmeRixCmdGetScanParameters m_requestInfo;

        public BelmeRixGetScanParametersRequest(
            object sender,
            BelmeRixCmdGetScanParameters info,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored. The base class does not keep it.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The shared base send path is used.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A timed-out request ignores further replies.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetScanParametersRsp.
            HandleResponse<BelmeRixEvtGetScanParametersRsp>(response);
        }
    }
}
