/*
 * Sends a local device address supplied by the caller to the dongle. Execute turns the stored
 * command into a packet under the request opcode, logs and sends it, then starts the timeout
 * timer. ResponseReceived has no opcode match or callback call of its own. Only a status notice
 * claimed by TryNotifyStatus marks the response handled.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetLocalBDAddrRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalBDAddr, Ttag>
    {
        private BelmeRixCmdSetLocalBDAddr m_requestInfo;

        /// <summary>
        /// Chains to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixSetLocalBDAddrRequest(BelmeRixCmdSetLocalBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetLocalBDAddrRequest(BelmeRixCmdSetLocalBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            byte[] data;
            m_requestInfo.GetBytes(out data);
            // The length word holds the payload size in 16 bits. For example, 5 bytes of payload
            // gives a length of 5.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(requestPacket);

            ((IBelmeRixDongleChannel)m_channel).SendData(requestPacket);
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // After a timeout, the response is dropped without being marked handled.
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;
            bool processed = TryNotifyStatus(result);
            if (processed)
            {
                response.ResponseHandled = true;
                // The timer restarts only while State is Executed.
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
