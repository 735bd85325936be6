/*
 * Registers for CBFC connection indications. Execute sends nothing, and ResponseReceived examines
 * each response it is given by looking up the type mapped to the packet's opcode. When that type
 * is the connection-indication event, the callback receives the packet together with the stored
 * tag data, and the response is marked handled. Unlike the other registrations in this set, it
 * does not filter by local channel ID. Every call to ResponseReceived ends with
 * TrySignalCompletion.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForCbfcConnectionIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcConnectionIndication, Ttag> 
    {
        private BelmeRixCmdRegisterForCbfcConnectionIndication m_requestInfo;
        
        public BelmeRixRegisterForCbfcConnectionIndicationRequest(BelmeRixCmdRegisterForCbfcConnectionIndication info,
                                                               object sender, 
                                                               IBelmeRixDongleRequestManager requestMgr,
                                                               IBelmeRixTransportChannel channel, 
                                                               BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                               Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Registration requests pass sync as false to the base class and mark their type as
            // Register.
            m_requestType = BelmeRixCommandType.Register;
        }

        public override void Execute()
        {
            // Nothing to do here? We are already registered. 
            // Just wait for events to fire. They will be fired to all registered callbacks.
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Assumes response.Value holds a BelmeRixDongleResponsePacket, since packet.OpCode is
            // used without a null check.
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // The bool returned by the lookup is ignored, so only the resulting type decides the
            // branch below.
            TryGetTypeFromOpCode(packet.OpCode, out type);

            if (type == typeof(BelmeRixEvtCbfcConnectionIndication))
            {
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(packet, ioResult);

                // This is set only when the callback ran for a connection indication, so other
                // responses stay unhandled.
                response.ResponseHandled = true;
            }

            // This runs whether or not the response matched.
            TrySignalCompletion();
        }
    }
}
