/*
 * Wraps dongle commands as requests: stack version, RSSI and TX power queries; TX power and
 * channel classification settings; a misc-event registration; and a synchronous cancel. Most store
 * their command info, send it through ExecuteHelper, and hand responses to the typed or untyped
 * base HandleResponse after a timeout check. The registration request is typed Notification and
 * sends nothing; it only filters incoming packets. The cancel request is typed Cancel, completes
 * itself in Execute and ignores responses.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    public class BelmeRixGetBleStackVersionRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetBleStackVersion, Ttag>
    {
        private BelmeRixCmdGetBleStackVersion m_requestInfo;

        /// <summary>
        /// The Get requests take sender before info, while the Set and other requests take info
        /// first.
        /// </summary>
        public BelmeRixGetBleStackVersionRequest(object sender, BelmeRixCmdGetBleStackVersion info,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            // Typed with the expected response event. The setter requests below use the untyped
            // overload.
            HandleResponse<BelmeRixEvtGetBleStackVersionRsp>(response);
        }
    }

    public class BelmeRixGetRssiRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetRssi, Ttag>
    {
        private BelmeRixCmdGetRssi m_requestInfo;

        public BelmeRixGetRssiRequest(object sender, BelmeRixCmdGetRssi info, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            HandleResponse<BelmeRixEvtGetRssiRsp>(response);
        }
    }

    public class BelmeRixGetTxPowerRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetTxPower, Ttag>
    {
        private BelmeRixCmdGetTxPower m_requestInfo;

        public BelmeRixGetTxPowerRequest(object sender, BelmeRixCmdGetTxPower info, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            HandleResponse<BelmeRixEvtGetTxPowerRsp>(response);
        }
    }

    public class BelmeRixSetTxPowerRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetTxPower, Ttag>
    {
        private BelmeRixCmdSetTxPower m_requestInfo;

        public BelmeRixSetTxPowerRequest(BelmeRixCmdSetTxPower info, object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            // Untyped handling, as with the other setter requests.
            HandleResponse(response);
        }
    }

    public class BelmeRixSetHostChannelClassificationRequest<Ttag> :
        BelmeRixDongleRequestBase<BelmeRixCmdSetHostChannelClassification, Ttag>
    {
        private BelmeRixCmdSetHostChannelClassification m_requestInfo;

        public BelmeRixSetHostChannelClassificationRequest(BelmeRixCmdSetHostChannelClassification info, object sender,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            if (IsRequestedTimedOut)
                return;

            HandleResponse(response);
        }
    }

    public class BelmeRixRegisterMiscEventNotificationRequest<Ttag> :
        BelmeRixDongleRequestBase<BelmeRixCmdRegisterForMiscEventNotification, Ttag>
    {
        private BelmeRixCmdRegisterForMiscEventNotification m_requestInfo;

        public BelmeRixRegisterMiscEventNotificationRequest(BelmeRixCmdRegisterForMiscEventNotification info,
            object sender, IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // As a Notification type, PrepareForExecute sets no masks for it, and RequestExecuted
            // moves it to Responded rather than WaitingForResponse.
            m_requestType = BelmeRixCommandType.Notification;
        }

        /// <summary>
        /// Sends nothing; the request only listens for packets delivered through NotifyResponse.
        /// </summary>
        public override void Execute()
        {
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Expects the response value to be a BelmeRixDongleResponsePacket. With any other
            // type, 'as' yields null and the OpCode access throws a NullReferenceException.
            BelmeRixDongleResponsePacket responsePacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>) response).Value as BelmeRixDongleResponsePacket;
            Type entyType;
            TryGetTypeFromOpCode(responsePacket.OpCode, out entyType);

            // Only a misc notification reaches the callback and the host timeout notification. Any
            // other opcode goes straight to TrySignalCompletion.
            if (entyType == typeof (BelmeRixEvtMiscNotification))
            {
                Callback(responsePacket,
                    new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData));
                SendHostTimeoutNotification();
            }

            TrySignalCompletion();
        }
    }

    public class BelmeRixCancelPendingRequestSync<Ttag> : BelmeRixDongleRequestBase<BelmeRixCancelRequestInfo, Ttag>
    {
        private BelmeRixCancelRequestInfo m_requestInfo;

        public BelmeRixCancelPendingRequestSync(BelmeRixCancelRequestInfo info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, true)
        {
            m_requestInfo = info;
            // The Cancel type makes PrepareForExecute reset both slots and clear all masks before
            // Execute runs.
            m_requestType = BelmeRixCommandType.Cancel;
            // Cleared so that no timeout notification is sent to the dongle for this request.
            m_sendTimeoutNotificationToDongle = false; //This request don't have response need to handle.
        }

        public override void Execute()
        {
            //Cancellation request is synchronous now, so it requires that Dongle I/O manager thread is outside Queue.Dequeue loop
            if (Channel != null && m_requestInfo != null && m_requestInfo.FilterRequestDelegate != null)
            {
                m_requestMgr.ClearPendingRequestsAfterFilter(Channel as IBelmeRixDongleChannel, m_requestInfo);
            }

            // It marks itself Completed because no response follows. If RequestExecuted runs
            // afterwards, its Completed branch removes the request from the wait list and disposes
            // it.
            UpdateStateTo(BelmeRixCommandRequestState.Completed);
            TrySignalCompletion();
        }

        /// <summary>
        /// Responses are ignored, so this request never sets ResponseHandled during delivery.
        /// </summary>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Do nothing on this request 
        }
    }
}
