/*
 * Asks the dongle for its local device name and hands the reply to a callback. Execute turns a new
 * command object into a packet under the request opcode. It then logs the packet, sends it and
 * starts the timeout timer. ResponseReceived lets TryNotifyStatus claim status notices first. An
 * opcode-matched BelmeRixEvtGetLocalDeviceNameRsp then goes to the callback with the tag data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetLocalDeviceNameRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceName, Ttag>
    {
        public BelmeRixGetLocalDeviceNameRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {
        }

        public BelmeRixGetLocalDeviceNameRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }
        
        public override void Execute()
        {
            byte[] data;
            // A new command object is built on each Execute call, so nothing from a previous run
            // is reused.
            BelmeRixCmdGetLocalDeviceName info = new BelmeRixCmdGetLocalDeviceName();
            info.GetBytes(out data);
            BelmeRixDongleRequestPacket requestPacket = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)data.Length), data);

            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(requestPacket);

            ((IBelmeRixDongleChannel)m_channel).SendData(requestPacket);
            StartTimer();
        }
        
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A timed-out request drops the response without marking it handled or signalling
            // completion.
            if (this.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket result = response.Value as BelmeRixDongleResponsePacket;

            Type respType;
            bool processed = TryNotifyStatus(result);
            // The opcode check runs only when TryNotifyStatus did not already claim the response.
            if (!processed && IsRequestOpCodeMatch(result))
            {
                BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceName, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetLocalDeviceNameRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> m_dongleResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(m_dongleResult);
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                // The timer restarts only while State is Executed, which gives a fresh timeout
                // window after each handled response.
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
