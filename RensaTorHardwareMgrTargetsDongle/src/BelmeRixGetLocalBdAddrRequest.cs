/*
 * Asks the dongle for its local device address using a command object supplied by the caller, and
 * hands the reply to a callback. Execute turns the stored command into a packet under the request
 * opcode, logs and sends it, then starts the timeout timer. ResponseReceived lets TryNotifyStatus
 * claim status notices first. An opcode-matched BelmeRixEvtGetLocalBDAddrRsp then goes to the
 * callback with the tag data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetLocalBdAddrRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalBDAddr, Ttag>
    {
        /// <summary>
        /// Held from construction and serialized only when Execute runs, so its state at that
        /// moment is what gets sent.
        /// </summary>
        private BelmeRixCmdGetLocalBDAddr m_requestInfo;

        /// <summary>
        /// Chains to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixGetLocalBdAddrRequest(BelmeRixCmdGetLocalBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGetLocalBdAddrRequest(BelmeRixCmdGetLocalBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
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

            Type respType;
            bool processed = TryNotifyStatus(result);
            if (!processed && IsRequestOpCodeMatch(result))
            {
                // respType is only compared with the expected response type. Any other type found
                // for the opcode leaves processed false.
                BelmeRixDongleRequestBase<BelmeRixCmdGetLocalBDAddr, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetLocalBDAddrRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> m_dongleResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(m_dongleResult);
                    processed = true;
                }
            }
            if (processed)
            {
                // The response is marked handled when this request consumed it, either through a
                // status notice or through the callback.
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
