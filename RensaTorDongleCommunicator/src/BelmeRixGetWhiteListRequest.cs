using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetWhiteListRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Local device Dongle White List command. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetWhiteListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetWhiteList, Ttag>
    {
        /// <summary>
        /// Command payload for reading the white list.
        /// </summary>
        BelmeRixCmdGetWhiteList m_requestInfo;

        public BelmeRixGetWhiteListRequest
            (
              object sender,
              BelmeRixCmdGetWhiteList info,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData,Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel,cb, tagData, sync)
        {
            // The payload is stored for Execute.
            m_requestInfo = info;
            // The white list read is tagged SecurityManager. The add, remove and clear requests
            // keep the base default instead.
            m_requestType = BelmeRixCommandType.SecurityManager;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Late replies after the timeout are ignored.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetWhiteListRsp.
            HandleResponse<BelmeRixEvtGetWhiteListRsp>(response);
        }
    }
}
