/*
 * Sends connection parameters supplied by the caller to the dongle. Execute turns the stored
 * command into a packet under the request opcode, logs and sends it, then starts the timeout
 * timer. ResponseReceived makes no callback call of its own. A response counts as processed only
 * when TryNotifyStatus claims it.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetConnectionParametersRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetConnectionParameters, Ttag>
    {
        /// <summary>
        /// Serialized at Execute time, so its state at that moment is what gets sent.
        /// </summary>
        private BelmeRixCmdSetConnectionParameters m_requestInfo;

        public BelmeRixSetConnectionParametersRequest(BelmeRixCmdSetConnectionParameters info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetConnectionParametersRequest(BelmeRixCmdSetConnectionParameters info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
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
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;
            // There is no opcode check here, so any response that TryNotifyStatus does not claim
            // is left unhandled by this request.
            bool processed = TryNotifyStatus(result);
            if (processed)
            {
                response.ResponseHandled = true;
                if (this.State == BelmeRixCommandRequestState.Executed)
                {
                    RestartTimer();
                }
            }

            // Completion is tried after every response that arrives before the timeout.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
