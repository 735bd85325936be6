using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixGetSupportedToolVersionsRequest
    public class BelmeRixGetSupportedToolVersionsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetSupportedToolVersion, Ttag>
    {
        // BelmeRixGetSupportedToolVersionsRequest
        public BelmeRixGetSupportedToolVersionsRequest(object sender, IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        { }

        // BelmeRixGetSupportedToolVersionsRequest
        public BelmeRixGetSupportedToolVersionsRequest(object sender, IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        { }

        #region IBelmeRixCommandRequest<Ttag> methods
        //
        // Execute
        //
        public override void Execute()
        {
            // prepare params packet
            var devAddrInfo = new BelmeRixCmdGetSupportedToolVersion();
            byte[] paramsPayload;
            devAddrInfo.GetBytes(out paramsPayload);

            var paramsLength = new BelmeRixWord((ushort)paramsPayload.Length);
            var requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, paramsLength, paramsPayload);

            // log the request
            CmdLogger.Log<BelmeRixCmdGetSupportedToolVersion>(devAddrInfo);
            CmdLogger.LogRawBytes(requestPacket);

            // perform request
            var dongleChannel = m_channel as IBelmeRixDongleChannel;
            // The send result is not checked, so a failed write is seen only as a timeout.
            dongleChannel.SendData(requestPacket);

            StartTimer(); // wait for response
        }

        //
        // ResponseReceived
        //
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut) return; // ignore late responses

            // check for status
            var responsePacket = response.Value as BelmeRixDongleResponsePacket;
            var processed = TryNotifyStatus(responsePacket);

            // check if the response is what is expected!
            if (!processed && IsRequestOpCodeMatch(responsePacket))
            {
                Type egType;
                TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

                // Only the supported tool version reply completes the request; it is forwarded
                // unparsed.
                if (egType == typeof(BelmeRixEvtGetSupportedToolVersionRsp))
                {
                    // don't parse the event, simply pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(result);

                    // mark the response as processed
                    processed = true;
                }
            }

            if (processed) // mark as processed
            {
                response.ResponseHandled = true;

                // reset the timer if any status has been received
                // this can extend the time for long operations like "Restart"
                if (State == BelmeRixCommandRequestState.StatusReceived)
                {
                    // A status restarts the wait so the version reply has a full timeout window.
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }
        #endregion

        #region IDisposable impl
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
