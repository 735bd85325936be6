/*
 * Wraps an add-device-to-white-list command as a dongle request. The constructor stores the
 * command, and Execute hands it to the base ExecuteHelper. ResponseReceived drops any reply that
 * arrives after the request has timed out and passes every other reply to the base untyped
 * HandleResponse.
 */
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixAddDeviceToWhiteListRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Add Dongle Device To White List command. 
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixAddDeviceToWhiteListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdAddDeviceToWhiteList, Ttag>
    {
        /// <summary>
        /// Command payload, set only in the constructor and sent on Execute.
        /// </summary>
        BelmeRixCmdAddDeviceToWhiteList m_requestInfo;

        /// <summary>
        /// Here the info argument comes before sender. The remaining arguments go unchanged to the
        /// base.
        /// </summary>
        public BelmeRixAddDeviceToWhiteListRequest(
            BelmeRixCmdAddDeviceToWhiteList info, object sender,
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
            // A late reply returns before HandleResponse, so nothing here passes it on to the
            // callback.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // No response type argument is given, so the untyped overload handles the reply.
            HandleResponse(response);
        }
    }
}
