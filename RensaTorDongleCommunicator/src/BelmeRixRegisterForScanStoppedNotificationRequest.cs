using System;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixRegisterForScanStoppedNotificationRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a register for scan stopped request. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixRegisterForScanStoppedNotificationRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForScanStoppedNotification, Ttag>
    {
        BelmeRixCmdRegisterForScanStoppedNotification m_requestInfo;
        
        /// <summary>
        /// There is no sync parameter. The base always gets false, so this registration can never
        /// run synchronously.
        /// </summary>
        public BelmeRixRegisterForScanStoppedNotificationRequest
            (
              object sender,
              BelmeRixCmdRegisterForScanStoppedNotification info, 
              IBelmeRixDongleRequestManager requestMgr, 
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData
             )
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // The request is registered as a listener for GAP manager notifications, not as a
            // command that gets a reply.
            m_requestType = BelmeRixCommandType.RegisterForNotificationsFromGapManager;           
        }

        public override void Execute()
        {
            // No Execute. Not required.
            // We don't have a request opcode here.
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // There is no timeout check, so a stopped notification is always passed to the
            // callback.
            var pkt = (response.Value as BelmeRixDongleResponsePacket);
            Type respType;
            // The return value is ignored. If the opcode is unknown, respType stays null and the
            // packet is skipped.
            TryGetTypeFromOpCode(pkt.OpCode, out respType);

            if (respType == typeof(BelmeRixEvtScanStoppedNotification))
            {
                var ioResult = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                Callback(pkt, ioResult);
            }
            // Completion is attempted for every packet, not only for stopped notifications.
            TrySignalCompletion();
        }
    }
}
