/*
 * Writes a long characteristic descriptor. Execute passes the stored command to the base
 * ExecuteHelper. ResponseReceived drops replies once the request has timed out and otherwise calls
 * the untyped HandleResponse. CheckHandled extends the base's handling with TryNotifyStatus and
 * then TryEvtGattStopNotification, returning true if either accepts the packet.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixWriteLongCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdWriteLongCharacteristicDescriptor, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdWriteLongCharacteristicDescriptor m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixWriteLongCharacteristicDescriptorRequest(BelmeRixCmdWriteLongCharacteristicDescriptor info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The command is kept as its concrete type. As in the other write requests, info
            // precedes sender in the constructor.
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

            // No typed response event is named here, in contrast to the read-long request, which
            // names its response event.
            HandleResponse(response);
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The evaluation order matters: TryEvtGattStopNotification runs only if
            // TryNotifyStatus declines the packet.
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }
    }
}
