/*
 * Sends a reliable characteristic-value-writes command. Execute hands the stored command to the
 * base ExecuteHelper. ResponseReceived ignores replies after a timeout and passes the rest to the
 * untyped HandleResponse. The CheckHandled override lets the base also accept packets claimed by
 * TryNotifyStatus or, failing that, by TryEvtGattStopNotification.
 */
using RensaTor.Automation;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixReliableCharacteristicValueWritesRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdReliableCharacteristicValueWrites, Ttag>
    {
        // To avoid casting always
        BelmeRixCmdReliableCharacteristicValueWrites m_requestInfo;

        //-------------------------------------------------------------------
        public BelmeRixReliableCharacteristicValueWritesRequest(BelmeRixCmdReliableCharacteristicValueWrites info, object sender,
                                      IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
                                      BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                                      : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // Like the other write and descriptor requests, this constructor takes info before
            // sender.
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

            // No response event type is given, so the untyped overload handles the reply.
            HandleResponse(response);
        }

        //-------------------------------------------------------------------
        protected override bool CheckHandled(BelmeRixDongleResponsePacket packet)
        {
            // The checks run left to right and stop at the first one that returns true, so a
            // packet claimed by TryNotifyStatus is never offered to the GATT-stop check.
            return (TryNotifyStatus(packet) || TryEvtGattStopNotification(packet));
        }
    }
}
