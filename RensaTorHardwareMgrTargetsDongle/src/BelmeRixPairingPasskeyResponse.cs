/*
 * Sends a passkey reply command to the dongle and tracks the replies to it. Execute serialises
 * m_requestInfo under m_requestOpCode, logs it, sends it over the dongle channel and starts the
 * timer. No progress message is shown. ResponseReceived only passes replies to TryNotifyStatus and
 * builds no callback result. Dispose therefore has no progress message to clear.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixPairingPasskeyResponse<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdPairingPasskeyResponse, Ttag>
    {
        /// <summary>
        /// Passkey reply payload that Execute serialises.
        /// </summary>
        private Common.Hardware.BelmeRixCmdPairingPasskeyResponse m_requestInfo;

        public BelmeRixPairingPasskeyResponse(Common.Hardware.BelmeRixCmdPairingPasskeyResponse info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixPairingPasskeyResponse(Common.Hardware.BelmeRixCmdPairingPasskeyResponse info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Both constructors reach here, so every instance is marked SynchronousEvent rather
            // than Request.
            m_requestType = Common.Hardware.BelmeRixCommandType.SynchronousEvent;
        }

        #region Overriden Functions

        public override void Execute()
        {
            byte[] varBytes;
            m_requestInfo.GetBytes(out varBytes);
            // The length is cast to UInt16, so the payload must be at most 65535 bytes for the
            // length word to match.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);
            CmdLogger.Log<Common.Hardware.BelmeRixCmdPairingPasskeyResponse>(m_requestInfo);
            // Logging comes before the send. The channel must implement IBelmeRixDongleChannel, or
            // the as-cast yields null and SendData throws.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timeout counts from after the send.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // rsp is null when response.Value holds another type.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply renews the timer only while the state is still
                // WaitingForResponse.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Completion is attempted after every reply that arrived before the timeout.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Unlike the commands that show progress, there is no ClearProgressBar call here,
            // since Execute never sets a message.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
