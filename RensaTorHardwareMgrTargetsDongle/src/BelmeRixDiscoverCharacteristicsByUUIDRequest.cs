/*
 * Sends a discover-characteristics-by-UUID command to the dongle and routes the replies. Execute
 * converts the command to bytes, prefixes them with a 16-bit length in a request packet, logs it,
 * sends it and starts the inherited timer. ResponseReceived lets TryNotifyStatus and then
 * TryEvtGattStopNotification claim a packet. Otherwise it forwards matching progress events to the
 * callback along with the tag data. Any handled packet restarts the timer while pending, and the
 * completion check follows unless the request has timed out.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDiscoverCharacteristicsByUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverCharacteristicsByUUID, Ttag>
    {
        /// <summary>
        /// Command given to the constructor; Execute serializes it and logs it.
        /// </summary>
        private BelmeRixCmdDiscoverCharacteristicsByUUID m_requestInfo;


        /// <summary>
        /// Defaults sync to false and chains to the full constructor.
        /// </summary>
        public BelmeRixDiscoverCharacteristicsByUUIDRequest(BelmeRixCmdDiscoverCharacteristicsByUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixDiscoverCharacteristicsByUUIDRequest(BelmeRixCmdDiscoverCharacteristicsByUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;

        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // The length word is array.Length cut to 16 bits, so payloads must be under 65536
            // bytes.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // The timer starts after sending, so it counts only time spent waiting for replies.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Packets arriving after a timeout are ignored and do not reach TrySignalCompletion.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // The cast chain throws on a response of another result type and yields null data for
            // a non-response packet.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // TryEvtGattStopNotification is evaluated only when TryNotifyStatus did not take the
            // packet.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // A matching opcode alone is not enough; the mapped type must be the progress
                // event.
                if (eventType == typeof(BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress))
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
                    // Each handled packet resets the timeout while the request is pending.
                    RestartTimer();
                }
            }
            // Runs for every packet that gets past the timeout check.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Inherited Dispose(bool) performs cleanup; SuppressFinalize avoids a second run from
            // the finalizer.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
