/*
 * Registers a client for data-received notifications on one local channel identifier. Execute only
 * logs the parameters and starts the timer, and nothing is sent to the dongle. ResponseReceived
 * maps each opcode to a type and parses data-received notifications. It forwards the unparsed
 * response only when the event's LocalCID equals the one in the registration parameters.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixRegisterForCbfcDataReceivedNotificationRequest
    public class BelmeRixRegisterForCbfcDataReceivedNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcDataReceivedNotification, Ttag>
    {
        #region members
        /// <summary>
        /// Holds the LocalCID that incoming notifications are matched against.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcDataReceivedNotification m_requestInfo;
        #endregion

        // BelmeRixRegisterForCbfcDataReceivedNotificationRequest
        public BelmeRixRegisterForCbfcDataReceivedNotificationRequest(BelmeRixCmdRegisterForCbfcDataReceivedNotification info, object sender,
                    IBelmeRixTransportChannel channel,
                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData, false) // async only
        {
            m_requestInfo = info;
            m_requestType = BelmeRixCommandType.Register; // want multiple responses
        }

        #region IBelmeRixCommandRequest<Ttag> methods
        //
        // Execute
        //
        public override void Execute()
        {
            // log the request
            CmdLogger.Log<BelmeRixCmdRegisterForCbfcDataReceivedNotification>(m_requestInfo);
            // No packet goes to the dongle; the timer starts at registration.
            StartTimer(); // wait for response
        }

        //
        // ResponseReceived
        //
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            var responsePacket = response.Value as BelmeRixDongleResponsePacket;

            // check if the response is what is expected!
            Type egType;
            // This value is overwritten by the parse result below and is not read anywhere else.
            var processed = TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

            if (egType == typeof(BelmeRixEvtCbfcDataReceivedNotification))
            {
                // now make sure the event belongs to this request
                var paramsIndex = 0;
                BelmeRixEvtCbfcDataReceivedNotification evtData;
                // Parses from offset 0 of the params payload, and a false result means the event
                // could not be decoded and is not forwarded.
                processed = BelmeRixEvtCbfcDataReceivedNotification.Create(
                    responsePacket.ParamsPayload, ref paramsIndex, out evtData);

                // For example, a registration for LocalCID 0x0040 ignores an event carrying 0x0041
                // and leaves it unflagged.
                if (processed && evtData.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    // pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(result);

                    // mark as processed
                    response.ResponseHandled = true;
                }
            }

            // This is reached for every response, including ones for other channels.
            TrySignalCompletion();
        }
        #endregion

        #region IDisposable impl
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
