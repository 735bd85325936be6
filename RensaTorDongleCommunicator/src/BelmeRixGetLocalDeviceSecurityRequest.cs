using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetLocalDeviceSecurityRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Local device security request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetLocalDeviceSecurityRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Command payload for reading the local security settings.
        /// </summary>
        BelmeRixCmdGetLocalDeviceSecurity m_requestInfo;

        public BelmeRixGetLocalDeviceSecurityRequest
            (
              object sender,
              BelmeRixCmdGetLocalDeviceSecurity info,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored for Execute.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Responses after the timeout are ignored, so the callback is not invoked late.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetLocalDeviceSecurityRsp.
            HandleResponse<BelmeRixEvtGetLocalDeviceSecurityRsp>(response);
        }
    }
}
