/*
 * Sends a cancel-connection command to the dongle and tracks the replies to it. Execute turns
 * m_requestInfo into a packet under m_requestOpCode, shows a progress message, logs the command,
 * sends it over the dongle channel and starts the timer. ResponseReceived then handles each
 * incoming reply until completion is signalled. Replies are only passed to TryNotifyStatus, so
 * this class never builds a result for the callback itself. Dispose removes the progress message
 * that Execute showed.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixCancelConnectionRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdCancelConnection, Ttag>
    {
        /// <summary>
        /// Command payload given at construction. Execute serialises it again each time it runs.
        /// </summary>
        private Common.Hardware.BelmeRixCmdCancelConnection m_requestInfo;

        public BelmeRixCancelConnectionRequest(Common.Hardware.BelmeRixCmdCancelConnection info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixCancelConnectionRequest(Common.Hardware.BelmeRixCmdCancelConnection info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // Both constructors reach this line, so every instance is marked as a Request.
            m_requestType = Common.Hardware.BelmeRixCommandType.Request;
        }

        #region Overriden Functions

        public override void Execute()
        {
            byte[] varBytes;
            m_requestInfo.GetBytes(out varBytes);

            // The length is cast to 16 bits, so the payload must stay at or under 65535 bytes for
            // the length word to match it.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);
            
            MainFramework.UpdateProgressbar(new Common.BelmeRixReportProgressInfo(LanneRioResource.CancelConnectionText, true));
            CmdLogger.Log<Common.Hardware.BelmeRixCmdCancelConnection>(m_requestInfo);
            // Both log calls run before the send. The channel must implement
            // IBelmeRixDongleChannel, because the as-cast on the next line yields null otherwise
            // and SendData then throws a NullReferenceException.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timer starts only after SendData, so the timeout counts from the moment the
            // packet is handed to the channel.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // If response.Value is not a BelmeRixDongleResponsePacket, rsp is null and is passed
            // on as null.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply renews the timeout only while the request is still waiting for a
                // response.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Runs whether or not the reply was handled. Only the timeout check above skips it.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // ClearProgressBar runs after Dispose(true), so the message from Execute is removed
            // even though disposal has already run.
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
