using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetDeviceIoCapabilitiesRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Device Io Capabilities Request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <typeparam name="Ttag">A tag can be any object that user wants to associate with a command.</typeparam>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetDeviceIoCapabilitiesRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceIoCapabilities, Ttag>
    {
        /// <summary>
        /// Command payload, stored by the constructor and sent unchanged each time Execute runs.
        /// </summary>
        BelmeRixCmdGetDeviceIoCapabilities m_requestInfo;

        /// <summary>
        /// The base takes no payload, so info is kept here. Unlike the setter requests, sender
        /// comes before info in this constructor.
        /// </summary>
        public BelmeRixGetDeviceIoCapabilitiesRequest
            (
              object sender,
              BelmeRixCmdGetDeviceIoCapabilities info,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            // The stored command goes to the shared base helper, which owns building the packet
            // and sending it.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A response that comes in after the timeout is dropped, so the caller never gets a
            // late result for this request.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The typed overload reads the reply as BelmeRixEvtGetDeviceIoCapabilitiesRsp before
            // handing it to the callback.
            HandleResponse<BelmeRixEvtGetDeviceIoCapabilitiesRsp>(response);
        }
    }
}
