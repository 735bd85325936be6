/*
 * Sends a discover-all-characteristics command to the dongle and routes the replies. Execute turns
 * the command into bytes, wraps them in a request packet with a 16-bit length, logs it, sends it
 * and starts the inherited timer. ResponseReceived treats packets claimed by TryNotifyStatus or
 * TryEvtGattStopNotification, and progress events whose opcode matches, as handled. Handled
 * packets restart the timer while the request is still pending. Unless the request has timed out,
 * each packet ends with a completion check.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDiscoverAllCharacteristicsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllCharacteristics, Ttag>
    {
        /// <summary>
        /// Command captured by the constructor and serialized on each Execute call.
        /// </summary>
        private BelmeRixCmdDiscoverAllCharacteristics m_requestInfo;


        /// <summary>
        /// Same as the full constructor with sync defaulted to false.
        /// </summary>
        public BelmeRixDiscoverAllCharacteristicsRequest(BelmeRixCmdDiscoverAllCharacteristics info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixDiscoverAllCharacteristicsRequest(BelmeRixCmdDiscoverAllCharacteristics info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData,bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // The (ushort) cast limits the payload to 65535 bytes; a longer array would not match
            // its length word.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // Started after the send, so a slow SendData does not eat into the reply timeout.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once timed out, the request ignores further packets entirely, including the
            // completion check.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // A response of another result type makes the cast null and Value throws; a
            // non-response packet leaves data null.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // Status handling wins: the GATT stop check is skipped when TryNotifyStatus already
            // took the packet.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // Only progress events are forwarded; other event types on a matching opcode stay
                // unprocessed and unmarked.
                if (eventType == typeof(BelmeRixEvtDiscoverAllCharacteristicsResultProgress))
                {
                    Callback(new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData));
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                if (State == BelmeRixCommandRequestState.Pending)
                {
                    // Restarting on each progress packet lets discovery run past a single timeout
                    // period as long as results keep arriving.
                    RestartTimer();
                }
            }
            // Called whether or not this packet was handled.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Inherited Dispose(bool) does the cleanup; the finalizer is then suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
