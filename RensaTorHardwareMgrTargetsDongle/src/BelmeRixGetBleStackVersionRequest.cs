/*
 * Asks the dongle for its BLE stack version. Execute serializes the command parameters, wraps them
 * with the request opcode and their length, logs the command and the raw packet, sends it on the
 * channel and starts the timer. ResponseReceived first offers each packet to status handling. Only
 * a non-status packet with a matching opcode whose type maps to BelmeRixEvtGetBleStackVersionRsp
 * reaches the callback, together with the tag data. A handled packet is flagged so that the IO
 * async manager stops passing it to other waiting requests.
 */
using System;

using RensaTor;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Services;

using RensaTor.HardwareMgr.Targets.Dongle.Services;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetBleStackVersionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetBleStackVersion,Ttag>
    {
        /// <summary>
        /// default(bool) is false, so this overload makes a non-synchronous request.
        /// </summary>
        public BelmeRixGetBleStackVersionRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, default(bool))
        { 
        }

        public BelmeRixGetBleStackVersionRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        { 
        }

        public override void Execute()
        {
            BelmeRixCmdGetBleStackVersion cmdGetBleStackVersion = new BelmeRixCmdGetBleStackVersion();

            byte[] paramsStream;
            cmdGetBleStackVersion.GetBytes(out paramsStream);

            //Wrap it in a packet
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)paramsStream.Length), paramsStream);

            // log 
            CmdLogger.Log(cmdGetBleStackVersion);
            CmdLogger.LogRawBytes(packet);

            // send to chanel 
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            // The timer starts only once SendData has returned.
            StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // check for timeout condition
            if (IsRequestedTimedOut) return;

            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            // A true result means the packet was a status for this request, so the opcode and type
            // checks are skipped.
            bool bFlag = TryNotifyStatus(packet);

            if (!bFlag && IsRequestOpCodeMatch(packet))
            {
                Type evtType;
                TryGetTypeFromOpCode(packet.OpCode, out evtType);

                if (evtType == typeof(BelmeRixEvtGetBleStackVersionRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);

                    Callback(ioResult);

                    bFlag = true;
                }
            }
            if (bFlag)
            {
                // This flag makes NotifyResponse stop the search for a handler and skip raw
                // logging of the packet.
                response.ResponseHandled = true;

                // restart the timer
                if (State == BelmeRixCommandRequestState.InProgress)
                {
                    // The timer restarts only while the request is still InProgress, its status
                    // received and the reply awaited. This gives further packets a fresh timeout
                    // without reviving a request that has finished.
                    RestartTimer();
                }
            }
            // Runs for every packet that arrives before a timeout, whether it was handled or not.
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
