/*
 * Asks the dongle for a peer device address using a command object supplied by the caller, and
 * hands the reply to a callback. The constructor marks every instance as a BleCommandSyncWait
 * request. Execute turns the stored command into a packet under the request opcode, logs and sends
 * it, then starts the timeout timer. ResponseReceived lets TryNotifyStatus claim status notices
 * first. An opcode-matched BelmeRixEvtGetPeerBDAddrRsp then goes to the callback with the tag
 * data.
 */
using System;
using System.Text;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetPeerBDAddrRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerBDAddr, Ttag>
    {
        private BelmeRixCmdGetPeerBDAddr m_requestInfo;

        public BelmeRixGetPeerBDAddrRequest(BelmeRixCmdGetPeerBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGetPeerBDAddrRequest(BelmeRixCmdGetPeerBDAddr info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // This is assigned after the base constructor has run, so it replaces whatever request
            // type the base set. It applies whatever value sync holds.
            m_requestType = BelmeRixCommandType.BleCommandSyncWait;
        }
        
        public override void Execute()
        {
            byte[] data;
            m_requestInfo.GetBytes(out data);
            // The length word is the payload size cast to 16 bits. For example, a 4-byte payload
            // gives a length of 4.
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
                BelmeRixDongleRequestBase<BelmeRixCmdGetPeerBDAddr, Ttag>.TryGetTypeFromOpCode(result.OpCode, out respType);
                if (respType == typeof(BelmeRixEvtGetPeerBDAddrRsp))
                {
                    // The callback receives the raw response together with the tag data given at
                    // construction.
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
            
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
