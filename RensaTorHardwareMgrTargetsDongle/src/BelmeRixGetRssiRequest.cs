using System;

using RensaTor;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Services;

using RensaTor.HardwareMgr.Targets.Dongle.Services;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Request that reads signal strength from the dongle. Its flow is the same as the stack
    /// version request, but it matches BelmeRixEvtGetRssiRsp instead.
    /// </summary>
    public class BelmeRixGetRssiRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetRssi, Ttag>
    {
        public BelmeRixGetRssiRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, default(bool))
        {
        }

        public BelmeRixGetRssiRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }

        public override void Execute()
        {
            BelmeRixCmdGetRssi cmdGetRssi = new BelmeRixCmdGetRssi();

            byte[] paramsStream;
            cmdGetRssi.GetBytes(out paramsStream);

            //Wrap it in a packet
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)paramsStream.Length), paramsStream);

            // log 
            CmdLogger.Log(cmdGetRssi);
            CmdLogger.LogRawBytes(packet);

            // send to chanel 
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            // The timer starts after the send, so the timeout measures only the wait for the
            // dongle's reply.
            StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // check for timeout condition
            if (IsRequestedTimedOut) return;

            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            // Status packets take priority. A packet that TryNotifyStatus consumes is never tested
            // as the RSSI reply.
            bool bFlag = TryNotifyStatus(packet);

            if (!bFlag && IsRequestOpCodeMatch(packet))
            {
                Type evtType;
                // The lookup result is ignored. An opcode that is not mapped simply fails the type
                // comparison below.
                TryGetTypeFromOpCode(packet.OpCode, out evtType);

                if (evtType == typeof(BelmeRixEvtGetRssiRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);

                    Callback(ioResult);

                    bFlag = true;
                }
            }
            if (bFlag)
            {
                // A handled response ends the I/O manager's search for another request that could
                // claim it.
                response.ResponseHandled = true;

                // restart the timer
                if (State == BelmeRixCommandRequestState.InProgress)
                {
                    // The timer is only extended while the request is InProgress (its status has
                    // arrived and the reply is awaited), so a completed request is not kept alive.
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
