/*
 * Registers a callback for update-connection-parameter notifications without sending a packet.
 * Execute logs the command and starts the timer. ResponseReceived resolves each response's opcode
 * to a type. A BelmeRixEvtUpdateConnectionParametersNotification is wrapped with m_tagData, passed
 * to Callback and marked handled.
 */
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixRegisterForUpdateConnectionParametersNotificationRequest<Ttag> : BelmeRixDongleRequestBase<Common.Hardware.BelmeRixCmdRegisterForUpdateConnectionParametersNotification, Ttag>
    {
        private Common.Hardware.BelmeRixCmdRegisterForUpdateConnectionParametersNotification m_requestInfo;

        /// <summary>
        /// This single constructor always passes false for the sync flag to the base.
        /// </summary>
        public BelmeRixRegisterForUpdateConnectionParametersNotificationRequest(Common.Hardware.BelmeRixCmdRegisterForUpdateConnectionParametersNotification info, object sender, Common.Hardware.IBelmeRixTransportChannel channel,
            Common.Hardware.BelmeRixCommandRequestCallback<Common.Hardware.BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marks this request as an AsynchronousEvent.
            m_requestType = Common.Hardware.BelmeRixCommandType.AsynchronousEvent;
        }

        #region Overriden Functions

        public override void Execute()
        {
            CmdLogger.Log<Common.Hardware.BelmeRixCmdRegisterForUpdateConnectionParametersNotification>(m_requestInfo);

            // Nothing goes to the channel. The timer starts as soon as the command is logged.
            StartTimer();
        }

        public override void ResponseReceived(Common.Hardware.BelmeRixResponseData response)
        {
            // A response whose Value is another type leaves rsp null, and the OpCode read on the
            // next lines then throws.
            BelmeRixDongleResponsePacket rsp = (response.Value as BelmeRixDongleResponsePacket);
            Type tempType;
            // The lookup's return value is not used. There is no timeout check, status check or
            // opcode match before the comparison.
            TryGetTypeFromOpCode(rsp.OpCode, out tempType);

            // Only this notification type is delivered. Other types pass through unhandled.
            if (tempType == typeof(Common.Hardware.BelmeRixEvtUpdateConnectionParametersNotification))
            {
                Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag> ioResult = new Common.Hardware.BelmeRixCommandIoResult<Common.Hardware.BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(ioResult);
                response.ResponseHandled = true;
            }

            // Runs after every response, whether it was delivered or not.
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
