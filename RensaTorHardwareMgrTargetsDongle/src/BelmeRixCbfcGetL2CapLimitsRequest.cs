using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixCbfcGetL2CapLimitsRequest
    public class BelmeRixCbfcGetL2CapLimitsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcGetL2CapLimits, Ttag>
    {
        #region members
        private BelmeRixCmdCbfcGetL2CapLimits m_requestInfo;
        #endregion

        // BelmeRixCbfcGetL2CapLimitsRequest
        public BelmeRixCbfcGetL2CapLimitsRequest(BelmeRixCmdCbfcGetL2CapLimits info, object sender,
                    IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        { }

        // BelmeRixCbfcGetL2CapLimitsRequest
        public BelmeRixCbfcGetL2CapLimitsRequest(BelmeRixCmdCbfcGetL2CapLimits info, object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync) : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #region IBelmeRixCommandRequest<Ttag> methods
        //
        // Execute
        //
        public override void Execute()
        {
            // prepare params packet
            byte[] paramsPayload;
            m_requestInfo.GetBytes(out paramsPayload);

            var paramsLength = new BelmeRixWord((ushort)paramsPayload.Length);
            var requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, paramsLength, paramsPayload);

            // log the request
            CmdLogger.Log<BelmeRixCmdCbfcGetL2CapLimits>(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            // perform the actual write request
            var dongleChannel = m_channel as IBelmeRixDongleChannel;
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
            // Unlike the send and disconnect requests, no L2CAP command reject is handled here,
            // only status replies.
            var processed = TryNotifyStatus(responsePacket);

            // check if the response is what is expected!
            if (!processed && IsRequestOpCodeMatch(responsePacket))
            {
                Type egType;
                TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

                // The limits reply is forwarded raw; the client parses the payload itself.
                if (egType == typeof(BelmeRixEvtCbfcGetL2CapLimitsRsp))
                {
                    // don't parse the event, simply pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(result);

                    processed = true;
                }
            }

            if (processed) // mark as processed
            {
                response.ResponseHandled = true;

                // reset the timer of any status has been received
                // this can extend the time for long operations like "Device Discovery"
                if (State == BelmeRixCommandRequestState.StatusReceived)
                {
                    // A received status restarts the timeout so the limits reply is not cut short.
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
