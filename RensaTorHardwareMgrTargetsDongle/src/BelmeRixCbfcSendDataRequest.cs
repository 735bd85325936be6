/*
 * Sends one credit-based L2CAP data command to the dongle and waits for its outcome. Execute turns
 * the command parameters into a packet, logs it, sends it and then starts the timeout timer.
 * ResponseReceived checks each incoming response first with the status handler and then with the
 * command-reject handler. If neither takes it, it looks for the data write indication by opcode
 * and passes that to the callback unparsed. Handled responses are flagged, a received status
 * restarts the timer, and every response that arrives before the timeout ends with a completion
 * check.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixCbfcSendDataRequest
    public class BelmeRixCbfcSendDataRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdCbfcSendData, Ttag>
    {
        #region members
        private BelmeRixCmdCbfcSendData m_requestInfo;
        #endregion

        // BelmeRixCbfcSendDataRequest
        public BelmeRixCbfcSendDataRequest(BelmeRixCmdCbfcSendData info, object sender,
                    IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        { }

        // BelmeRixCbfcSendDataRequest
        public BelmeRixCbfcSendDataRequest(BelmeRixCmdCbfcSendData info, object sender,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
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
            // Serializes the stored command parameters, and the resulting byte array becomes the
            // packet payload.
            m_requestInfo.GetBytes(out paramsPayload);

            // The length travels as a 16-bit word, so the payload must stay within 65535 bytes for
            // the length to match the data.
            var paramsLength = new BelmeRixWord((ushort)paramsPayload.Length);
            var requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, paramsLength, paramsPayload);

            // log the request
            CmdLogger.Log<BelmeRixCmdCbfcSendData>(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            // perform the actual write request
            var dongleChannel = m_channel as IBelmeRixDongleChannel;
            dongleChannel.SendData(requestPacket);

            // The timer starts only after the send, so the timeout counts from when the packet
            // went out.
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
            // The || short-circuits, so the command-reject handler runs only when the status
            // handler returns false.
            var processed = TryNotifyStatus(responsePacket) ||
                            TryHandleL2CapCommandReject(responsePacket);

            // check if the response is what is expected!
            if (!processed && IsRequestOpCodeMatch(responsePacket))
            {
                Type egType;
                // The return value of the lookup is not used; only the type it yields decides
                // whether the response is forwarded below.
                TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

                // A matching opcode alone is not enough, because any other event type leaves
                // processed false and the response unflagged.
                if (egType == typeof(BelmeRixEvtCbfcDataWriteIndication))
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
                    RestartTimer();
                }
            }

            // This is called for every response that passes the timeout check, whether it was
            // handled or not.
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
