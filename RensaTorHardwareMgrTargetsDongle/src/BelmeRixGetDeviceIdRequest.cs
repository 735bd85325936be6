using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixGetDeviceIdRequest
    public class BelmeRixGetDeviceIdRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceId, Ttag>
    {
        // BelmeRixGetDeviceIdRequest
        public BelmeRixGetDeviceIdRequest(object sender, 
                    IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        { }

        // BelmeRixGetDeviceIdRequest
        public BelmeRixGetDeviceIdRequest(object sender, 
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, 
            Ttag tagData, bool sync) : base(sender, channel, cb, tagData, sync)
        {
            // On timeout, the dongle is not sent a timeout notification for this request.
            m_sendTimeoutNotificationToDongle = false;
        }

        #region IBelmeRixCommandRequest<Ttag> methods
        //
        // Execute
        //
        public override void Execute()
        {
            // prepare params packet
            var devAddrInfo = new BelmeRixCmdGetDeviceId();
            byte[] paramsPayload;
            devAddrInfo.GetBytes(out paramsPayload);

            var paramsLength = new BelmeRixWord((ushort)paramsPayload.Length);
            var requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, paramsLength, paramsPayload);

            // perform request
            var dongleChannel = m_channel as IBelmeRixDongleChannel;
            // Unlike other requests, the send result is checked so a failed write fails at once
            // instead of waiting for a timeout.
            var result = dongleChannel.SendData(requestPacket);

            // Logging and the timer happen only after a successful write, so failed sends are
            // never logged as requests.
            if (result.IsOK)
            {
                // log the request
                CmdLogger.Log<BelmeRixCmdGetDeviceId>(devAddrInfo);
                CmdLogger.LogRawBytes(requestPacket);

                StartTimer(); // wait for response
            }
            else
            {
                // Marking failure here ends the request without ever starting the timer.
                UpdateStateTo(BelmeRixCommandRequestState.Failure);
            }
        }

        //
        // ResponseReceived
        // Handles all responses related to this command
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

                // The device ID reply is forwarded raw for the client to parse.
                if (egType == typeof(BelmeRixEvtGetDeviceIdRsp))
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
                    // A status restarts the timer so slow operations still get a full window for
                    // the final reply.
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }

        #endregion

        #region protected methods
        //
        // StartTimer : IBelmeRixCommandRequestEx
        //
        protected override void StartTimer()
        {
            // The timeout is looked up for this command type; if none is mapped or it is disabled,
            // no timer runs and the request waits indefinitely.
            var got = RequestInfoMapper.TryGetRequestTimeout(typeof(BelmeRixCmdGetDeviceId), out m_timeoutInfo);
            var enabled = m_timeoutInfo.Key;    // whether request timeout is enabled or not
            var timeout = m_timeoutInfo.Value;  // timeout in milliseconds

            // The key and value are read before this check, so they hold whatever the lookup
            // produced even when it failed.
            if (got && enabled)
            {
                m_requestTimer.StartTimer(timeout);
            }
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
