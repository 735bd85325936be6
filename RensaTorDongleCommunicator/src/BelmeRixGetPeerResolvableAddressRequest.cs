using System;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Sends the get-peer-resolvable-address command. The reply is handled as
    /// BelmeRixEvtGetResolvableAddrRsp, the same event type the local-address request uses.
    /// </summary>
    public class BelmeRixGetPeerResolvableAddressRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerResolvableAddress, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetPeerResolvableAddress m_requestInfo;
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
        public BelmeRixGetPeerResolvableAddressRequest(BelmeRixCmdGetPeerResolvableAddress info, object sender,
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
            // The command data given at construction is sent as is.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies that arrive after the timeout are ignored, so the callback is never invoked
            // for an expired request.
            if (IsRequestedTimedOut) 
                return;

            // The reply type is shared with the local-address request, so changing
            // BelmeRixEvtGetResolvableAddrRsp affects both requests.
            HandleResponse<BelmeRixEvtGetResolvableAddrRsp>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the get-local-resolvable-address command. Its reply shares the
    /// BelmeRixEvtGetResolvableAddrRsp event type with the peer-address request.
    /// </summary>
    public class BelmeRixGetLocalResolvableAddressRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalResolvableAddress, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetLocalResolvableAddress m_requestInfo;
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
        public BelmeRixGetLocalResolvableAddressRequest(BelmeRixCmdGetLocalResolvableAddress info, object sender,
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
            // The stored command is sent unchanged through the base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply after the timeout is dropped, so the client is not called back twice.
            if (IsRequestedTimedOut) 
                return;

            // The same reply type as the peer request. Both requests decode the address reply the
            // same way.
            HandleResponse<BelmeRixEvtGetResolvableAddrRsp>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the set-resolvable-address-timeout command. The reply is handled untyped, because only
    /// its outcome matters.
    /// </summary>
    public class BelmeRixSetResolvableAddressTimeoutRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetResolvableAddressTimeout, Ttag>
    {
        #region private data memebers
        BelmeRixCmdSetResolvableAddressTimeout m_requestInfo;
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
        public BelmeRixSetResolvableAddressTimeoutRequest(BelmeRixCmdSetResolvableAddressTimeout info, object sender,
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
            // The timeout value travels inside the command data. This class does not inspect or
            // change it.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply after this request's own timeout is ignored, so an expired request does
            // not complete again.
            if (IsRequestedTimedOut) 
                return;

            // The untyped overload is used because no response event is decoded for this command.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the address-resolution-control command. The reply is handled untyped.
    /// </summary>
    public class BelmeRixAddressResolutionControlRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdAddressResolutionControl, Ttag>
    {
        #region private data memebers
        BelmeRixCmdAddressResolutionControl m_requestInfo;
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
        public BelmeRixAddressResolutionControlRequest(BelmeRixCmdAddressResolutionControl info, object sender,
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
            // The command data from construction is sent as is.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are discarded, so the callback does not run for an expired
            // request.
            if (IsRequestedTimedOut) 
                return;

            // Untyped handling: only the command's outcome is passed to the client.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the set-identity-address command. The reply is handled untyped. The command type's
    /// name is spelled BelmeRixCmdSetIdentitiyAddress, and that spelling must be kept when
    /// referencing it.
    /// </summary>
    public class BelmeRixSetIdentityAddressRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetIdentitiyAddress, Ttag>
    {
        #region private data memebers
        BelmeRixCmdSetIdentitiyAddress m_requestInfo;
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
        public BelmeRixSetIdentityAddressRequest(BelmeRixCmdSetIdentitiyAddress info, object sender,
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
            // The stored command is sent unchanged through the base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply arriving after the timeout is ignored, so a request that has already ended
            // does not complete again.
            if (IsRequestedTimedOut) 
                return;

            // The reply is not decoded into a specific event type.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the generate-local-P256-public-key command. Only the outcome of the reply is handled
    /// here, untyped.
    /// </summary>
    public class BelmeRixGenerateLocalP256KeyRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGenerateLocalP256PublicKey, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGenerateLocalP256PublicKey m_requestInfo;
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
        public BelmeRixGenerateLocalP256KeyRequest(BelmeRixCmdGenerateLocalP256PublicKey info, object sender,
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
            // The command data from construction is sent as is.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are dropped, so the client callback does not fire for an
            // expired request.
            if (IsRequestedTimedOut) 
                return;

            // Untyped handling: no typed key reply is decoded by this request.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends a secure-connection key press. This is the only command request in this set that is
    /// tagged as a pairing request.
    /// </summary>
    public class BelmeRixSendSecureConnectionKeyPressRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSendSecuredConnectionKeyPress, Ttag>
    {
        #region private data memebers
        BelmeRixCmdSendSecuredConnectionKeyPress m_requestInfo;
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
        public BelmeRixSendSecureConnectionKeyPressRequest(BelmeRixCmdSendSecuredConnectionKeyPress info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // The pairing request type sets this command apart from the plain command requests,
            // which keep the default request type.
            m_requestType = BelmeRixCommandType.REQUEST_TYPE_PARING;
        }

        /// <summary>
        /// Framework Interface
        /// </summary>
        public override void Execute()
        {
            // The stored key-press command is sent unchanged.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply is ignored once the request has timed out, so the callback does not run
            // twice.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled untyped, because the key press returns no data beyond its
            // outcome.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the generate-secure-connection-OOB-data command. The reply carries the generated data,
    /// so it is handled as a typed event.
    /// </summary>
    public class BelmeRixGenerateSecureConnectionOobDataRequest<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGenerateSecuredConnectionOobData, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGenerateSecuredConnectionOobData m_requestInfo;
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
        public BelmeRixGenerateSecureConnectionOobDataRequest(BelmeRixCmdGenerateSecuredConnectionOobData info, object sender,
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
            // The command data from construction is sent through the base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are discarded, so an expired request does not reach its
            // callback.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGenerateSecuredConnectionOobDataRsp. That type
            // must match this command's response.
            HandleResponse<BelmeRixEvtGenerateSecuredConnectionOobDataRsp>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the get-peer-BD-address command. It is tagged as a GATT request, and its reply is
    /// handled as a typed event.
    /// </summary>
    public class BelmeRixGetPeerBDAddrRequest_V1_0<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerBDAddr_V1_0, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetPeerBDAddr_V1_0 m_requestInfo;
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
        public BelmeRixGetPeerBDAddrRequest_V1_0(BelmeRixCmdGetPeerBDAddr_V1_0 info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData, bool sync)
            : base(sender, requestMgr, channel, cb, tagData, sync)
        {
            m_requestInfo = info;
            // The GATT request type sets this command apart from the other address requests, which
            // keep the default type.
            m_requestType = BelmeRixCommandType.REQUEST_TYPE_GATT;
        }

        /// <summary>
        /// Framework Interface
        /// </summary>
        public override void Execute()
        {
            // The stored command is sent unchanged.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A reply after the timeout is ignored, so the callback does not fire for an expired
            // request.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGetPeerBDAddrRsp_V1_0, the event type paired with
            // this command.
            HandleResponse<BelmeRixEvtGetPeerBDAddrRsp_V1_0>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the get-peer-device-handle command. The reply is handled as a typed event.
    /// </summary>
    public class BelmeRixGetPeerDeviceHandleRequest_V1_0<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceHandle, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetPeerDeviceHandle m_requestInfo;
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
        public BelmeRixGetPeerDeviceHandleRequest_V1_0(BelmeRixCmdGetPeerDeviceHandle info, object sender,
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
            // The command data from construction is sent as is.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are dropped, so an expired request never calls back.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGetPeerDeviceHandleRsp_V1_0.
            HandleResponse<BelmeRixEvtGetPeerDeviceHandleRsp_V1_0>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the get-local-device-security command. Unlike every other constructor in this set,
    /// this one takes sender before info, so callers must pass the arguments in that order.
    /// </summary>
    public class BelmeRixGetLocalDeviceSecurityRequest_V1_0<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetLocalDeviceSecurity, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetLocalDeviceSecurity m_requestInfo;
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
        public BelmeRixGetLocalDeviceSecurityRequest_V1_0(object sender, BelmeRixCmdGetLocalDeviceSecurity info,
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
            // The stored command is sent unchanged through the base helper.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply after the timeout is ignored, so the callback does not run for an
            // expired request.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0.
            HandleResponse<BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0>(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the set-local-device-security command. The reply is handled untyped, because only its
    /// outcome is passed on.
    /// </summary>
    public class BelmeRixSetLocalDeviceSecurityRequest_V1_0<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdSetLocalDeviceSecurity_V1_0, Ttag>
    {
        #region private data memebers
        BelmeRixCmdSetLocalDeviceSecurity_V1_0 m_requestInfo;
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
        public BelmeRixSetLocalDeviceSecurityRequest_V1_0(BelmeRixCmdSetLocalDeviceSecurity_V1_0 info, object sender,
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
            // The security settings travel inside the command data. This class does not inspect
            // them.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // Replies after the timeout are discarded, so a request that has already ended does
            // not complete again.
            if (IsRequestedTimedOut) 
                return;

            // The reply is not decoded into a typed event.
            HandleResponse(response);
        }
        #endregion
    }

    /// <summary>
    /// Sends the get-peer-device-security command. The reply is handled as a typed event.
    /// </summary>
    public class BelmeRixGetPeerDeviceSecurityRequest_V1_0<Ttag>
        : BelmeRixDongleRequestBase<BelmeRixCmdGetPeerDeviceSecurity_V1_0, Ttag>
    {
        #region private data memebers
        BelmeRixCmdGetPeerDeviceSecurity_V1_0 m_requestInfo;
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
        public BelmeRixGetPeerDeviceSecurityRequest_V1_0(BelmeRixCmdGetPeerDeviceSecurity_V1_0 info, object sender,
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
            // The command data from construction is sent as is.
            ExecuteHelper(m_requestInfo);
        }

        /// <summary>
        /// Framework interface and cannot be client interface since response matching is based on incomming packets from Dongle
        /// </summary>
        /// <param name="response">Incoming Response</param>
        public override void ResponseReceived(BelmeRixResponseData response)
        {
            // A late reply after the timeout is ignored, so the callback does not fire twice.
            if (IsRequestedTimedOut) 
                return;

            // The reply is handled as BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0.
            HandleResponse<BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0>(response);
        }
        #endregion
    }

    /// <summary>
    /// Listens for pairing-request notifications on one connection. Execute sends nothing, and the
    /// base constructor always gets false for sync. Unlike the other listeners, this one reads the
    /// stored command data, because its connection handle selects which notifications reach the
    /// client.
    /// </summary>
    public class BelmeRixRegisterForPairingRequestNotificationRequest_V1_0<Ttag>
    : BelmeRixDongleRequestBase<BelmeRixCmdRegisterForPairingRequestNotification, Ttag>
    {
        #region private data memebers
        BelmeRixCmdRegisterForPairingRequestNotification m_requestInfo;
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
        public BelmeRixRegisterForPairingRequestNotificationRequest_V1_0(BelmeRixCmdRegisterForPairingRequestNotification info, object sender,
            IBelmeRixDongleRequestManager requestMgr, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<BelmeRixResponseData, Ttag> cb, Ttag tagData)
            : base(sender, requestMgr, channel, cb, tagData, false)
        {
            m_requestInfo = info;
            // The request type marks this as a notification registration, not a command waiting
            // for one reply.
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
            // The opcode of the incoming packet is checked first. Only then is the payload parsed.
            BelmeRixDongleResponsePacket respPacket = (response.Value as BelmeRixDongleResponsePacket);
            Type rspType;
            // Only the resolved type is used. The result in ret is overwritten by the parse below
            // before it is ever read.
            bool ret = TryGetTypeFromOpCode(respPacket.OpCode, out rspType);

            // Only pairing-request notifications go on to payload parsing. Any other packet skips
            // straight to the completion signal.
            if (rspType == typeof(BelmeRixEvtPairingRequestReceivedNotification_V1_0))
            {
                // Parsing starts at the beginning of the params payload. Create takes the offset
                // by reference, but the advanced value is not used afterward.
                int offset = 0;
                BelmeRixEvtPairingRequestReceivedNotification_V1_0 rsp;
                // A notification whose payload fails to parse is not delivered. It is left with
                // ResponseHandled unset.
                ret = BelmeRixEvtPairingRequestReceivedNotification_V1_0.Create(respPacket.ParamsPayload, ref offset, out rsp);

                //only connection specific requests are handled with a callback
                if(ret && rsp.ConnectionHandle.Value == m_requestInfo.ConnectionHandle.Value)
                {
                    // Wraps the response with the client tag. This is reached only when the
                    // connection handle matches the one given at registration, so a notification
                    // for another connection is left for another registration.
                    BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result = new BelmeRixCommandIoResult<BelmeRixResponseData, Ttag>(response, m_tagData);

                    //Notify client here
                    Callback(respPacket, result);

                    //Data has been handled and clean up can begin.. eventually
                    response.ResponseHandled = true;
                }
            }

            //if the matching response is received then there is no point in letting the request timeout..
            TrySignalCompletion();
        }
        #endregion
    }
}
