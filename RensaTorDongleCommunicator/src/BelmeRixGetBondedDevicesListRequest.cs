using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// BelmeRixGetBondedDevicesListRequest class. Implements IBelmeRixDongleRequest.
    /// Encapsulates all information required for managing a Get Local device Dongle Bonded List command. 
    /// What is unique is the Ttag. This is a generic payload that client code can use to provide specific information.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixCommandRequestCallback"/>
    public class BelmeRixGetBondedDevicesListRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetBondedDevicesList, Ttag>
    {
        /// <summary>
        /// Command payload for reading the bonded device list.
        /// </summary>
        BelmeRixCmdGetBondedDevicesList m_requestInfo;

        public BelmeRixGetBondedDevicesListRequest
            (
              object sender,
              BelmeRixCmdGetBondedDevicesList info,
              IBelmeRixDongleRequestManager requestMgr,
              IBelmeRixTransportChannel channel,
              BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb,
              Ttag tagData,
              bool sync
            )
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            // The payload is stored for Execute.
            m_requestInfo = info;
            // The request type is set to SecurityManager, replacing the base default. Changing it
            // would alter how the request is classified and routed.
            m_requestType = BelmeRixCommandType.SecurityManager;
        }

        public override void Execute()
        {
            // The base helper sends the command.
            ExecuteHelper(m_requestInfo);
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are dropped.
            if (IsRequestedTimedOut)
            {
                // This request has timedout.
                return;
            }

            // The reply is read as BelmeRixEvtGetBondedDevicesListRsp.
            HandleResponse<BelmeRixEvtGetBondedDevicesListRsp>(response);
        }
    }
}
