/*
 * Wraps a remove-device-from-white-list command as a dongle request. The constructor keeps the
 * command, and Execute sends it through the base ExecuteHelper. ResponseReceived discards replies
 * that arrive after the request has timed out and gives all others to the base untyped
 * HandleResponse.
 */
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixRemoveDeviceFromWhiteListRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Remove Dongle Device To White List command. 
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixRemoveDeviceFromWhiteListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdRemoveDeviceFromWhiteList, Ttag>
    {
        /// <summary>
        /// Command payload, set once by the constructor and used only by Execute.
        /// </summary>
        BelmeRixCmdRemoveDeviceFromWhiteList m_requestInfo;
        #region Constructor

        /// <summary>
        /// The info argument comes first, followed by sender and the base arguments. All arguments
        /// except info pass through to the base unchanged.
        /// </summary>
        public BelmeRixRemoveDeviceFromWhiteListRequest(
            BelmeRixCmdRemoveDeviceFromWhiteList info,
            object sender,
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
        #endregion Constructor

        public override void Execute()
        {
            this.ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Once timed out, the reply is dropped here and HandleResponse never sees it.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // No response type argument is supplied, so the untyped overload processes the reply.
            HandleResponse(response);
        }
    }
}
