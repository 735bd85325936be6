/*
 * Registers a client for transmit-credit indications on one local channel identifier. Execute only
 * logs the registration parameters and starts the timer, and nothing goes to the dongle.
 * ResponseReceived maps each opcode to a type and decodes transmit-credit indications. It passes
 * the unparsed response to the callback and flags it only when the event's LocalCID equals the
 * registered one. No state change follows a match.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixRegisterForCbfcTxCreditIndicationRequest
    public class BelmeRixRegisterForCbfcTxCreditIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcTxCreditIndication, Ttag>
    {
        #region members
        /// <summary>
        /// Holds the LocalCID that transmit-credit events must carry to be forwarded.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcTxCreditIndication m_requestInfo;
        #endregion

        // BelmeRixRegisterForCbfcTxCreditIndicationRequest
        public BelmeRixRegisterForCbfcTxCreditIndicationRequest(BelmeRixCmdRegisterForCbfcTxCreditIndication info, object sender,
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
            CmdLogger.Log<BelmeRixCmdRegisterForCbfcTxCreditIndication>(m_requestInfo);
            // No packet is sent here; the timer starts when the registration is executed.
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
            // For transmit-credit events this value is replaced by the parse result, and otherwise
            // it is not read.
            var processed = TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

            if (egType == typeof(BelmeRixEvtCbfcTxCreditIndication))
            {
                // now make sure the event belongs to this request
                var paramsIndex = 0;
                BelmeRixEvtCbfcTxCreditIndication evtData;
                // Parses from offset 0 of the params payload, and an event that cannot be decoded
                // is not forwarded.
                processed = BelmeRixEvtCbfcTxCreditIndication.Create(
                    responsePacket.ParamsPayload, ref paramsIndex, out evtData);

                // For example, with a registered LocalCID of 0x0040, an event for 0x0042 is
                // skipped and left unflagged.
                if (processed && evtData.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    // pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(result);

                    // mark as processed
                    response.ResponseHandled = true;
                }
            }

            // This is reached for every response, whether forwarded or not.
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
