/*
 * Asks the dongle for a peer device handle using a command object supplied by the caller, and
 * hands the reply to a callback. Execute turns the stored command into a packet under the request
 * opcode, logs and sends it, then starts the timeout timer. ResponseReceived lets TryNotifyStatus
 * claim status notices first. An opcode-matched BelmeRixEvtGetPeerDeviceHandleRsp then goes to the
 * callback with the tag data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetPeerDeviceHandleRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceHandle, Ttag>
    {
        /// <summary>
        /// Held from construction and serialized at Execute time.
        /// </summary>
        private BelmeRixCmdGetPeerDeviceHandle m_requestInfo;

        /// <summary>
        /// Chains to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixGetPeerDeviceHandleRequest(BelmeRixCmdGetPeerDeviceHandle info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGetPeerDeviceHandleRequest(BelmeRixCmdGetPeerDeviceHandle info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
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
            // The timer starts after the send, so the timeout measures the wait from when the
            // packet is handed to the channel.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;

            Type respType;
            bool processed = TryNotifyStatus(result);
            // The opcode test is reached only when TryNotifyStatus did not claim the response. A
            // non-matching opcode leaves the response unprocessed.
            if (!processed && IsRequestOpCodeMatch(result))
            {
                BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceHandle, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetPeerDeviceHandleRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> m_dongleResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(m_dongleResult);
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                if (this.State == BelmeRixCommandRequestState.Executed)
                {
                    RestartTimer();
                }
            }
            
            // Called after every response that arrives before the timeout, whether handled or not.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
