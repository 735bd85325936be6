/*
 * Sends a read-by-characteristic-UUID command to the dongle and routes its response. Execute
 * serializes the command, wraps it in a request packet whose length word is the payload size, logs
 * it, sends it and starts the inherited timer. ResponseReceived lets TryNotifyStatus and
 * TryEvtGattStopNotification consume a packet first. Otherwise it forwards a matching
 * ReadUsingCharacteristicUUID response to the callback. Handled packets restart the timer while
 * pending, and a completion check follows each packet unless the request has already timed out.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixReadUsingCharacteristicUUIDRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadUsingCharacteristicUUID, Ttag>
    {
        /// <summary>
        /// Command given at construction; Execute turns it into bytes and logs it.
        /// </summary>
        private BelmeRixCmdReadUsingCharacteristicUUID m_requestInfo;


        /// <summary>
        /// Convenience overload; sync is passed as false.
        /// </summary>
        public BelmeRixReadUsingCharacteristicUUIDRequest(BelmeRixCmdReadUsingCharacteristicUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixReadUsingCharacteristicUUIDRequest(BelmeRixCmdReadUsingCharacteristicUUID info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // Only 16 bits of the length are kept, so the command must serialize to fewer than
            // 65536 bytes.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // The timer is started once the packet is on its way.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A timed-out request does nothing with later packets.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // Throws for a response of another result type; data is null when Value is not a
            // response packet.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // The GATT stop check is skipped whenever TryNotifyStatus already handled the packet.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // A matching opcode with any other event type leaves the packet unprocessed.
                if (eventType == typeof(BelmeRixEvtReadUsingCharacteristicUUIDRsp))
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
                    // Each handled packet restarts the timeout while the request is pending.
                    RestartTimer();
                }
            }
            // Called for handled and unhandled packets alike.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Runs the inherited Dispose(bool), then suppresses finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
