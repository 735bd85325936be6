using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the convert-octet-to-time command. Unlike the plain set and clear requests, its reply
    /// carries data, so it is handled as a typed event.
    /// </summary>
    public class BelmeRixConvertOctetToTimeRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdConvertOctetToTime, Ttag>
    {
        #region private data memebers
        BelmeRixCmdConvertOctetToTime m_requestInfo;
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
        /// <param name="sync">Is the request synchronous or asynchronous.</param>
        public BelmeRixConvertOctetToTimeRequest(BelmeRixCmdConvertOctetToTime info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        /// <summary>
        /// Framework Interface
        /// </summary>
        public override void Execute()
        {
            // The stored command data goes out unchanged. This class only binds the command to its
            // reply type.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply that arrives after the timeout is ignored, so a timed-out request never
            // reaches its callback a second time.
            if (IsRequestedTimedOut) 
                return;

            // The generic argument names the event type the reply is handled as. Change it
            // together with the command, or the client gets a reply of the wrong shape.
            HandleResponse<BelmeRixEvtConvertOctetToTimeRsp>(response);
        }
        #endregion
    }
}
