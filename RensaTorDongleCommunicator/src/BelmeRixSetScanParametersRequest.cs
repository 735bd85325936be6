using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixSetScanParametersRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a set scan parameters request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixSetScanParametersRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetScanParameters, Ttag>
    {
        /// <summary>
        /// Scan parameters to write, held until Execute.
        /// </summary>
        BelmeRixCmdSetScanParameters m_requestInfo;

        public BelmeRixSetScanParametersRequest(
            BelmeRixCmdSetScanParameters info,
            object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored for sending.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are dropped.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // Untyped handling, because a set command gets back only a status.
            HandleResponse(response);
        }
    }
}
