/*
 * Wraps a clear-white-list command as a dongle request. The constructor stores the command, and
 * Execute passes it to the base ExecuteHelper. ResponseReceived ignores replies once the request
 * has timed out and otherwise hands them to the base untyped HandleResponse.
 */
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixClearWhiteListRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Clear Dongle Device To White List command. 
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixClearWhiteListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdClearWhiteList, Ttag>
    {
        /// <summary>
        /// Command payload, assigned only in the constructor and read by Execute.
        /// </summary>
        BelmeRixCmdClearWhiteList m_requestInfo;

        /// <summary>
        /// Unlike the add and remove requests, sender comes before info here. Callers must follow
        /// this order.
        /// </summary>
        public BelmeRixClearWhiteListRequest(
            object sender, 
            BelmeRixCmdClearWhiteList info,
            IBelmeRixDongleRequestManager requestMgr,
            IBelmeRixTransportChannel channel,
            BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
            Ttag tagData,
            bool sync
            )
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
            // After a timeout the reply returns early and is never given to HandleResponse.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The untyped overload is used because no response type is named for this command.
            HandleResponse(response);
        }
    }
}
