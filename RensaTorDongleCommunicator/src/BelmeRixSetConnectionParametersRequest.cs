using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixSetConnectionParametersRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Set Connection Parameters request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixSetConnectionParametersRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetConnectionParameters, Ttag>
    {
        /// <summary>
        /// Connection parameters to write, held until Execute.
        /// </summary>
        BelmeRixCmdSetConnectionParameters m_requestInfo;

        /// <summary>
        /// Here info comes before sender, the opposite of the get variant.
        /// </summary>
        public BelmeRixSetConnectionParametersRequest(
            BelmeRixCmdSetConnectionParameters info,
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
            // Untyped handling, since only the status of the set command matters.
            HandleResponse(response);
        }
    }
}
