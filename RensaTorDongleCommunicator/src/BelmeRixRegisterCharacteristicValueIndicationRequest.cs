using System;

using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// A standing listener that passes every characteristic value indication of its connection to the callback; no
    /// command is sent.
    /// </summary>
    public class BelmeRixRegisterCharacteristicValueIndicationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueIndication, Ttag>
    {
        // To avoid casting it always
        BelmeRixCmdRegisterCharacteristicValueIndication m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixRegisterCharacteristicValueIndicationRequest(BelmeRixCmdRegisterCharacteristicValueIndication info, object sender, 
                                                                  IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                                                  BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
                                                                  : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Request Type is IGNORE (based on other requests) because an asyn response is expected later (once characteristic value notifications is received)
            // and doesn't expect any response for RegisteringCharacteristicValueIndication
            m_requestType = BelmeRixCommandType.IGNORE;
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // This will be executing on dongle receive thread.
            // So all registered event handlers will be called on dongle receive thread.
            BelmeRixDongleResponsePacket packet = (response.Value) as BelmeRixDongleResponsePacket;

            Type type;
            // The return value is ignored, so for an unknown opcode the type stays null and the
            // packet is not forwarded.
            TryGetTypeFromOpCode(packet.OpCode, out type);

            // Only the indications of the connection this listener was registered for are forwarded;
            // other packets are left, not marked as handled, for the next listener.
            int offset = 0;
            BelmeRixEvtCharacteristicValueIndication evt;
            if (type == typeof(BelmeRixEvtCharacteristicValueIndication)
                && BelmeRixEvtCharacteristicValueIndication.Create(packet.ParamsPayload, ref offset, out evt)
                && evt.ConnectionHandle.Value == m_requestInfo.ConnectionHandle.Value)
            {
                var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(packet, ioResult);

                // Marks the packet handled so that other listeners do not handle the same
                // indication again.
                response.ResponseHandled = true;
            }

            // Runs for every packet, even one that was not an indication, so a waiter wakes after
            // each packet.
            TrySignalCompletion();
        }
    }
}
