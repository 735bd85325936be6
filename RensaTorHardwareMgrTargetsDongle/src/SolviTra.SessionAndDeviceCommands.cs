/*
 * Sends dongle commands as asynchronous request and callback pairs, and tracks whether a session
 * target is set. Each command method builds a typed request around this.Channel, attaches a lambda
 * that turns the channel's completion into a BelmeRixCommandIoResult, and hands the request to
 * ChannelMgr.QueueRequest. The method returns at once, and the outcome reaches the caller only
 * through cb. Query commands parse the response ParamsPayload with the matching event type's
 * Create and log it; set-style commands parse nothing and forward err and the request state.
 * StartSession, StopSession and IsSessionActive share m_target under m_lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware.Dongle;
using RensaTor.Common.Base;
using RensaTor.Common.Core;
using RensaTor.Common.Hardware.Ble;



namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public partial class SolviTra : RensaTor.Common.Hardware.ISolviTra
    {
        /// <summary>
        /// Control Command to Register for Tx Credit Indication  RESP => RSP
        /// </summary>
        public void L2CapCbfcRegisterForTxCreditIndication<Ttag>(Object sender,
            BelmeRixCmdRegisterForCbfcTxCreditIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb, Ttag tagData)
        {
            // Builds the request from the caller's info, sender and tagData, and wraps cb in a
            // lambda so the caller gets a typed BelmeRixEvtCbfcTxCreditIndication result rather
            // than the channel's raw completion. The lambda runs only when the channel invokes it,
            // not during this call.
            BelmeRixRegisterForCbfcTxCreditIndicationRequest<Ttag> request = new BelmeRixRegisterForCbfcTxCreditIndicationRequest<Ttag>(
                info: info, sender: sender,
                packet: this.Channel,
                cb: (result, err) =>
                {
                    // IsValueValid separates a received response from a failed one. Only the valid
                    // branch reads result.Value.Value, so the else branch must never touch the
                    // payload.
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtCbfcTxCreditIndication indication;
                        // Create reads the indication from ParamsPayload starting at offset 0 and
                        // advances offset by ref. Its bool return, not the out value, decides
                        // which callback path is taken.
                        bool success = BelmeRixEvtCbfcTxCreditIndication.Create(paramsPayload: result.Value.Value.ParamsPayload, offset: ref offset, result: out indication);
                        CmdLogger.Log(indication);
                        // The raw response bytes are logged before the outcome is decided, so a
                        // malformed payload still leaves its bytes in the command log.
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Success path: the parsed indication is returned with the request's
                            // tag and state, and err is passed alongside it unchanged.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcTxCreditIndication, Ttag>(success: indication,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            RensaTor.HardwareMgr.Targets.Dongle.BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtCbfcTxCreditIndication, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // Failed request: nothing is parsed. err, the tag and the request state
                        // are forwarded so the caller can tell why no indication was produced.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcTxCreditIndication, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tagData);
            // The request is only queued on ChannelMgr. This method does not wait for a reply, so
            // callers must not expect cb to have run when it returns.
            this.ChannelMgr.QueueRequest(request: request);
        }
        
        // Lifecycle
        public void StartSession(IBelmeRixTransportTarget target)
        {
            // m_lock guards m_target, so StartSession, StopSession and IsSessionActive read and
            // write it under one lock when called from different threads.
            lock (this.m_lock)
            {
                // The as-cast gives null for a null target and for a target that is not an
                // IBelmeRixDongleTarget. For example, an object that implements only
                // IBelmeRixTransportTarget leaves IsSessionActive false right after StartSession.
                m_target = target as RensaTor.Common.Hardware.IBelmeRixDongleTarget;
            }
        }
        /// <summary>
        /// Ends the session by clearing m_target. Calling it when no session is active leaves
        /// m_target null as before.
        /// </summary>
        public void StopSession()
        {
            lock (this.m_lock)
            {
                m_target = null;
            }
        }

        /// <summary>
        /// True only while StartSession has stored a dongle target that StopSession has not cleared
        /// since.
        /// </summary>
        public bool IsSessionActive
        {
            get { lock (this.m_lock) { return m_target != null; } }
        }

        //Get BLE Stack Version
        public void GetBleStackVersion<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tag)
        {
            // Requests the BLE stack version. The request takes no arguments beyond the channel,
            // the callback and the tag.
            BelmeRixGetBleStackVersionRequest<Ttag> request = new BelmeRixGetBleStackVersionRequest<Ttag>(Packet: this.Channel,
                cb: (result, err) =>
                {
                    // Only a valid completion has a payload to parse. The else branch below
                    // forwards the error instead.
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetBleStackVersionRsp evt;
                        // Parsing starts at the first byte of ParamsPayload. offset is a fresh
                        // local for each response, so one reply's parse never affects the next.
                        bool success = BelmeRixEvtGetBleStackVersionRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        // Here the parsed event is logged only when Create succeeded, and the raw
                        // bytes are logged either way.
                        if (success)
                        {
                            this.CmdLogger.Log(evt);
                        }

                        this.CmdLogger.LogRawBytes(result.Value.Value);

                        // The second success test runs after logging and picks between the typed
                        // success result and the format-error report.
                        if (success)
                        {
                            // The parsed version event goes back with the tag and request state
                            // taken from the completion, and err is passed through.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBleStackVersionRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetBleStackVersionRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request produces a failure result carrying err, with no version
                        // event.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBleStackVersionRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            // Queued and left to complete asynchronously, like every command here.
            this.ChannelMgr.QueueRequest(request: request);
        }


        //Get Rssi Value Command 
        public void GetRssi<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tag)
        {
            // Requests the RSSI value with the same build, parse and callback shape as
            // GetBleStackVersion.
            BelmeRixGetRssiRequest<Ttag> request = new BelmeRixGetRssiRequest<Ttag>(Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetRssiRsp evt;
                        // The RSSI event is decoded from offset 0 of ParamsPayload. Create's
                        // return value tells whether the payload had the expected layout.
                        bool success = BelmeRixEvtGetRssiRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        if (success)
                        {
                            // A parsed RSSI event is logged only after a successful Create.
                            this.CmdLogger.Log(evt);
                        }
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Success hands the RSSI event, the tag and the request state to cb.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetRssiRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetRssiRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request produces no RSSI event. err and the request state tell
                        // the caller what happened.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetRssiRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }


        // Start Encryption Command
        public void StartEncryption<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // No typed response is expected, so the result type is object. The lambda wraps only
            // err, the tag and the request state whatever the outcome, so callers must judge
            // completion from err and the state, not from a value.
            BelmeRixStartEncryptionRequest<Ttag> request = new BelmeRixStartEncryptionRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag);
            // The encryption start command is queued and this method returns immediately.
            this.ChannelMgr.QueueRequest(request: request);
        }


        // Stop Encryption Command 
        public void StopEncryption<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // Same as StartEncryption: nothing is parsed, and the same err, tag and state wrapping
            // reaches cb on every completion.
            BelmeRixStopEncriptionRequest<Ttag> request = new BelmeRixStopEncriptionRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        // Get Device I/O capabilities CPU ===> PC Command
        public void GetDeviceIoCapabilities<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tag)
        {
            // Queries the device I/O capabilities. The reply is decoded into
            // BelmeRixEvtGetDeviceIoCapabilitiesRsp.
            BelmeRixGetDeviceIoCapabilitiesRequest<Ttag> request = new BelmeRixGetDeviceIoCapabilitiesRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => 
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetDeviceIoCapabilitiesRsp evt;
                        // The capabilities are parsed from the start of ParamsPayload. success
                        // decides whether the caller gets the event or a format error.
                        bool success = BelmeRixEvtGetDeviceIoCapabilitiesRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        // The raw response is logged before branching, so it is recorded whether
                        // or not parsing worked.
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Capabilities parsed: cb gets the event together with the tag and
                            // request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request passes err through with no capabilities event.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Authentication Callback Command
        public void AuthCallbackReply<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag,
            BelmeRixAuthParams.BelmeRixAuthCallbackData authCallbackData)
        {
            // Sends authCallbackData as the reply to an authentication callback. The data goes
            // into the request constructor, so encoding it is left to the request type. The
            // completion carries no parsed value, only err, tag and state.
            BelmeRixAuthenticationCallbackReplyRequest<Ttag> request = new BelmeRixAuthenticationCallbackReplyRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, data: authCallbackData);

            // The reply is queued, and this method does not wait for the device to accept it.
            this.ChannelMgr.QueueRequest(request: request);
        }



        // Get Peer Device Address Command 
        public void GetPeerBDAddr<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tag)
        {
            // Queries the peer device address. The reply is decoded into
            // BelmeRixEvtGetPeerBDAddrRsp.
            BelmeRixGetPeerBDAddrRequest<Ttag> request = new BelmeRixGetPeerBDAddrRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetPeerBDAddrRsp evt;
                        // Create parses the address response from offset 0 and reports success
                        // through its return value.
                        bool success = BelmeRixEvtGetPeerBDAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // A parsed address reaches cb with the tag and request state. err is
                            // still forwarded.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetPeerBDAddrRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // If no valid response arrived, only err, the tag and the state are
                        // returned.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerBDAddrRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get Peer Device Handle
        public void GetPeerDeviceHandle<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tag)
        {
            // Queries the peer device handle, following the same parse and callback path as the
            // other getters.
            BelmeRixGetPeerDeviceHandleRequest<Ttag> request = new BelmeRixGetPeerDeviceHandleRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetPeerDeviceHandleRsp evt;
                        // The handle response is read from the first byte of ParamsPayload.
                        bool success = BelmeRixEvtGetPeerDeviceHandleRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Success returns the handle event with the tag and state from this
                            // completion.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // Failure returns err and the request state, with no handle event.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            // The handle query is queued. Its result reaches the caller only through cb.
            this.ChannelMgr.QueueRequest(request: request);

        }



        //Get Local Device Name
        public void GetLocalDeviceName<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceNameRsp, Ttag> cb, Ttag tag)
        {
            // The name is decoded by BelmeRixEvtGetLocalDeviceNameRsp.Create. This handler does no
            // string handling itself.
            BelmeRixGetLocalDeviceNameRequest<Ttag> request = new BelmeRixGetLocalDeviceNameRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetLocalDeviceNameRsp evt;
                        // Create decodes the name response from offset 0. A false return sends the
                        // caller to the format-error path.
                        bool success = BelmeRixEvtGetLocalDeviceNameRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // The decoded name event reaches cb with the tag and request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceNameRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetLocalDeviceNameRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // If the request fails, no name is decoded, and err is returned with the
                        // state.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceNameRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Set Local Device Name
        public void SetLocalDeviceName<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag, String name)
        {
            // name is passed unchanged to the request constructor. This method neither checks nor
            // encodes it, and the callback gets only err, tag and state.
            BelmeRixSetLocalDeviceNameRequest<Ttag> request = new BelmeRixSetLocalDeviceNameRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, data: name);

            this.ChannelMgr.QueueRequest(request: request);
        }


        //Get Connection Parameters 
        public void GetConnectionParameters<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tag)
        {
            // Queries the current connection parameters and decodes them into
            // BelmeRixEvtGetConnectionParametersRsp.
            BelmeRixGetConnectionParametersRequest<Ttag> request = new BelmeRixGetConnectionParametersRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetConnectionParametersRsp evt;
                        // The connection parameters are parsed from offset 0 of ParamsPayload, and
                        // success selects the callback path.
                        bool success = BelmeRixEvtGetConnectionParametersRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Parsed parameters are returned with the tag and request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetConnectionParametersRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetConnectionParametersRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request returns err without a parameters event.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetConnectionParametersRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);

        }



        //Set EnableDisable Advertisement Command
        public void SetEnableDisableAdvertisement<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag,
            BelmeRixAdvParams.BelmeRixAdvertisingMode Mode, bool Enable)
        {
            // Mode and Enable are both passed to one request type, so this single command covers
            // enabling and disabling a given advertising mode. The completion carries no parsed
            // value.
            BelmeRixSetAdvEnableDisableRequest<Ttag> request = new BelmeRixSetAdvEnableDisableRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, data: Mode, enable: Enable);

            // The advertising request is queued. Callers learn whether it took effect only from
            // err and the state in cb.
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get Scan Parameters
        public void GetScanParameters<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tag)
        {
            // Queries the scan parameters and decodes the reply into
            // BelmeRixEvtGetScanParametersRsp.
            BelmeRixGetScanParametersRequest<Ttag> request = new BelmeRixGetScanParametersRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetScanParametersRsp evt;
                        // The scan parameters are parsed from the start of ParamsPayload. A false
                        // return leads to the format-error report.
                        bool success = BelmeRixEvtGetScanParametersRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Parsed scan parameters reach cb together with the tag and the
                            // request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetScanParametersRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetScanParametersRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request yields err and the state, with no scan parameters.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetScanParametersRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get ConnectDisconnect Peer Device Command
        public void GetConnectDisconnectPeerDevice<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag,
            BelmeRixConnectInfo.TargetDevice DevInfo, bool Connect)
        {
            // DevInfo and the Connect flag are both handed to one request type, so connecting and
            // disconnecting share this command. As with the other set-style commands, cb receives
            // only err, tag and state.
            BelmeRixGetConnectDisconnectPeerDeviceRequest<Ttag> request = new BelmeRixGetConnectDisconnectPeerDeviceRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, Info: DevInfo, Connect: Connect);

            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get Peer Device Security Command
        public void GetPeerDeviceSecurity<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tag)
        {
            // Queries the peer device security settings and decodes them into
            // BelmeRixEvtGetPeerDeviceSecurityRsp.
            BelmeRixGetPeerDeviceSecurityRequest<Ttag> request = new BelmeRixGetPeerDeviceSecurityRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetPeerDeviceSecurityRsp evt;
                        // The security response is read from offset 0, and Create's bool result
                        // selects success or format error.
                        bool success = BelmeRixEvtGetPeerDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // The peer security event is returned with the tag and state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // Failure forwards err and the request state, with no peer security event.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get Local Device Security Command
        public void GetLocalDeviceSecurity<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tag)
        {
            // Queries the local device security settings and decodes them into
            // BelmeRixEvtGetLocalDeviceSecurityRsp.
            BelmeRixGetLocalDeviceSecurityRequest<Ttag> request = new BelmeRixGetLocalDeviceSecurityRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetLocalDeviceSecurityRsp evt;
                        // The local security response is parsed from the first byte of
                        // ParamsPayload.
                        bool success = BelmeRixEvtGetLocalDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);

                        this.CmdLogger.Log(evt);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // Local security settings reach cb with the tag and request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // If the request fails, only err, the tag and the state are returned.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Set Local Device Security Command
        public void SetLocalDeviceSecurity<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag, BelmeRixDeviceSecurity Mode)
        {
            // Mode goes straight into the request constructor. The completion has no parsed
            // payload, only err, tag and state.
            BelmeRixSetLocalDeviceSecurityRequest<Ttag> request = new BelmeRixSetLocalDeviceSecurityRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, data: Mode);
            this.ChannelMgr.QueueRequest(request: request);
        }



        //Get BondedDevice List Command
        public void GetBondedDevicesList<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tag)
        {
            // Fetches the bonded devices list and decodes it into
            // BelmeRixEvtGetBondedDevicesListRsp.
            BelmeRixGetBondedDevicesListRequest<Ttag> request = new BelmeRixGetBondedDevicesListRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        // Parse the response.
                        int offset = 0;
                        BelmeRixEvtGetBondedDevicesListRsp evt;
                        // The whole list is parsed by one Create call starting at offset 0. If it
                        // returns false, the caller gets the format-error report instead of the
                        // list.
                        bool success = BelmeRixEvtGetBondedDevicesListRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        CmdLogger.Log(evt);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (success)
                        {
                            // The parsed list reaches cb with the tag and request state, and err
                            // is forwarded.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Ttag>(success: evt,
                                tag: result.TagData, state: result.RequestState), err);
                        }
                        else
                        {
                            // Invalid data format.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtGetBondedDevicesListRsp, Ttag>(cb, result);
                        }
                    }
                    else
                    {
                        // A failed request returns err without a list.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Ttag>(failure: err, tag: result.TagData,
                            state: result.RequestState), err);
                        // just forward any error
                    }
                },
                tagData: tag);
            this.ChannelMgr.QueueRequest(request: request);
        }


        //Remove Device from Bonded Devices List Command
        public void RemoveDeviceFromBondedDevicesList<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag,
            BelmeRixBondedDeviceInfo DeviceInfo)
        {
            // DeviceInfo is passed to the request as it is, to choose the bonded entry to remove.
            // The completion carries only err, tag and state, so a caller who needs the updated
            // list must call GetBondedDevicesList afterwards.
            BelmeRixRemoveDevFromBondedDevicesListRequest<Ttag> request = new BelmeRixRemoveDevFromBondedDevicesListRequest<Ttag>(
                Packet: this.Channel,
                cb: (result, err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(failure: err, tag: result.TagData, state: result.RequestState), err); },
                tagData: tag, data: DeviceInfo);

            // The removal is queued. It is only confirmed once cb runs.
            this.ChannelMgr.QueueRequest(request: request);
        }
    }
}
