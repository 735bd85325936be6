/*
 * Registers a client for connection indication events from the dongle. Execute sends nothing on
 * the channel; it only logs the registration parameters and starts the timer. ResponseReceived
 * forwards every response whose opcode maps to the connection indication type, unparsed, and flags
 * it handled. It does no timeout, status or opcode-match check first.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;
using RensaTor.Common.Datatypes;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    // BelmeRixRegisterForCbfcConnectionIndicationRequest
    public class BelmeRixRegisterForCbfcConnectionIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcConnectionIndication, Ttag>
    {
        #region members
        private BelmeRixCmdRegisterForCbfcConnectionIndication m_requestInfo;
        #endregion

        // BelmeRixRegisterForCbfcConnectionIndicationRequest
        public BelmeRixRegisterForCbfcConnectionIndicationRequest(BelmeRixCmdRegisterForCbfcConnectionIndication info, object sender,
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
            CmdLogger.Log<BelmeRixCmdRegisterForCbfcConnectionIndication>(m_requestInfo);
            // No packet is built or sent here, so the timer starts at the moment of registration.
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
            // The return value of the lookup is unused; only the type it yields decides whether
            // the response is forwarded.
            TryGetTypeFromOpCode(responsePacket.OpCode, out egType);

            // There is no filter on channel identifiers here, so every connection indication is
            // passed to this client.
            if (egType == typeof(BelmeRixEvtCbfcConnectionIndication))
            {
                // don't parse the event, simply pass on the response to client as-is
                var result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(result); // callback with response

                // mark as processed
                response.ResponseHandled = true;
            }

            // This runs for every response, forwarded or not.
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
