/*
 * Reads one characteristic descriptor. Execute sends the stored command through the base
 * ExecuteHelper. ResponseReceived drops replies after a timeout and passes the others to
 * HandleResponse typed with the read-descriptor response event. CheckHandled also accepts packets
 * that TryNotifyStatus or TryEvtGattStopNotification claims, tried in that order.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixReadCharacteristicDescriptorRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReadCharacteristicDescriptor, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdReadCharacteristicDescriptor m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixReadCharacteristicDescriptorRequest(BelmeRixCmdReadCharacteristicDescriptor info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // Unlike the query requests, this constructor takes info first and then sender.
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

            // The type argument names the read-descriptor response event this request expects from
            // the dongle.
            HandleResponse<BelmeRixEvtReadCharacteristicDescriptorRsp>(response);
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // Because the || short-circuits, TryEvtGattStopNotification runs only when
            // TryNotifyStatus returns false.
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }
    }
}
