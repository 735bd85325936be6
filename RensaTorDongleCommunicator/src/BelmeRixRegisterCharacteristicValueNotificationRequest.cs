using System;

using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// A standing listener that passes every characteristic value notification of its connection to the callback; no
    /// command is sent.
    /// </summary>
    public class BelmeRixRegisterCharacteristicValueNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterCharacteristicValueNotification, Ttag>
    {
        // To avoid casting it always
        BelmeRixCmdRegisterCharacteristicValueNotification m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixRegisterCharacteristicValueNotificationRequest(BelmeRixCmdRegisterCharacteristicValueNotification info, object sender, 
                                                                  IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                                                  BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
                                                                  : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Request Type is IGNORE (based on other requests) because an asyn response is expected later (once characteristic value notifications is received)
            // and doesn't expect any response for RegisteringCharacteristicValueNotification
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

            // Only the notifications of the connection this listener was registered for are forwarded;
            // other packets are left, not marked as handled, for the next listener.
            int offset = 0;
            BelmeRixEvtCharacteristicValueNotification evt;
            if (type == typeof(BelmeRixEvtCharacteristicValueNotification)
                && BelmeRixEvtCharacteristicValueNotification.Create(packet.ParamsPayload, ref offset, out evt)
                && evt.ConnectionHandle.Value == m_requestInfo.ConnectionHandle.Value)
            {
                var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(packet, ioResult);

                // Marks the packet handled so that other listeners do not handle the same
                // notification again.
                response.ResponseHandled = true;
            }

            // Runs for every packet, including ones that were not forwarded, so a waiter wakes
            // after each received packet.
            TrySignalCompletion();
        }
    }
}
