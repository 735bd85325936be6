/*
 * Writes one characteristic descriptor. Execute sends the stored command through the base
 * ExecuteHelper. Replies that arrive before a timeout go to the untyped HandleResponse.
 * CheckHandled adds the notify-status check and then the GATT-stop-notification check, reporting
 * true as soon as either one accepts the packet.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixWriteCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteCharacteristicDescriptor, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdWriteCharacteristicDescriptor m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixWriteCharacteristicDescriptorRequest(BelmeRixCmdWriteCharacteristicDescriptor info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The constructor takes info before sender, the same order as the other write and
            // descriptor requests.
            m_requestInfo = info;
        }

        //-------------------------------------------------------------------
        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        //-------------------------------------------------------------------
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut == true)
            {
                return;
            }

            // This is the untyped overload, because no response event type is named for a
            // descriptor write.
            HandleResponse(response);
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The || short-circuits, so TryEvtGattStopNotification is skipped whenever
            // TryNotifyStatus already returned true for the packet.
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }
    }
}
