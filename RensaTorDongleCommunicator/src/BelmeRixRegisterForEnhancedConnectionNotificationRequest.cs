using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Listens for enhanced-connection-complete notifications. Execute sends nothing. The request
    /// is always asynchronous, because the base constructor gets false for sync.
    /// </summary>
    public class BelmeRixRegisterForEnhancedConnectionNotificationRequest<Ttag>
    : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForEnhancedNotification, Ttag>
    {
        #region private data memebers
        BelmeRixCmdRegisterForEnhancedNotification m_requestInfo;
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
        public BelmeRixRegisterForEnhancedConnectionNotificationRequest(BelmeRixCmdRegisterForEnhancedNotification info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // The request type marks this as a notification registration, not a command waiting
            // for a single reply.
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
            // The opcode of the incoming response packet is what identifies the notification.
            BelmeRixDongleResponsePacket respPacket = (response.Value as BelmeRixDongleResponsePacket);
            Type rspType;
            
            // Only the type found for the opcode is used. Anything not matching the event below is
            // passed over.
            TryGetTypeFromOpCode(respPacket.OpCode, out rspType);
            
            // Only this event type reaches the client. Any other packet is left with
            // ResponseHandled unset.
            if (rspType == typeof(BelmeRixEvtEnhancedConnectionComplete))
            {
                // Wraps the response with the client tag so the callback can tell which
                // registration fired.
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
