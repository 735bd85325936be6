/*
 * Sends a set-keys command to the dongle and tracks the replies to it. Execute serialises
 * m_requestInfo under m_requestOpCode, shows a progress message, logs the command, sends it on the
 * dongle channel and starts the timer. ResponseReceived only passes replies to TryNotifyStatus and
 * creates no callback result. Dispose clears the progress message shown by Execute. No constructor
 * sets m_requestType, so it keeps the value from the base.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetAuthenticationKeysRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdSetAuthenticationKeys, Ttag>
    {
        /// <summary>
        /// Key payload that Execute serialises into the packet.
        /// </summary>
        private Common.Hardware.BelmeRixCmdSetAuthenticationKeys m_requestInfo;

        public BelmeRixSetAuthenticationKeysRequest(Common.Hardware.BelmeRixCmdSetAuthenticationKeys info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetAuthenticationKeysRequest(Common.Hardware.BelmeRixCmdSetAuthenticationKeys info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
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

            // The length word is 16 bits wide, so payloads larger than 65535 bytes do not match
            // their length.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            MainFramework.UpdateProgressbar(new Common.BelmeRixReportProgressInfo(LanneRioResource.SetAuthenticationKeys, true));
            CmdLogger.Log<Common.Hardware.BelmeRixCmdSetAuthenticationKeys>(m_requestInfo);
            // Logging runs before the send. The channel must implement IBelmeRixDongleChannel for
            // the as-cast below to give a non-null target.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timeout is measured from after the send.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // rsp is null if response.Value is not a BelmeRixDongleResponsePacket.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply renews the timer only while the request still waits.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Runs for every reply that arrived before the timeout.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // ClearProgressBar follows Dispose(true) to remove the message from Execute.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
