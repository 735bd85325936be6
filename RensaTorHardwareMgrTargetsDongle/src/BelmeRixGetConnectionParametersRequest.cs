/*
 * Asks the dongle for its connection parameters and hands the reply to a callback. Execute turns a
 * new command object into a packet under the request opcode. It then logs the packet, sends it and
 * starts the timeout timer. ResponseReceived then sees each incoming response. TryNotifyStatus
 * gets the first chance to claim status notices. An opcode-matched
 * BelmeRixEvtGetConnectionParametersRsp goes to the callback together with the tag data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetConnectionParametersRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetConnectionParameters, Ttag>
    {
        public BelmeRixGetConnectionParametersRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {
        }

        public BelmeRixGetConnectionParametersRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }
        
        public override void Execute()
        {
            byte[] data;
            BelmeRixCmdGetConnectionParameters info = new BelmeRixCmdGetConnectionParameters();
            info.GetBytes(out data);
            // The length word holds the payload size in 16 bits. For example, a 3-byte payload
            // gives a length of 3.
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(requestPacket);

            ((IBelmeRixDongleChannel)m_channel).SendData(requestPacket);
            // The timer starts only after SendData returns, so the timeout covers the wait after
            // the packet is handed over. If SendData throws, no timer runs.
            StartTimer();
        }
        
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // After a timeout, every response is ignored. Nothing is marked handled, no timer
            // restarts and completion is not signalled here.
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;

            Type respType;
            bool processed = TryNotifyStatus(result);
            if (!processed && IsRequestOpCodeMatch(result))
            {
                BelmeRixDongleRequestBase<BelmeRixCmdGetConnectionParameters, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetConnectionParametersRsp))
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
            
            // Completion is attempted after each response that arrives before the timeout, whether
            // or not this request handled it.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
