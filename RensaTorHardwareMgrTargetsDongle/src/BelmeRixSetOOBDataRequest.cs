/*
 * Sends a command carrying m_requestInfo to the dongle and tracks the replies to it. Execute
 * serialises the payload under m_requestOpCode, shows a progress message, logs the command, sends
 * it over the dongle channel and starts the timer. ResponseReceived only passes replies to
 * TryNotifyStatus and builds no callback result. Dispose clears the progress message.
 * m_requestType keeps the base value.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetOOBDataRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdSetOOBData, Ttag>
    {
        /// <summary>
        /// Payload serialised by Execute.
        /// </summary>
        private Common.Hardware.BelmeRixCmdSetOOBData m_requestInfo;

        public BelmeRixSetOOBDataRequest(Common.Hardware.BelmeRixCmdSetOOBData info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetOOBDataRequest(Common.Hardware.BelmeRixCmdSetOOBData info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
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

            // The length is cast to 16 bits, so the payload must not exceed 65535 bytes for the
            // length word to match.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            MainFramework.UpdateProgressbar(new Common.BelmeRixReportProgressInfo(LanneRioResource.SetOOBDataText, true));
            CmdLogger.Log<Common.Hardware.BelmeRixCmdSetOOBData>(m_requestInfo);
            // Both log calls precede the send. The channel must implement IBelmeRixDongleChannel,
            // or the as-cast gives null and SendData throws.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timer starts after the packet reaches the channel.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // A Value of another type yields a null rsp.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply gives a fresh timeout only while the state is still
                // WaitingForResponse.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Completion is attempted after each reply that arrived in time.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Dispose(true) runs first, then ClearProgressBar removes the message from Execute.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
