/*
 * Asks the dongle for its device IO capabilities and hands the reply to a callback. Execute turns
 * a new command object into a packet under the request opcode. It then logs the packet, sends it
 * and starts the timeout timer. ResponseReceived lets TryNotifyStatus claim status notices first.
 * An opcode-matched BelmeRixEvtGetDeviceIoCapabilitiesRsp then goes to the callback with the tag
 * data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetDeviceIoCapabilitiesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceIoCapabilities, Ttag>
    {
        public BelmeRixGetDeviceIoCapabilitiesRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {
        }

        public BelmeRixGetDeviceIoCapabilitiesRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }
        
        public override void Execute()
        {
            byte[] data;
            BelmeRixCmdGetDeviceIoCapabilities info = new BelmeRixCmdGetDeviceIoCapabilities();
            info.GetBytes(out data);
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(info);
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

            // result is null when Value holds a type other than BelmeRixDongleResponsePacket.
            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;

            Type respType;
            // Status notices are tried first. A response they claim skips the opcode test
            // entirely.
            bool processed = TryNotifyStatus(result);
            if (!processed && IsRequestOpCodeMatch(result))
            {
                BelmeRixDongleRequestBase<BelmeRixCmdGetDeviceIoCapabilities, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetDeviceIoCapabilitiesRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> m_dongleResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(m_dongleResult);
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                // While the request stays Executed, each handled response restarts the timer. The
                // timeout therefore counts from the latest handled response rather than from the
                // send.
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
            // Dispose(true) runs the cleanup. Suppressing finalization then stops the runtime from
            // queuing this object's finalizer.
            GC.SuppressFinalize(this);
        }
    }
}
