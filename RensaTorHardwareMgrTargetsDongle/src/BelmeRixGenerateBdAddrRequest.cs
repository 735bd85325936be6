/*
 * Sends a generate-address command to the dongle and delivers the matching address response
 * through the callback. Execute packs m_requestInfo under m_requestOpCode, shows a progress
 * message, logs the command, sends it on the dongle channel and starts the timer. ResponseReceived
 * gives each reply to TryNotifyStatus first. Only an unclaimed reply with this request's opcode is
 * then resolved to a type. A BelmeRixEvtGenerateBdAddrRsp becomes a BelmeRixCommandIoResult with
 * m_tagData and is passed to Callback. Dispose clears the progress message.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGenerateBdAddrRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdGenerateBdAddr, Ttag>
    {
        /// <summary>
        /// Payload for the request. Execute serialises it into the packet body.
        /// </summary>
        private Common.Hardware.BelmeRixCmdGenerateBdAddr m_requestInfo;

        public BelmeRixGenerateBdAddrRequest(Common.Hardware.BelmeRixCmdGenerateBdAddr info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGenerateBdAddrRequest(Common.Hardware.BelmeRixCmdGenerateBdAddr info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #region Overriden Functions

        public override void Execute()
        {
            byte[] varBytes;
            m_requestInfo.GetBytes(out varBytes);

            // Payload lengths above 65535 do not fit the 16-bit word. In an unchecked context, for
            // example, 65536 would be written as 0.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            MainFramework.UpdateProgressbar(new Common.BelmeRixReportProgressInfo(LanneRioResource.GenerateBdAddrText, true));
            CmdLogger.Log<Common.Hardware.BelmeRixCmdGenerateBdAddr>(m_requestInfo);
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timer starts after the send, so the wait begins once the packet is handed to the
            // channel, which must implement IBelmeRixDongleChannel.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // A response whose Value is not a BelmeRixDongleResponsePacket gives a null rsp here.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (!handled)
            {
                // A status reply has already been claimed above. This branch only sees other
                // replies and accepts only those with the same opcode as the request.
                if (IsRequestOpCodeMatch(rsp))
                {
                    Type tempType;
                    // Whether the lookup succeeded is not checked. Only the type placed in
                    // tempType is compared below.
                    TryGetTypeFromOpCode(rsp.OpCode, out tempType);
                    Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag> ioResult = null;
                    
                    if (tempType == typeof(Common.Hardware.BelmeRixEvtGenerateBdAddrRsp))
                    {
                        ioResult = new Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag>(response, m_tagData);
                    }

                    // ioResult is non-null only for the address response type. Any other type with
                    // a matching opcode leaves the reply unhandled and makes no callback.
                    if (ioResult != null)
                    {
                        Callback(ioResult);
                        handled = true;
                    }
                }
            }

            // Both the status path and the callback path end here, marking the reply handled and
            // renewing the timer if still waiting.
            if (handled)
            {
                response.ResponseHandled = true;

                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Completion is attempted after every reply that arrived in time, handled or not.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // After Dispose(true), ClearProgressBar removes the message shown by Execute.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
