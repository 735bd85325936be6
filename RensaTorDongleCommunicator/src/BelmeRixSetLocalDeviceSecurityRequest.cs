using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixSetLocalDeviceSecurityRequest class.
    /// Encapsulates all information required for managing a Set Local device security request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixSetLocalDeviceSecurityRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Security settings to write, held until Execute.
        /// </summary>
        BelmeRixCmdSetLocalDeviceSecurity m_requestInfo;

        public BelmeRixSetLocalDeviceSecurityRequest
            (
              BelmeRixCmdSetLocalDeviceSecurity info,
              object sender,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored because the base does not take it.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies that arrive after the timeout are discarded.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // Untyped handling, since a set command expects only a status.
            HandleResponse(response);
        }
    }
}
