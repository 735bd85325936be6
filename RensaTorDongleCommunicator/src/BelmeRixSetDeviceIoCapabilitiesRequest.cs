/*
 * Sends a set-device-IO-capabilities command: Execute frames the stored command through
 * ExecuteHelper, and responses go through the base class's event-only HandleResponse.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    #region -- Set Device IO Capabilities --

    /// <summary>
    /// Sets the capabilities of the device with respect to pairing.
    /// </summary>
    public class BelmeRixSetDeviceIoCapabilitiesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetDeviceIoCapabilities, Ttag>
    {
        /// <summary>
        /// The command supplied by the caller; ExecuteHelper serializes it when Execute runs.
        /// </summary>
        BelmeRixCmdSetDeviceIoCapabilities m_requestInfo;

        public BelmeRixSetDeviceIoCapabilitiesRequest(BelmeRixCmdSetDeviceIoCapabilities info,
                                                   object sender, IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                                   BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                                   : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once the request is marked timed out, later responses are dropped and do not reach
            // the callback again.
            if (this.IsRequestedTimedOut)
            {
                //already done!
                return;
            }

            // Only status, complete, GATT and misc events are consumed here; no typed data
            // response is handled.
            HandleResponse(response);
        }
    }

    #endregion -- Set Device IO Capabilities --
}
