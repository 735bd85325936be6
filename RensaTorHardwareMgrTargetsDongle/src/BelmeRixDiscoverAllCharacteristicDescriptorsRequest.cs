/*
 * Sends a discover-all-characteristic-descriptors command to the dongle and routes the packets
 * that come back. Execute serializes the command into a length-prefixed request packet, logs it,
 * sends it on the channel and then starts the inherited timer. ResponseReceived takes each
 * incoming packet. Packets claimed by TryNotifyStatus or TryEvtGattStopNotification, and matching
 * progress events, count as handled and restart the timer while the request is pending. Every
 * packet that arrives before a timeout ends in a completion check.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDiscoverAllCharacteristicDescriptorsRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllCharacteristicDescriptors, Ttag>
    {
        /// <summary>
        /// Command supplied at construction; Execute serializes and logs it, and nothing here
        /// replaces it.
        /// </summary>
        private BelmeRixCmdDiscoverAllCharacteristicDescriptors m_requestInfo;

        /// <summary>
        /// Convenience overload that chains to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixDiscoverAllCharacteristicDescriptorsRequest(BelmeRixCmdDiscoverAllCharacteristicDescriptors info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixDiscoverAllCharacteristicDescriptorsRequest(BelmeRixCmdDiscoverAllCharacteristicDescriptors info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // The length is narrowed to 16 bits, so the serialized command must stay under 65536
            // bytes for the length word to equal array.Length.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // The timer starts only after SendData returns, so the timeout measures the wait for
            // replies, not the send itself.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // After a timeout, late packets are dropped here: they are neither marked handled nor
            // passed to TrySignalCompletion.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // A response that is not a BelmeRixCommandResult<BelmeRixDonglePacket> makes the as
            // cast null, and reading Value then throws; a Value of another packet type leaves data
            // null.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // The || short-circuits, so TryEvtGattStopNotification runs only when TryNotifyStatus
            // returned false.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                // The returned bool is ignored; only the type comparison below decides whether the
                // packet is used.
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                if (eventType == typeof(BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress))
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
                    // Each handled packet restarts the timeout, so a long stream of progress
                    // events keeps the request alive while the gaps between them stay short.
                    RestartTimer();
                }
            }
            // Runs for handled and unhandled packets alike.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Runs the inherited Dispose(bool) cleanup; SuppressFinalize then keeps the finalizer
            // from running it again.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
