/*
 * Registers for CBFC disconnect indications on one local channel. Execute sends nothing, and
 * ResponseReceived checks each packet's opcode, parses a disconnect indication, and compares its
 * LocalCID with the one in the stored registration command. On a match, the callback receives the
 * packet and tag data, the response is marked handled, and the request state is set to Completed.
 * This is the only registration in this set that changes its own state. TrySignalCompletion runs
 * at the end of every call.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForCbfcDisconnectIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcDisconnectIndication, Ttag> 
    {
        private BelmeRixCmdRegisterForCbfcDisconnectIndication m_requestInfo;
        
        public BelmeRixRegisterForCbfcDisconnectIndicationRequest(BelmeRixCmdRegisterForCbfcDisconnectIndication info,
                                                               object sender, 
                                                               IBelmeRixDongleRequestManager requestMgr,
                                                               IBelmeRixTransportChannel channel, 
                                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                               Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marked as a Register request and built with sync false.
            m_requestType = BelmeRixCommandType.Register;
        }

        public override void Execute()
        {
            // Nothing to do here? We are already registered. 
            // Just wait for events to fire. They will be fired to all registered callbacks.
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // The as cast is followed by an unguarded packet.OpCode, so response.Value must hold a
            // response packet.
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // Only the type yielded by this lookup is used, and result is reassigned by the parse
            // below.
            bool result = TryGetTypeFromOpCode(packet.OpCode, out type);

            if (type == typeof(BelmeRixEvtCbfcDisconnectIndication))
            {
                int index = 0;
                BelmeRixEvtCbfcDisconnectIndication evtIndication = null;
                // The CID test below reads evtIndication only after this parse has returned true.
                result = BelmeRixEvtCbfcDisconnectIndication.Create(packet.ParamsPayload, ref index, ref evtIndication);

                // Proceed only if the L2CAP event matches the global data CID.
                if (result && evtIndication.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(packet, ioResult);

                    response.ResponseHandled = true;
                    // The state is moved to Completed only after a matching disconnect, and before
                    // TrySignalCompletion runs. Non-matching responses leave the state unchanged.
                    UpdateStateTo(BelmeRixCommandRequestState.Completed);
                }
            }
            
            // Called for matched and unmatched responses alike.
            TrySignalCompletion();
            return;
        }
    }
}
