/*
 * Sends a generate-keys command to the dongle and passes the matching key response back through
 * the callback. Execute serialises m_requestInfo into a packet under m_requestOpCode, shows a
 * progress message, logs the command, sends it over the dongle channel and starts the timer.
 * ResponseReceived first offers each reply to TryNotifyStatus. If that does not take the reply and
 * its opcode matches this request, the reply's type is looked up. For BelmeRixEvtGenerateKeysRsp,
 * Callback is called with the response and m_tagData. Dispose removes the progress message that
 * Execute showed.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGenerateAuthenticationKeysRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdGenerateKeys, Ttag>
    {
        /// <summary>
        /// Payload serialised by Execute. It is set only in the six-argument constructor.
        /// </summary>
        private Common.Hardware.BelmeRixCmdGenerateKeys m_requestInfo;

        public BelmeRixGenerateAuthenticationKeysRequest(Common.Hardware.BelmeRixCmdGenerateKeys info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGenerateAuthenticationKeysRequest(Common.Hardware.BelmeRixCmdGenerateKeys info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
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

            // The 16-bit length word holds the payload length correctly only up to 65535 bytes.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            MainFramework.UpdateProgressbar(new Common.BelmeRixReportProgressInfo(LanneRioResource.GenerateAuthenticationKeys, true));
            CmdLogger.Log<Common.Hardware.BelmeRixCmdGenerateKeys>(m_requestInfo);
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timeout starts once the packet has gone to the channel. The channel must
            // implement IBelmeRixDongleChannel, or the cast above gives null.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // rsp is null when response.Value is some other type. It is then passed to
            // TryNotifyStatus and IsRequestOpCodeMatch as null.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (!handled)
            {
                // Replies carrying any other opcode are skipped here and stay unhandled unless
                // TryNotifyStatus took them.
                if (IsRequestOpCodeMatch(rsp))
                {
                    Type tempType;
                    // The boolean result is ignored. Only the type written to tempType decides
                    // what happens next.
                    TryGetTypeFromOpCode(rsp.OpCode, out tempType);
                    Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag> ioResult = null;

                    if (tempType == typeof(Common.Hardware.BelmeRixEvtGenerateKeysRsp))
                    {
                        ioResult = new Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag>(response, m_tagData);
                    }

                    // For any other resolved type, ioResult stays null. A reply with the matching
                    // opcode but another event type therefore makes no callback and is not marked
                    // handled.
                    if (ioResult != null)
                    {
                        Callback(ioResult);
                        handled = true;
                    }
                }
            }

            // Handled here means either a status reply or the key response that went to Callback.
            // Both set ResponseHandled and renew the timer while waiting.
            if (handled)
            {
                response.ResponseHandled = true;

                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Runs for every reply that arrives before the timeout.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // ClearProgressBar follows Dispose(true) so the message from Execute does not remain
            // shown.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
