using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixCbfcSendDisconnectRequest
    public class BelmeRixCbfcSendDisconnectRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendDisconnect, Ttag>
    {
        #region members
        private BelmeRixCmdCbfcSendDisconnect m_requestInfo;
        #endregion

        // BelmeRixCbfcSendDisconnectRequest
        public BelmeRixCbfcSendDisconnectRequest(BelmeRixCmdCbfcSendDisconnect info, object sender,
                    IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        { }

        // BelmeRixCbfcSendDisconnectRequest
        public BelmeRixCbfcSendDisconnectRequest(BelmeRixCmdCbfcSendDisconnect info, object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync) : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Marked as an execute request, unlike the data send, which keeps the base default
            // type.
            m_requestType = BelmeRixCommandType.Execute;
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
            CmdLogger.Log<BelmeRixCmdCbfcSendDisconnect>(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            // perform the actual write request
            var dongleChannel = m_channel as IBelmeRixDongleChannel;
            // As with the data send, a failed write is not checked and shows up only as a timeout.
            dongleChannel.SendData(requestPacket);

            StartTimer(); // wait for response
        }

        //
        // ResponseReceived
        //
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies arriving after the timeout are skipped without being marked handled.
            if (IsRequestedTimedOut)
                return; // ignore this response

            // check for status
            var responsePacket = response.Value as BelmeRixDongleResponsePacket;
            // An L2CAP command reject is accepted as a reply, so a refused disconnect still ends
            // this request.
            var processed = TryNotifyStatus(responsePacket) ||
                            TryHandleL2CapCommandReject(responsePacket);

            // check if the response is what is expected!
            if (!processed && IsRequestOpCodeMatch(responsePacket))
            {
                // presence of this response means disconnect succeeded
                // client must wait for BelmeRixEvtCbfcDisconnectIndication event
                // after receiving on such event, then it is safe to assume the
                // L2Cap channel has reported successful disconnect.

                Type egType;
                TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

                // Only the disconnect confirmation is passed to the client; the later disconnect
                // indication is caught by a separate registration.
                if (egType == typeof(BelmeRixEvtCbfcDisconnectConfirmation))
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
                    // A status extends the wait so the confirmation can still arrive within a full
                    // timeout.
                    RestartTimer(); // give time to follow up events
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
