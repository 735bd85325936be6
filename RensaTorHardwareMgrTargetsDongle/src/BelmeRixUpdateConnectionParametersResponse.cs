/*
 * Sends a command carrying a BelmeRixCmdUpdateConnectionParametersRsp payload to the dongle and
 * tracks the replies to it. Execute serialises m_requestInfo under m_requestOpCode, logs it, sends
 * it on the dongle channel and starts the timer, with no progress message. ResponseReceived only
 * passes replies to TryNotifyStatus and builds no callback result. m_requestType keeps the base
 * value.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixUpdateConnectionParametersResponse<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdUpdateConnectionParametersRsp, Ttag>
    {
        /// <summary>
        /// Payload that Execute serialises.
        /// </summary>
        private Common.Hardware.BelmeRixCmdUpdateConnectionParametersRsp m_requestInfo;

        public BelmeRixUpdateConnectionParametersResponse(Common.Hardware.BelmeRixCmdUpdateConnectionParametersRsp info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixUpdateConnectionParametersResponse(Common.Hardware.BelmeRixCmdUpdateConnectionParametersRsp info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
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

            // The 16-bit length word matches the payload only up to 65535 bytes.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            CmdLogger.Log<Common.Hardware.BelmeRixCmdUpdateConnectionParametersRsp>(m_requestInfo);
            // Logging precedes the send. The channel must implement IBelmeRixDongleChannel,
            // because the as-cast yields null otherwise.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timer is started after the send.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // A Value of any other type gives a null rsp.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // A handled reply renews the timeout only while still waiting for a response.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Runs after each reply that arrived before the timeout.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Execute shows no progress message, so there is no ClearProgressBar call here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
