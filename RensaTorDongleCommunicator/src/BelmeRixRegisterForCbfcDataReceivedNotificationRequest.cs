/*
 * Registers for CBFC data-received notifications on one local channel. Execute sends nothing, and
 * ResponseReceived looks up the event type for each packet's opcode. For a data-received
 * notification, it parses the payload and compares the event's LocalCID with the one in the stored
 * registration command. Only a successful parse with a matching CID invokes the callback with the
 * tag data and marks the response handled. TrySignalCompletion runs at the end of every call,
 * matched or not.
 */
using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixRegisterForCbfcDataReceivedNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForCbfcDataReceivedNotification, Ttag> 
    {
        private BelmeRixCmdRegisterForCbfcDataReceivedNotification m_requestInfo;
        
        public BelmeRixRegisterForCbfcDataReceivedNotificationRequest(BelmeRixCmdRegisterForCbfcDataReceivedNotification info,
                                                                    object sender, 
                                                                    IBelmeRixDongleRequestManager requestMgr,
                                                                    IBelmeRixTransportChannel channel, 
                                                                    BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
                                                                    Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marked as a Register request and built with sync false, like the other registrations
            // in this set.
            m_requestType = BelmeRixCommandType.Register;
        }

        public override void Execute()
        {
            // Nothing to do here? We are already registered. 
            // Just wait for events to fire. They will be fired to all registered callbacks.
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Assumes the response value is a response packet, since OpCode is read from it
            // without a null check.
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;

            Type type = null;
            // The lookup result is overwritten below, so only the type it yields matters.
            bool result = TryGetTypeFromOpCode(packet.OpCode, out type);

            if (type == typeof(BelmeRixEvtCbfcDataReceivedNotification))
            {
                BelmeRixEvtCbfcDataReceivedNotification data = null;
                int index = 0;
                // Parses the event from the start of the payload. The CID comparison runs only if
                // this parse succeeds, because && short-circuits before data is read.
                result = BelmeRixEvtCbfcDataReceivedNotification.Create(packet.ParamsPayload, ref index, ref data);

                // Proceed only if the L2CAP event matches the global data CID.
                if (result && data.LocalCID.Value == m_requestInfo.LocalCID.Value)
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    Callback(packet, ioResult);

                    // Left unset for other opcodes and for data on a different channel, so those
                    // responses stay unhandled by this registration.
                    response.ResponseHandled = true;
                }
            }
            
            // This is reached on every path, including when the response matched nothing.
            TrySignalCompletion();
            return;
        }
    }
}
