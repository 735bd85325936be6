/*
 * Sends a local device name supplied by the caller to the dongle. Execute turns the stored command
 * into a packet under the request opcode, logs and sends it, then starts the timeout timer.
 * ResponseReceived counts a response as processed only when TryNotifyStatus claims it. When that
 * happens it marks the response handled and may restart the timer.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetLocalDeviceNameRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalDeviceName, Ttag>
    {
        /// <summary>
        /// Held from construction. Execute serializes it, so any edits made before Execute are what
        /// gets sent.
        /// </summary>
        private BelmeRixCmdSetLocalDeviceName m_requestInfo;

        public BelmeRixSetLocalDeviceNameRequest(BelmeRixCmdSetLocalDeviceName info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetLocalDeviceNameRequest(BelmeRixCmdSetLocalDeviceName info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            byte[] data;
            m_requestInfo.GetBytes(out data);
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            ((IBelmeRixDongleChannel)m_channel).SendData(requestPacket);
            // The timer starts after SendData returns. If the send throws, no timeout runs.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;
            // Only a status notice claimed by TryNotifyStatus counts as processed. There is no
            // opcode match or callback call here.
            bool processed = TryNotifyStatus(result);
            if (processed)
            {
                response.ResponseHandled = true;
                if (this.State == BelmeRixCommandRequestState.Executed)
                {
                    RestartTimer();
                }
            }

            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
