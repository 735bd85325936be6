/*
 * Asks the dongle for a peer device's security keys, showing a progress bar while the request is
 * live. Execute serializes the command into a length-prefixed packet and updates the progress bar
 * before logging, sending and starting the inherited timer. Unlike the discovery requests,
 * ResponseReceived tries only TryNotifyStatus and not the GATT stop helper. It then forwards a
 * matching GetPeerDeviceSecurityKeys response to the callback. Handled packets restart the timer
 * while pending, and Dispose clears the progress bar that Execute set.
 */
using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Utils;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurityKeys, Ttag>
    {
        /// <summary>
        /// Command supplied at construction; Execute serializes and logs it.
        /// </summary>
        private BelmeRixCmdGetPeerDeviceSecurityKeys m_requestInfo;

        /// <summary>
        /// Non-sync overload; sync defaults to false.
        /// </summary>
        public BelmeRixGetPeerDeviceSecurityKeysRequest(BelmeRixCmdGetPeerDeviceSecurityKeys info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }

        public BelmeRixGetPeerDeviceSecurityKeysRequest(BelmeRixCmdGetPeerDeviceSecurityKeys info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #region BelmeRixRequest Members

        public override void Execute()
        {
            byte[] array = null;
            ((BelmeRixProtocolCmdBase)(m_requestInfo)).GetBytes(out array);
            // The payload length is cast to ushort, so the serialized command must be under 65536
            // bytes.
            var packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)array.Length), array);
            //Update the progress bar
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(LanneRioResource.GenerateAuthenticationKeys,true));
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);

            ((IBelmeRixDongleChannel)m_channel).SendData(packet);
            // The timer starts after the progress update and the send.
            StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Packets after a timeout are ignored and skip the completion check.
            if (IsRequestedTimedOut)
            {
                return;
            }
            // A response of another result type throws at Value; a non-response packet leaves data
            // null.
            var data = ((response as BelmeRixCommandResult<BelmeRixDonglePacket>).Value) as BelmeRixDongleResponsePacket;
            // No GATT stop check here, so such packets are only handled if TryNotifyStatus takes
            // them.
            bool processed = TryNotifyStatus(data);
            if (!processed && IsRequestOpCodeMatch(data))
            {
                Type eventType;
                TryGetTypeFromOpCode(data.OpCode, out eventType);
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = null;
                // Only a GetPeerDeviceSecurityKeys response reaches the callback; any other event
                // type on a matching opcode leaves result null and the packet unprocessed.
                if (eventType == typeof(BelmeRixEvtGetPeerDeviceSecurityKeysRsp))
                {
                    result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                }

                if (result != null)
                {
                    Callback(result);
                    processed = true;
                }
            }
            if (processed)
            {
                response.ResponseHandled = true;
                if (State == BelmeRixCommandRequestState.Pending)
                {
                    // A handled packet resets the timeout only while the request is still pending.
                    RestartTimer();
                }
            }
            // Called whether or not the packet was handled.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // The inherited Dispose(bool) runs before the progress bar is cleared.
            this.Dispose(true);
            //Clear the progress bar    
            ClearProgressBar();
            // Suppressed last, after both cleanup steps.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
