/*
 * Turns dongle commands into request objects that send one packet and then interpret the packets
 * that come back. Each Execute serializes its command into a payload, wraps it with the request
 * opcode and a 16-bit length word, logs it, sends it over the channel and starts the base-class
 * timeout timer. Incoming packets reach ResponseReceived, which drops them after a timeout and
 * lets TryNotifyStatus consume status packets. The query requests also pass the matching response
 * event to the caller's callback, paired with the tag data. Any handled packet marks the response
 * handled and restarts the timer while the request is still InProgress. Every packet that is not
 * dropped ends with TrySignalCompletion, and requests that show a progress bar in Execute clear it
 * again in Dispose.
 */
using System;
using System.Text;
using RensaTor.Common;
using RensaTor.Common.Framework;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Protocol;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Sends a caller-supplied scan parameter command. Replies only go through TryNotifyStatus, so
    /// this class never calls the callback itself.
    /// </summary>
    public class BelmeRixSetScanParametersRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetScanParameters, Ttag>
    {
        /// <summary>
        /// Set by the constructor and serialized on every Execute. If it is null, Execute throws
        /// NullReferenceException at GetBytes.
        /// </summary>
        BelmeRixCmdSetScanParameters m_requestInfo;

        /// <summary>
        /// Chains to the full constructor with sync set to false.
        /// </summary>
        public BelmeRixSetScanParametersRequest(BelmeRixCmdSetScanParameters info,object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixSetScanParametersRequest(BelmeRixCmdSetScanParameters info,object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            :base(sender, channel, cb, tagData,sync)
        { 
            m_requestInfo = info;
        }
        public override void Execute()
        {
            byte[] payload;
            this.m_requestInfo.GetBytes(out payload);
            // The packet is opcode, length word and payload. The length is cast to ushort, so only
            // its low 16 bits are kept: a 70000-byte payload would be recorded as 4464.
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);            
            CmdLogger.Log(m_requestInfo);
            // The raw packet is logged before it is sent. The channel must implement
            // IBelmeRixDongleChannel, because otherwise the as-cast in the send below yields null
            // and SendData throws NullReferenceException.
            CmdLogger.LogRawBytes(packet);
            ((m_channel as IBelmeRixDongleChannel)).SendData(packet);
            // The timer starts only after SendData returns, so the timeout is counted from the
            // send rather than from building the packet.
            this.StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            // The direct cast throws InvalidCastException unless the response is a
            // BelmeRixCommandResult<BelmeRixDonglePacket>. The as-cast yields null when Value is
            // some other packet kind.
            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            // Whatever TryNotifyStatus accepts counts as handled. Any other packet passes through
            // with ResponseHandled left untouched.
            bool handled = TryNotifyStatus(respPacket);
            if (handled)
            {
                response.ResponseHandled = true;
                // The timer is restarted only while the state is still InProgress. A handled
                // packet therefore extends the timeout, but a request whose state has already
                // moved on is not re-armed.
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }            
            // Runs for every packet that passed the timeout check, whether handled or not.
            this.TrySignalCompletion();
        }
        public override void Dispose()
        {
            // Releases through the base Dispose(bool) and then suppresses finalization. This
            // request shows no progress bar, so it has none to clear.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Queries the local device security settings and forwards BelmeRixEvtGetLocalDeviceSecurityRsp
    /// to the callback. The command carries no caller data.
    /// </summary>
    public class BelmeRixGetLocalDeviceSecurityRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Calls the base four-argument constructor directly instead of chaining to the sync
        /// overload below.
        /// </summary>
        public BelmeRixGetLocalDeviceSecurityRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {

        }

        public BelmeRixGetLocalDeviceSecurityRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
        }
        public override void Execute()
        {
            // A new empty command is built on each Execute, so repeated Execute calls send the
            // same packet.
            BelmeRixCmdGetLocalDeviceSecurity requestInfo = new BelmeRixCmdGetLocalDeviceSecurity();
            byte[] payload;
            requestInfo.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            CmdLogger.Log(requestInfo);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            // A packet goes further only if TryNotifyStatus did not take it and its opcode matches
            // this request. Its opcode is then mapped to a message type.
            if (!handled && IsRequestOpCodeMatch(respPacket))
            {
                Type messageType;
                TryGetTypeFromOpCode(respPacket.OpCode, out messageType);
                // Only a BelmeRixEvtGetLocalDeviceSecurityRsp reaches the callback. The original
                // response is wrapped with m_tagData, so the caller gets back the tag it supplied.
                if (messageType == typeof(BelmeRixEvtGetLocalDeviceSecurityRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> final_response = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    base.Callback(final_response);
                    handled = true;
                }
            }
            // Status packets and the forwarded reply both take this same handled path, including
            // the timer restart.
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            this.TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Writes caller-supplied local device security settings. Like the scan parameter request, it
    /// handles replies only through TryNotifyStatus.
    /// </summary>
    public class BelmeRixSetLocalDeviceSecurityRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Stored by the constructor and read by every Execute call, so it must be non-null before
        /// Execute runs.
        /// </summary>
        BelmeRixCmdSetLocalDeviceSecurity m_requestInfo;

        public BelmeRixSetLocalDeviceSecurityRequest(BelmeRixCmdSetLocalDeviceSecurity info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixSetLocalDeviceSecurityRequest(BelmeRixCmdSetLocalDeviceSecurity info, object sender, IBelmeRixTransportChannel channel,BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            byte[] payload;
            this.m_requestInfo.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            // No reply event is forwarded here, so a status packet is the only way this request
            // marks a response handled.
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Reads security data for the peer described by the caller's command and forwards
    /// BelmeRixEvtGetPeerDeviceSecurityRsp to the callback.
    /// </summary>
    public class BelmeRixGetPeerDeviceSecurityRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurity, Ttag>
    {
        /// <summary>
        /// Unlike the local security query, the peer query takes its command from the caller, so
        /// the command must be non-null before Execute.
        /// </summary>
        BelmeRixCmdGetPeerDeviceSecurity m_requestInfo;
        public BelmeRixGetPeerDeviceSecurityRequest(BelmeRixCmdGetPeerDeviceSecurity info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixGetPeerDeviceSecurityRequest(BelmeRixCmdGetPeerDeviceSecurity info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }
        public override void Execute()
        {
            byte[] payload;
            this.m_requestInfo.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            // The return value of TryGetTypeFromOpCode is not checked. The type comparison after
            // it is the only filter applied after the opcode match.
            if (!handled && IsRequestOpCodeMatch(respPacket))
            {
                Type messageType;
                TryGetTypeFromOpCode(respPacket.OpCode, out messageType);
                if (messageType == typeof(BelmeRixEvtGetPeerDeviceSecurityRsp))
                {
                    // The callback receives the unmodified response object, wrapped together with
                    // this request's tag data.
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> final_response = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    base.Callback(final_response);
                    handled = true;
                }
            }
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Requests the list of bonded devices and forwards BelmeRixEvtGetBondedDevicesListRsp to the
    /// callback.
    /// </summary>
    public class BelmeRixGetBondedDevicesListRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetBondedDevicesList, Ttag>
    {
        public BelmeRixGetBondedDevicesListRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {

        } 

        public BelmeRixGetBondedDevicesListRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            :base(sender, channel, cb, tagData, sync)
        {
            // Overwrites m_requestType after the base constructor has run.
            m_requestType = BelmeRixCommandType.BondedDeviceList;
        }

        public override void Execute()
        {
            BelmeRixCmdGetBondedDevicesList info = new BelmeRixCmdGetBondedDevicesList();
            byte[] payload;
            info.GetBytes(out payload);
            // The payload comes from a fresh, parameterless command, so the length word reflects
            // only what that command's GetBytes produces.
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
            
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            // Both conditions must hold: the packet was not a status packet, and its opcode
            // belongs to this request.
            if (!handled &&  IsRequestOpCodeMatch(respPacket) )
            {
                Type messageType;
                TryGetTypeFromOpCode(respPacket.OpCode, out messageType);
                if (messageType == typeof(BelmeRixEvtGetBondedDevicesListRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> final_response = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    base.Callback(final_response);
                    handled = true;
                }
            }
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            this.TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Reads the white list. A progress message is shown while the request is outstanding and
    /// cleared on dispose.
    /// </summary>
    public class BelmeRixGetWhiteListRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdGetWhiteList, Ttag>
    {
        public BelmeRixGetWhiteListRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixGetWhiteListRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestType = BelmeRixCommandType.BondedDeviceList;
        }
        public override void Execute()
        {
            BelmeRixCmdGetWhiteList info = new BelmeRixCmdGetWhiteList();
            byte[] payload;
            info.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            // The progress bar is raised before logging and sending. Only Dispose clears it, so it
            // stays up until this request is disposed.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(HardwareMgr.LanneRioResource.ReadWhitelistText, true));
            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            if (!handled && IsRequestOpCodeMatch(respPacket))
            {
                Type messageType;
                TryGetTypeFromOpCode(respPacket.OpCode, out messageType);
                // A packet of any other type that matches the opcode is not marked handled and
                // does not reach the callback.
                if (messageType == typeof(BelmeRixEvtGetWhiteListRsp))
                {
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> final_response = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                    base.Callback(final_response);
                    handled = true;
                }
            }
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            this.TrySignalCompletion();
        }

        public override void Dispose()
        {
            Dispose(true);
            // ClearProgressBar runs after Dispose(true) and undoes the UpdateProgressbar call made
            // in Execute.
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Adds the device described by the caller's command to the white list and shows a progress
    /// message. Only status packets are consumed.
    /// </summary>
    public class BelmeRixAddDeviceToWhiteListRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdAddDeviceToWhiteList, Ttag>
    {
        BelmeRixCmdAddDeviceToWhiteList m_requestInfo;
        public BelmeRixAddDeviceToWhiteListRequest(BelmeRixCmdAddDeviceToWhiteList info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixAddDeviceToWhiteListRequest(BelmeRixCmdAddDeviceToWhiteList info, object sender, IBelmeRixTransportChannel channel,BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
        }

        public override void Execute()
        {
            byte[] payload;
            this.m_requestInfo.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            // The progress text is specific to adding a device. It stays visible until Dispose
            // calls ClearProgressBar.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(HardwareMgr.LanneRioResource.AddDeviceToWhitelistText, true));
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Removes the device described by the caller's command from the white list. Sending, progress
    /// display and status-only reply handling match the add request.
    /// </summary>
    public class BelmeRixRemoveDeviceFromWhiteListRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdRemoveDeviceFromWhiteList, Ttag>
    {
        BelmeRixCmdRemoveDeviceFromWhiteList m_requestInfo;
        public BelmeRixRemoveDeviceFromWhiteListRequest(BelmeRixCmdRemoveDeviceFromWhiteList info, object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(info, sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixRemoveDeviceFromWhiteListRequest(BelmeRixCmdRemoveDeviceFromWhiteList info,  object sender, IBelmeRixTransportChannel channel,BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            :base(sender, channel, cb, tagData, sync)
        {
            // The command is kept as given and serialized only when Execute runs.
            m_requestInfo = info;
        }

        public override void Execute()
        {
            byte[] payload;
            this.m_requestInfo.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(HardwareMgr.LanneRioResource.RemoveDeviceFromWhitelistText, true));
            CmdLogger.Log(m_requestInfo);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();
        }
        public override void Dispose()
        {
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Clears the whole white list. The command carries no caller data and is built inside Execute.
    /// </summary>
    public class BelmeRixClearWhiteListRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdClearWhiteList, Ttag>
    {
        /// <summary>
        /// Like the local security query, this overload goes straight to the base four-argument
        /// constructor.
        /// </summary>
        public BelmeRixClearWhiteListRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, channel, cb, tagData)
        {

        }

        public BelmeRixClearWhiteListRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
                : base(sender, channel, cb, tagData, sync)
        {
            
        }

        public override void Execute()
        {
            BelmeRixCmdClearWhiteList info = new BelmeRixCmdClearWhiteList();
            byte[] payload;
            info.GetBytes(out payload);
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            // The progress message goes up before sending, and Dispose clears it.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(HardwareMgr.LanneRioResource.ClearWhitelistText, true));
            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);            
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();

        }
        public override void Dispose()
        {
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Runs a scan that passes a stream of progress results to the callback until a scan-stopped
    /// notification moves the request to COMPLETED.
    /// </summary>
    public class BelmeRixStartScanRequest<Ttag> : BelmeRixDongleRequestBase<BelmeRixCmdStartScan, Ttag>
    {
        /// <summary>
        /// Becomes true once a BelmeRixEvtInternalScanStopInProgressNotification arrives. Every
        /// read and write of it is done under the base-class m_lock.
        /// </summary>
        bool m_scanStopInProgress;
        public BelmeRixStartScanRequest( object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : this(sender, channel, cb, tagData, false)
        {

        }

        public BelmeRixStartScanRequest(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, channel, cb, tagData, sync)
        {
            // The field is already false by default. The lock keeps this write consistent with the
            // locked reads and writes in ResponseReceived.
            lock (m_lock)
            {
                m_scanStopInProgress = false;
            }
        }

        public override void Execute()
        {
            BelmeRixCmdStartScan info = new BelmeRixCmdStartScan();
            byte[] payload;
            info.GetBytes(out payload);
            // Here the progress bar is raised before the packet is built, which does not change
            // the bytes that are sent.
            MainFramework.UpdateProgressbar(new BelmeRixReportProgressInfo(HardwareMgr.LanneRioResource.ScanForBleDevices, true));
            BelmeRixDongleRequestPacket packet = new BelmeRixDongleRequestPacket(m_requestOpCode, new BelmeRixWord((ushort)payload.Length), payload);
            CmdLogger.Log(info);
            CmdLogger.LogRawBytes(packet);
            (m_channel as IBelmeRixDongleChannel).SendData(packet);
            this.StartTimer();
        }

        public override void ResponseReceived(BelmeRixResponseData response)
        {
            //Drop response if timedout/cancelled
            if (IsRequestedTimedOut)
                return;

            BelmeRixDongleResponsePacket respPacket = ((BelmeRixCommandResult<BelmeRixDonglePacket>)response).Value as BelmeRixDongleResponsePacket;
            bool handled = TryNotifyStatus(respPacket);
            // Three message types are recognized when TryNotifyStatus did not take the packet.
            // Only the progress result also requires an opcode match.
            if (!handled)
            {
                Type messageType;
                TryGetTypeFromOpCode(respPacket.OpCode, out messageType);
                if ((messageType == typeof(BelmeRixEvtScanProgressResult)) && (IsRequestOpCodeMatch(respPacket)))
                {
                    // The flag is copied under the lock, so the callback below runs without
                    // holding m_lock.
                    bool internalScanStopInProgress = false;
                    lock (m_lock)
                    {
                        internalScanStopInProgress = this.m_scanStopInProgress;
                    }
                    // Once a stop is in progress, later progress results are swallowed but still
                    // count as handled. They keep restarting the timer without reaching the
                    // caller.
                    if(!internalScanStopInProgress)
                    {
                        BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> final_response = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);
                        base.Callback(final_response);
                    }
                    handled = true;
                }
                else if (messageType == typeof(BelmeRixEvtScanStoppedNotification))
                {
                    // The stopped notification completes the request without marking it handled.
                    // ResponseHandled stays false, the timer is not restarted, and
                    // TrySignalCompletion runs after the state change.
                    base.UpdateStateTo(BelmeRixCommandRequestState.COMPLETED);
                }
                else if(messageType == typeof(BelmeRixEvtInternalScanStopInProgressNotification))
                {
                    lock (m_lock)
                    {
                        // Only raises the flag. This notification is not marked handled either.
                        m_scanStopInProgress = true;                       
                    }
                }
            }
            // Example: the sequence progress, progress, internal-stop notice, progress, stopped
            // notice gives two callbacks, then one swallowed but handled progress result, and ends
            // in COMPLETED on the last packet.
            if (handled)
            {
                response.ResponseHandled = true;
                if (this.State == (BelmeRixCommandRequestState.InProgress))
                    this.RestartTimer();
            }
            TrySignalCompletion();
        }

        /// <summary>
        /// Clears the scan progress bar raised in Execute, after the base Dispose(true) has run.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            ClearProgressBar();
            GC.SuppressFinalize(this);
        }
    }
}
