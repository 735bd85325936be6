using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetConnectionParametersRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Connection Parameters request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetConnectionParametersRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetConnectionParameters, Ttag>
    {
        /// <summary>
        /// Command payload for reading the connection parameters.
        /// </summary>
        BelmeRixCmdGetConnectionParameters m_requestInfo;

        /// <summary>
        /// In this constructor sender comes before info, unlike the set variant.
        /// </summary>
        public BelmeRixGetConnectionParametersRequest
            (
              object sender,
              BelmeRixCmdGetConnectionParameters info,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is kept for Execute because the base does not store it.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Late responses after the timeout are ignored.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }
            // The reply is read as BelmeRixEvtGetConnectionParametersRsp.
            HandleResponse<BelmeRixEvtGetConnectionParametersRsp>(response);
        }
    }
}
