/*
 * Sends a find-included-services command to the dongle and routes the responses. Execute
 * serializes the command, builds a length-prefixed request packet, logs it, sends it and starts
 * the inherited timer. ResponseReceived offers each packet to TryNotifyStatus, then to
 * TryEvtGattStopNotification. If neither takes it and the opcode matches, it sends the
 * included-services progress event to the caller's callback. Handled packets restart the timer
 * while the request is pending, and each packet ends with a completion check unless the request
 * has timed out.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixFindIncludedServicesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdFindIncludedServices, Ttag>
    {
        /// <summary>
        /// Command held from construction, used by Execute for bytes and logging.
        /// </summary>
        private BelmeRixCmdFindIncludedServices m_requestInfo;


        /// <summary>
        /// Chains to the full constructor with sync false.
        /// </summary>
        public BelmeRixFindIncludedServicesRequest(BelmeRixCmdFindIncludedServices info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }


        public BelmeRixFindIncludedServicesRequest(BelmeRixCmdFindIncludedServices info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {

			m_requestInfo = info;

        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // Length is carried as 16 bits; a payload of 65536 bytes or more would not match it.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // Timeout timing starts once the packet has been sent.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A timed-out request leaves later packets untouched and skips completion.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // Throws when response is not a BelmeRixCommandResult<BelmeRixDonglePacket>; data is
            // null for a non-response packet.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // The GATT stop helper is tried only if the status helper declined the packet.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // Only the progress event type counts; anything else on the opcode stays
                // unhandled.
                if (eventType == typeof(BelmeRixEvtFindIncludedServicesResultProgress))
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
                    // Each handled packet pushes the timeout back while pending.
                    RestartTimer();
                }
            }
            // Runs after every packet that got past the timeout check.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Inherited Dispose(bool) cleans up, then the finalizer is suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
