/*
 * Sends a terminate-pairing command to the dongle and tracks the replies to it. Execute serialises
 * m_requestInfo under m_requestOpCode, logs it, sends it on the dongle channel and starts the
 * timer, without showing a progress message. ResponseReceived only passes replies to
 * TryNotifyStatus. No callback result is built here, and Dispose has no progress message to clear.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixTerminatePairingRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdTerminatePairingRequest, Ttag>
    {
        /// <summary>
        /// Payload that Execute serialises into the packet.
        /// </summary>
        private Common.Hardware.BelmeRixCmdTerminatePairingRequest m_requestInfo;

        public BelmeRixTerminatePairingRequest(Common.Hardware.BelmeRixCmdTerminatePairingRequest info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixTerminatePairingRequest(Common.Hardware.BelmeRixCmdTerminatePairingRequest info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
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

            // The 16-bit length word caps a matching payload at 65535 bytes.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            CmdLogger.Log<Common.Hardware.BelmeRixCmdTerminatePairingRequest>(m_requestInfo);
            // Logging runs before sending. The channel must implement IBelmeRixDongleChannel for
            // the as-cast below.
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

            // rsp is null when response.Value holds a different type.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply renews the timer only while the request still waits for a
                // response.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Runs after every reply that was not dropped by the timeout check.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // No ClearProgressBar call is needed, because Execute shows no progress message.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
