/*
 * Registers a client for the disconnect indication of one local channel identifier and ends the
 * registration once that indication arrives. Execute only logs the parameters and starts the
 * timer. ResponseReceived parses disconnect indications. When one has a LocalCID that matches the
 * registration, it forwards the unparsed response and flags it handled. It then moves the request
 * to the Failure state before the completion check.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixRegisterForCbfcDisconnectIndicationRequest
    public class BelmeRixRegisterForCbfcDisconnectIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcDisconnectIndication, Ttag>
    {
        #region members
        /// <summary>
        /// Holds the LocalCID that disconnect indications must carry to be forwarded.
        /// </summary>
        private BelmeRixCmdRegisterForCbfcDisconnectIndication m_requestInfo;
        #endregion

        // BelmeRixRegisterForCbfcDisconnectIndicationRequest
        public BelmeRixRegisterForCbfcDisconnectIndicationRequest(BelmeRixCmdRegisterForCbfcDisconnectIndication info, object sender,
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
            CmdLogger.Log<BelmeRixCmdRegisterForCbfcDisconnectIndication>(m_requestInfo);
            // Nothing is sent to the dongle; the timer starts at registration.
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
            // This value is overwritten by the parse result for disconnect indications and is
            // unused otherwise.
            var processed = TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

            if (egType == typeof(BelmeRixEvtCbfcDisconnectIndication))
            {
                // now make sure the event belongs to this request
                var paramsIndex = 0;
                BelmeRixEvtCbfcDisconnectIndication evtData;
                // Decodes from offset 0 of the params payload, and events that fail to parse are
                // not forwarded.
                processed = BelmeRixEvtCbfcDisconnectIndication.Create(
                    responsePacket.ParamsPayload, ref paramsIndex, out evtData);

                // Events for other LocalCID values pass through unflagged and leave the state
                // unchanged.
                if (processed && evtData.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    // pass on the response to client as-is
                    var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    // The client receives the event before the state change below.
                    Callback(result);

                    // mark as processed
                    response.ResponseHandled = true;

                    // move into failure state to indicate unregister
                    UpdateStateTo(BelmeRixCommandRequestState.Failure);
                }
            }

            // This comes after the state change, so after a matching disconnect the completion
            // check sees Failure.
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
