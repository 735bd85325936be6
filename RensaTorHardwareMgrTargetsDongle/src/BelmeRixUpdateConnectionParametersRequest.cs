/*
 * Sends an update-connection-parameters command to the dongle and tracks the replies to it.
 * Execute serialises m_requestInfo under m_requestOpCode, logs it, sends it over the dongle
 * channel and starts the timer. No progress message is shown. ResponseReceived only passes replies
 * to TryNotifyStatus and makes no callback itself. m_requestType is not set here.
 */
using System;
using System.Text;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixUpdateConnectionParametersRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdUpdateConnectionParameters, Ttag>
    {
        /// <summary>
        /// Parameter payload serialised by Execute.
        /// </summary>
        private Common.Hardware.BelmeRixCmdUpdateConnectionParameters m_requestInfo;

        public BelmeRixUpdateConnectionParametersRequest(Common.Hardware.BelmeRixCmdUpdateConnectionParameters info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {
        }
        
        public BelmeRixUpdateConnectionParametersRequest(Common.Hardware.BelmeRixCmdUpdateConnectionParameters info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        #region Overriden Functions

        public override void Execute()
        {
            byte[] varBytes;
            m_requestInfo.GetBytes(out varBytes);

            // Casting the length to UInt16 means payloads over 65535 bytes do not match the length
            // word.
            BelmeRixDongleRequestPacket request = new BelmeRixDongleRequestPacket(m_requestOpCode, new Common.Datatypes.BelmeRixWord((UInt16)varBytes.Length), varBytes);

            CmdLogger.Log<Common.Hardware.BelmeRixCmdUpdateConnectionParameters>(m_requestInfo);
            // Both log calls come first. The channel must implement IBelmeRixDongleChannel, or the
            // as-cast gives null and SendData throws.
            CmdLogger.LogRawBytes(request);

            (m_channel as Common.Hardware.IBelmeRixDongleChannel).SendData(request);

            // The timeout starts once the packet has been sent.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // Response received after the request timeout has expired
            if (this.IsRequestedTimedOut)
                return;

            // rsp is null if response.Value is not a BelmeRixDongleResponsePacket.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            bool handled = TryNotifyStatus(rsp);
            if (handled)
            {
                response.ResponseHandled = true;

                // The timer is renewed only for a handled reply while the state is
                // WaitingForResponse.
                if (base.State == Common.Hardware.BelmeRixCommandRequestState.WaitingForResponse)
                {
                    RestartTimer();
                }
            }

            // Completion is attempted after every reply that came in time.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            // There is no progress message to clear, so only disposal and finalizer suppression
            // run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
