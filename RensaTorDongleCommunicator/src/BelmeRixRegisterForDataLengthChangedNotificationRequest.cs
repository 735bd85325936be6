using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Listens for data-length-changed notifications instead of sending a command. The base
    /// constructor always gets false for sync, so a caller never blocks on it. The stored command
    /// data is kept but is not read by the code here.
    /// </summary>
    public class BelmeRixRegisterForDataLengthChangedNotificationRequest<Ttag>
    : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForDataLengthChangedNotification, Ttag>
    {
        #region private data memebers
        BelmeRixCmdRegisterForDataLengthChangedNotification m_requestInfo;
        #endregion

        #region Request Implementation
        /// <summary>
        /// Constructor
        /// </summary>      
        /// <param name="info">Request Data.</param>
        /// <param name="sender">Sender of this request.</param>
        /// <param name="requestMgr">The BelmeRixDongleRequestManager instance.</param>
        /// <param name="channel">The stack transport channel.</param>
        /// <param name="cb">The Client callback.</param>
        /// <param name="tagData">The Client tag.</param>       
        public BelmeRixRegisterForDataLengthChangedNotificationRequest(BelmeRixCmdRegisterForDataLengthChangedNotification info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // Marks this as a notification registration. The command requests in this set either
            // keep the default request type or set their own.
            m_requestType = BelmeRixCommandType.REQUEST_TYPE_REGISTER_FOR_NOTIFICATION;
        }

        /// <summary>
        /// Framework Interface
        /// </summary>
        public override void Execute()
        {
            //No OP
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incoming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Every incoming packet offered to this request is inspected. Only its opcode decides
            // whether it is the awaited notification.
            BelmeRixDongleResponsePacket respPacket = (response.Value as BelmeRixDongleResponsePacket);
            Type rspType;
            
            // Only the resolved type is used. A packet of any other type falls through without
            // reaching the callback.
            TryGetTypeFromOpCode(respPacket.OpCode, out rspType);
            
            // Only this notification type is delivered. Other traffic is left unhandled so it can
            // still be matched elsewhere.
            if (rspType == typeof(BelmeRixEvtDataLengthChangedNotification))
            {
                // Pairs the raw response with the client's tag, so one callback can serve several
                // registrations.
                BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                
                //Notify client here
                Callback(respPacket, result);

                //Data has been handled and clean up can begin.. eventually
                response.ResponseHandled = true;
            }

            //if the matching response is received then there is no point in letting the request timeout..
            TrySignalCompletion();
        }
        #endregion
    }
}
