/*
 * Registers for CBFC receive-credit indications on one local channel. Execute sends nothing. For
 * each response, ResponseReceived maps the opcode to an event type. For an Rx credit indication,
 * it parses the payload and compares the event's LocalCID with the CID in the stored registration
 * command. A successful parse with a matching CID invokes the callback with the tag data and marks
 * the response handled. TrySignalCompletion runs at the end of every call.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForCbfcRxCreditIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcRxCreditIndication, Ttag> 
    {
        private BelmeRixCmdRegisterForCbfcRxCreditIndication m_requestInfo;
        
        public BelmeRixRegisterForCbfcRxCreditIndicationRequest(BelmeRixCmdRegisterForCbfcRxCreditIndication info,
                                                               object sender, 
                                                               IBelmeRixDongleRequestManager requestMgr,
                                                               IBelmeRixTransportChannel channel, 
                                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                               Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marked as a Register request and built with sync false, like the other
            // registrations.
            m_requestType = BelmeRixCommandType.Register;
        }

        public override void Execute()
        {
            // Nothing to do here? We are already registered. 
            // Just wait for events to fire. They will be fired to all registered callbacks.
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Assumes response.Value is a response packet, because OpCode is read without a null
            // check.
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // The bool from the lookup is replaced by the parse result below, so only the type it
            // yields matters.
            bool result = TryGetTypeFromOpCode(packet.OpCode, out type);

            if (type == typeof(BelmeRixEvtCbfcRxCreditIndication))
            {
                BelmeRixEvtCbfcRxCreditIndication evtIndication = null;
                int index = 0;
                // The parse starts at payload offset 0. The && below stops evtIndication from
                // being read when this parse fails.
                result = BelmeRixEvtCbfcRxCreditIndication.Create(packet.ParamsPayload, ref index, ref evtIndication);

                // Proceed only if the L2CAP event matches the global data CID.
                if (result && evtIndication.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(packet, ioResult);

                    // This is set only for an Rx credit indication on this registration's channel.
                    response.ResponseHandled = true;
                }
            }
            
            // Reached on every path, matched or not.
            TrySignalCompletion();
            return;
        }
    }
}
