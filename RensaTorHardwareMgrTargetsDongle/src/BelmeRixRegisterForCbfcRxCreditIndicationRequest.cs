/*
 * Registers a client for receive-credit indications on one local channel identifier. Execute only
 * logs the registration parameters and starts the timer, and no packet is sent. ResponseReceived
 * maps each opcode to a type and parses receive-credit indications. It forwards the unparsed
 * response and flags it only when the event's LocalCID equals the registered one. Unlike the
 * disconnect registration, it makes no state change after a match.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixRegisterForCbfcRxCreditIndicationRequest
    public class BelmeRixRegisterForCbfcRxCreditIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcRxCreditIndication, Ttag>
    {
        #region members
        /// <summary>
        /// Holds the LocalCID that receive-credit events are matched against.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcRxCreditIndication m_requestInfo;
        #endregion

        // BelmeRixRegisterForCbfcRxCreditIndicationRequest
        public BelmeRixRegisterForCbfcRxCreditIndicationRequest(BelmeRixCmdRegisterForCbfcRxCreditIndication info, object sender,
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
            CmdLogger.Log<BelmeRixCmdRegisterForCbfcRxCreditIndication>(m_requestInfo);
            // Nothing is sent; the timer starts at registration.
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
            // Only the type it yields matters here, because the parse result replaces this value
            // for receive-credit events.
            var processed = TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

            if (egType == typeof(BelmeRixEvtCbfcRxCreditIndication))
            {
                // now make sure the event belongs to this request
                var paramsIndex = 0;
                BelmeRixEvtCbfcRxCreditIndication evtData;
                // Decodes from offset 0 of the params payload, and a failed parse prevents
                // forwarding.
                processed = BelmeRixEvtCbfcRxCreditIndication.Create(
                    responsePacket.ParamsPayload, ref paramsIndex, out evtData);

                // Every matching event reaches the callback, while events for other LocalCID
                // values stay unflagged.
                if (processed && evtData.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    // pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(result);

                    // mark as processed
                    response.ResponseHandled = true;
                }
            }

            // This runs for every response, matched or not.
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
