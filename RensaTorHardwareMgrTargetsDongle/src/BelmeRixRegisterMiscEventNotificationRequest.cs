/*
 * Registers for miscellaneous event notifications as a long-running request. Execute only logs the
 * registration info and starts the timer, and it sends no packet itself. Each packet whose type
 * maps to BelmeRixEvtMiscNotification is passed to the callback, followed by a host timeout
 * notification.
 */
using System;

using RensaTor;
using RensaTor.Common;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Services;
using RensaTor.HardwareMgr.Targets.Dongle.Services;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixRegisterMiscEventNotificationRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForMiscEventNotification,Ttag>
    {
        BelmeRixCmdRegisterForMiscEventNotification m_requestInfo;
        public BelmeRixRegisterMiscEventNotificationRequest( BelmeRixCmdRegisterForMiscEventNotification info
                                                             , object sender
                                                             , IBelmeRixTransportChannel channel
                                                             , BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb
                                                             , Ttag tagData
                                                             )
            : base( sender
                  , channel
                  , cb
                  , tagData
                  , default(bool)
                  )
        { 
            m_requestInfo = info;
            // With ReqNoAckReset, PrepareForExecute sets no queue masks, so other requests are not
            // blocked. RequestExecuted also moves this request to Executing and keeps it in the
            // wait-for-response queue.
            m_requestType = BelmeRixCommandType.ReqNoAckReset;
        }
        public override void Execute()
        {
            CmdLogger.Log(m_requestInfo);
            StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            BelmeRixDongleResponsePacket packet = response.Value as BelmeRixDongleResponsePacket;
            Type evtType;
            // This code does not check for a timeout or an opcode match. Any packet whose type
            // maps to BelmeRixEvtMiscNotification triggers the callback.
            TryGetTypeFromOpCode(packet.OpCode, out evtType);
            // ResponseHandled is never set here, so NotifyResponse keeps offering the packet to
            // the other waiting requests. If none of them handles it, the packet is logged raw.
            if (evtType == typeof(BelmeRixEvtMiscNotification))
            {
                Callback(new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData));
                SendHostTimeoutNotification();
            }
            // Called for every packet, including ones that are not notifications.
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
