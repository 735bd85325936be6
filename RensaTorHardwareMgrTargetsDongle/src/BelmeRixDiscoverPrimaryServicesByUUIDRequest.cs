/*
 * Sends a discover-primary-services-by-UUID command to the dongle and handles the packets that
 * come back. Execute serializes the command into a request packet carrying a 16-bit length, logs
 * it, sends it and then starts the inherited timer. ResponseReceived marks a packet handled when a
 * base helper consumes it as status or GATT stop. It does the same when the opcode matches and
 * maps to the by-UUID progress event, which also goes to the callback. Handled packets restart the
 * timer while pending, and a completion check always ends a non-timed-out call.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDiscoverPrimaryServicesByUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverPrimaryServicesByUUID, Ttag>
    {
        /// <summary>
        /// Command stored at construction and serialized by Execute.
        /// </summary>
        private BelmeRixCmdDiscoverPrimaryServicesByUUID m_requestInfo;


        /// <summary>
        /// Overload without sync; passes false to the full constructor.
        /// </summary>
        public BelmeRixDiscoverPrimaryServicesByUUIDRequest(BelmeRixCmdDiscoverPrimaryServicesByUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixDiscoverPrimaryServicesByUUIDRequest(BelmeRixCmdDiscoverPrimaryServicesByUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {

			m_requestInfo = info;

        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // array.Length is narrowed to ushort, so the serialized command must be at most 65535
            // bytes.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // Started only after SendData, so the timeout begins once the command is out.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // After a timeout nothing further is done with incoming packets.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // The first cast fails with an exception for other result types; data becomes null if
            // Value is not a response packet.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // Status notifications are checked first; GATT stop is checked only when status
            // handling returned false.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // Other event types with a matching opcode fall through unprocessed.
                if (eventType == typeof(BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress))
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
                    // Restarting here lets a long stream of progress events outlast one timeout
                    // period.
                    RestartTimer();
                }
            }
            // Checked after each packet, whether or not it was handled.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Calls the inherited Dispose(bool), then suppresses finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
