/*
 * Asks the dongle for its scan parameters and hands the reply to a callback. Execute turns a new
 * command object into a packet under the request opcode. It then logs the packet, sends it and
 * starts the timeout timer. ResponseReceived lets TryNotifyStatus claim status notices first. An
 * opcode-matched BelmeRixEvtGetScanParametersRsp then goes to the callback with the tag data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetScanParametersRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetScanParameters, Ttag>
    {
        public BelmeRixGetScanParametersRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {
        }

        public BelmeRixGetScanParametersRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }
        
        public override void Execute()
        {
            byte[] data;
            BelmeRixCmdGetScanParameters info = new BelmeRixCmdGetScanParameters();
            info.GetBytes(out data);
            // The request opcode comes from the base class, and the length word carries the
            // payload size in 16 bits.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(requestPacket);

            ((IBelmeRixDongleChannel)m_channel).SendData(requestPacket);
            StartTimer();
        }
        
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once timed out, the request ignores every response. A late reply is neither passed
            // to the callback nor marked handled.
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;

            Type respType;
            bool processed = TryNotifyStatus(result);
            if (!processed && IsRequestOpCodeMatch(result))
            {
                BelmeRixDongleRequestBase<BelmeRixCmdGetScanParameters, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                // Only BelmeRixEvtGetScanParametersRsp reaches the callback. A matched opcode that
                // maps to another type leaves processed false.
                if (respType == typeof(BelmeRixEvtGetScanParametersRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> m_dongleResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(m_dongleResult);
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                // Each handled response restarts the timer while State is Executed.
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
