/*
 * Sends a read-characteristic-value command to the dongle and hands back its response. Execute
 * serializes the command into a request packet with a 16-bit length, logs it, sends it and starts
 * the inherited timer. ResponseReceived lets the base helpers take status and GATT-stop packets
 * first. Otherwise a matching ReadCharacteristicValue response goes to the callback with the tag
 * data. A handled packet restarts the timer while the request is pending, and every packet that
 * arrives before a timeout leads to a completion check.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixReadCharacteristicValueRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadCharacteristicValue, Ttag>
    {
        /// <summary>
        /// Command stored by the constructor for Execute to serialize and log.
        /// </summary>
        private BelmeRixCmdReadCharacteristicValue m_requestInfo;


        /// <summary>
        /// Forwards to the full constructor with sync false.
        /// </summary>
        public BelmeRixReadCharacteristicValueRequest(BelmeRixCmdReadCharacteristicValue info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixReadCharacteristicValueRequest(BelmeRixCmdReadCharacteristicValue info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // The length word is array.Length as a ushort, so payloads above 65535 bytes would be
            // mislabelled.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // The timeout starts after the command has been sent.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // After a timeout, packets are neither handled nor checked for completion.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // The cast throws for other result types and gives null data for a non-response
            // packet.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // Short-circuit: GATT stop handling runs only if TryNotifyStatus returned false.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // Only the read response type reaches the callback; other types on this opcode
                // stay unprocessed.
                if (eventType == typeof(BelmeRixEvtReadCharacteristicValueRsp))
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
                    // Resets the timeout for handled packets while the request is pending.
                    RestartTimer();
                }
            }
            // Runs whether or not the packet was handled.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Inherited Dispose(bool) cleans up; finalization is then suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
