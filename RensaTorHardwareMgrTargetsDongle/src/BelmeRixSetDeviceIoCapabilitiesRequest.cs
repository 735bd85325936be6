/*
 * Sends the set-device IO capabilities command to the dongle and reports its outcome through the
 * inherited handlers. Execute serializes the command data, sends one packet and starts the host
 * timer. ResponseReceived hands each packet to TryNotifyStatus, keeps the timer running while the
 * command is in progress, and releases a synchronous waiter once the request fails or completes.
 */
using System;
using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixSetDeviceIoCapabilitiesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetDeviceIoCapabilities, Ttag>
    {
        #region Properties

        /// <summary>
        /// The command data, serialized on each Execute.
        /// </summary>
        private BelmeRixCmdSetDeviceIoCapabilities m_requestInfo;
        
        #endregion

        #region Constructors

        public BelmeRixSetDeviceIoCapabilitiesRequest(BelmeRixCmdSetDeviceIoCapabilities info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixSetDeviceIoCapabilitiesRequest(BelmeRixCmdSetDeviceIoCapabilities info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            // info is stored without a null check; Execute dereferences it.
            m_requestInfo = info;
        }

        #endregion

        #region BelmeRixDongleRequestBase Methods

        /// <summary>
        /// The opcode comes from the base's mapping for BelmeRixCmdSetDeviceIoCapabilities. The length
        /// word is the payload byte count, for example 3 payload bytes give a length of 3.
        /// </summary>
        public override void Execute()
        {
            byte[] bytes;

            // Get request packet payload
            m_requestInfo.GetBytes(out bytes);

            // Form request packet
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)bytes.Length), bytes);

            // Both the parsed command and the raw packet are logged before sending.
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(request);
            (m_channel as IBelmeRixDongleChannel).SendData(request);
            
            // Start request timer
            StartTimer();
        }

        /// <summary>
        /// Once the host timer has fired, later packets are ignored, so the callback is not called
        /// a second time.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (base.IsRequestedTimedOut)
            {
                return;
            }

            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;
            // A packet that is not a BelmeRixDongleResponsePacket arrives here as null.
            bool isHandled = TryNotifyStatus(packet);
            if (isHandled)
            {
                // Marks the response as taken, so other requests do not handle it.
                response.ResponseHandled = true;

                // Restart timer
                if (State == BelmeRixCommandRequestState.InProgress)
                {
                    // A success status leaves the request InProgress after Callback has stopped
                    // the timer, so the timer is restarted for the completion that follows.
                    RestartTimer();
                }
            }

            // This runs for every packet, handled or not; it acts only once the state is Failed.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // Runs the full cleanup path and skips the finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
