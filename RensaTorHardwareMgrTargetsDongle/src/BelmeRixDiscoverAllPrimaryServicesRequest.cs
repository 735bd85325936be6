/*
 * Sends a discover-all-primary-services command to the dongle and handles the answers. Execute
 * serializes the command, builds a request packet whose length word is the payload size, logs it,
 * sends it and starts the inherited timer. In ResponseReceived, base helpers first try to consume
 * status and GATT-stop packets. A matching opcode that maps to the primary-services progress event
 * is passed to the caller's callback with the tag data. A handled packet restarts the timer while
 * the request is pending, and each packet then triggers a completion check.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDiscoverAllPrimaryServicesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdDiscoverAllPrimaryServices, Ttag>
    {
        /// <summary>
        /// Command set once by the constructor and used by Execute for serialization and logging.
        /// </summary>
        private BelmeRixCmdDiscoverAllPrimaryServices m_requestInfo;


        /// <summary>
        /// Non-sync overload; forwards to the full constructor with sync false.
        /// </summary>
        public BelmeRixDiscoverAllPrimaryServicesRequest(BelmeRixCmdDiscoverAllPrimaryServices info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixDiscoverAllPrimaryServicesRequest(BelmeRixCmdDiscoverAllPrimaryServices info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData,bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
			m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // Payload length is cast to ushort, so commands of 65536 bytes or more would carry a
            // wrong length.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // Timing begins after the packet is handed to the channel.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Timed-out requests return at once, leaving the packet unhandled and skipping
            // completion.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // Throws if response is not a BelmeRixCommandResult<BelmeRixDonglePacket>; data is
            // null when Value is another packet type.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // Short-circuit order: TryEvtGattStopNotification is tried only if TryNotifyStatus
            // returns false.
            bool processed = TryNotifyStatus(data) || TryEvtGattStopNotification(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                // Any event type other than the progress event leaves processed false even when
                // the opcode matches.
                if (eventType == typeof(BelmeRixEvtDiscoverAllPrimaryServicesResultProgress))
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
                    // Keeps the request alive across many progress packets while it is still
                    // pending.
                    RestartTimer();
                }
            }
            // Completion is checked after every packet, handled or not.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Delegates cleanup to the inherited Dispose(bool), then suppresses finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion 
    }
}
