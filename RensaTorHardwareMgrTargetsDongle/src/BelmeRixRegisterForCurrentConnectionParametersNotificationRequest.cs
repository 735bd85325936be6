/*
 * Registers a callback for connection-parameter notifications from the dongle without sending
 * anything. Execute only logs the command and starts the timer. Each incoming response is matched
 * by its resolved type alone. A BelmeRixEvtCurrentConnectionParametersNotification is passed to
 * Callback with m_tagData and marked handled.
 */
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixRegisterForCurrentConnectionParametersNotificationRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdRegisterForCurrentConnectionParametersNotification, Ttag>
    {
        private Common.Hardware.BelmeRixCmdRegisterForCurrentConnectionParametersNotification m_requestInfo;

        /// <summary>
        /// This is the only constructor, and it always passes false as the sync flag to the base.
        /// </summary>
        public BelmeRixRegisterForCurrentConnectionParametersNotificationRequest(Common.Hardware.BelmeRixCmdRegisterForCurrentConnectionParametersNotification info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marks the request as an AsynchronousEvent.
            m_requestType = Common.Hardware.BelmeRixCommandType.AsynchronousEvent;
        }

        #region Overriden Functions

        public override void Execute()
        {
            CmdLogger.Log<Common.Hardware.BelmeRixCmdRegisterForCurrentConnectionParametersNotification>(m_requestInfo);

            // No packet is built or sent. The timer starts right after logging.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // rsp.OpCode is read without a null check, so response.Value must be a
            // BelmeRixDongleResponsePacket.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            Type tempType;
            // The lookup result is ignored. There is no timeout check, no status step and no
            // opcode match; only tempType decides.
            TryGetTypeFromOpCode(rsp.OpCode, out tempType);

            // Any other type leaves the response unhandled and makes no callback.
            if (tempType == typeof(Common.Hardware.BelmeRixEvtCurrentConnectionParametersNotification))
            {
                Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag> ioResult = new Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(ioResult);
                response.ResponseHandled = true;
            }

            // Completion is attempted after every response, matched or not.
            TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
