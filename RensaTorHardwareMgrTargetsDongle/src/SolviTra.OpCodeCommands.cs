/*
 * Sends dongle commands by passing each one through the shared Request method. Each call gives
 * Request the command opcode, the opcode of the reply that completes it, an adapter lambda, the
 * caller's tag data and, for some commands, a request object. Each adapter receives the raw reply
 * as a BelmeRixCommandIoResult over BelmeRixResponseData and rewraps it for the caller's typed
 * callback, carrying over the request state. Commands whose reply is not decoded forward only err.
 * The rest parse ParamsPayload with the reply type's Create, mostly log the outcome, and pass a
 * parse failure to the transport channel's invalid-format helper. Authenticate takes two extra
 * callbacks and picks one by the event type that the plugin's mapper gives for the reply's opcode.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region BelmeRixDonglePackets For Dongle Requests API

        /// <summary>
        /// Defaults resetBootloader to true, so this overload always asks for the bootloader to be
        /// reset as well.
        /// </summary>
        public void BelmeRixCmdReset<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // Callers that must leave the bootloader alone have to use the three-argument overload
            // instead, because this one hard-codes true.
            BelmeRixCmdReset(cb, tagData, true);
        }

        /// <summary>
        /// The reset reply carries no payload to decode. The callback gets only the error, the tag
        /// and the request state, with an object-typed result.
        /// </summary>
        public void BelmeRixCmdReset<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool resetBootloader)
        {
            // resetBootloader reaches the dongle only through the BelmeRixCmdResetReq object. The
            // reset-done event is the completion opcode, and the adapter ignores result.Value even
            // when a reply with a payload arrived.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.Reset, RensaTor.Common.Hardware.BelmeRixEvtResetDone.OpCode, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err); }, tagData,
                new BelmeRixCmdResetReq { ResetBootloader = resetBootloader });
        }

        /// <summary>
        /// Completion is signalled by the connect event opcode. Its payload is not parsed and the
        /// caller only learns success or failure through err.
        /// </summary>
        public void BelmeRixCmdConnect<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // No parameters object is passed to Request here. The callback is built with err
            // rather than a value, so it carries no payload even on success.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.Connect, RensaTor.Common.Hardware.BelmeRixEvtConnect.OpCode, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err); }, tagData);
        }

        /// <summary>
        /// Mirrors connect with the disconnect opcode pair. The adapter forwards err, the tag data
        /// and the request state without reading the reply.
        /// </summary>
        public void BelmeRixCmdDisconnect<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // The adapter does not check IsValueValid because nothing from result.Value is used.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.Disconnect, RensaTor.Common.Hardware.BelmeRixEvtDisconnect.OpCode, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err); }, tagData);
        }

        /// <summary>
        /// Decoding pattern shared by the parsing methods below: the payload is parsed from offset
        /// 0. A parse failure is reported as an invalid-format error on the same callback instead
        /// of passing a half-built object. An invalid reply forwards err unchanged.
        /// </summary>
        public void BelmeRixCmdScanStart<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtScanProgressResult, Ttag> cb, Ttag tagData)
        {
            // Both the completion opcode and the type decoded below come from
            // BelmeRixEvtScanProgressResult, which keeps the awaited reply and the parser matched.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.ScanStart, RensaTor.Common.Hardware.BelmeRixEvtScanProgressResult.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // IsValueValid guards every read of result.Value. When it is false, only err
                    // and the request state are meaningful, and the else branch forwards them.
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtScanProgressResult obj;
                        // i is the read cursor Create advances through ParamsPayload. It must
                        // start at 0 because each reply is decoded from its own payload.
                        bool resultConvert = BelmeRixEvtScanProgressResult.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        // Logging happens before the conversion result is checked, so a reply that
                        // fails to parse is still logged along with its raw bytes.
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            // The decoded object and err arrive together. The adapter passes err
                            // through as Request supplied it and does not clear it on a successful
                            // parse.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtScanProgressResult, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            // The helper is given the typed cb and the untyped result rather than
                            // obj, so the parsed object is not delivered on this path.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        // This is the error form of the result constructor, with err in place of a
                        // value. The same shape is used by every command that does not decode its
                        // reply.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtScanProgressResult, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                }
                , tagData);
        }

        /// <summary>
        /// Unlike scan start, this path logs neither the decoded notification nor the raw bytes.
        /// </summary>
        public void BelmeRixCmdScanStop<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData)
        {
            // The command completes on the scan-stopped notification, not on a generic API result.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.ScanStop, RensaTor.Common.Hardware.BelmeRixEvtScanStoppedNotification.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtScanStoppedNotification obj;
                        // Same cursor pattern as scan start, starting at 0. On success the caller
                        // receives the parsed stopped notification.
                        bool resultConvert = BelmeRixEvtScanStoppedNotification.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        if (resultConvert)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        // When no valid reply is available, the caller gets err with no
                        // notification object.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                }
                , tagData);
        }

        /// <summary>
        /// Sends the GetAdvertisementData opcode with no parameters object. The reply is parsed
        /// into BelmeRixEvtGetAdvertisementDataRsp and logged before the success check, as scan
        /// start does.
        /// </summary>
        public void BelmeRixCmdGetAdvertisementData<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGetAdvertisementDataRsp, Ttag> cb,
            Ttag tagData)
        {
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GetAdvertisementData, RensaTor.Common.Hardware.BelmeRixEvtGetAdvertisementDataRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGetAdvertisementDataRsp obj;
                        // Parsing starts at the first byte of ParamsPayload. The final cursor
                        // value is not compared with the payload length afterward, so bytes Create
                        // leaves unread raise no error here.
                        bool resultConvert = BelmeRixEvtGetAdvertisementDataRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            // The caller's tag data is taken from result.TagData, not from the
                            // tagData captured by the lambda.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetAdvertisementDataRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetAdvertisementDataRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }

        /// <summary>
        /// Same flow as the advertisement-data command, with the scan-response opcode pair and
        /// BelmeRixEvtGetScanResponseDataRsp as the decoded type.
        /// </summary>
        public void BelmeRixCmdGetScanResponseData<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGetScanResponseDataRsp, Ttag> cb,
            Ttag tagData)
        {
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GetScanResponseData, RensaTor.Common.Hardware.BelmeRixEvtGetScanResponseDataRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGetScanResponseDataRsp obj;
                        bool resultConvert = BelmeRixEvtGetScanResponseDataRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        // obj is whatever Create assigned through its out parameter. It is logged
                        // whether or not resultConvert is true.
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetScanResponseDataRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetScanResponseDataRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }

        /// <summary>
        /// The request object is passed through to Request as the command parameters. The reply is
        /// decoded into BelmeRixEvtEstablishConnectionRsp.
        /// </summary>
        public void BelmeRixCmdEstablishConnection<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtEstablishConnectionRsp, Ttag> cb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixEstablishConnectionReq request)
        {
            // request is the last argument to Request, after tagData. The adapter lambda never
            // reads it.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.EstablishConnection, RensaTor.Common.Hardware.BelmeRixEvtEstablishConnectionRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtEstablishConnectionRsp obj;
                        // Parsing follows the same offset-0 cursor pattern, and the
                        // established-connection response is logged before the branch on
                        // resultConvert.
                        bool resultConvert = BelmeRixEvtEstablishConnectionRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtEstablishConnectionRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtEstablishConnectionRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData, request);
        }

        /// <summary>
        /// Completion waits for the connection-terminated notification. As with scan stop, the
        /// decoded object and raw bytes are not logged.
        /// </summary>
        public void BelmeRixCmdTerminateConnection<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtConnectionTerminatedNotification, Ttag> cb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixTerminateConnectionReq request)
        {
            // The completion opcode is the connection-terminated notification's. The decoded
            // notification is what the caller receives as the result of the terminate request.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.TerminateConnection, RensaTor.Common.Hardware.BelmeRixEvtConnectionTerminatedNotification.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtConnectionTerminatedNotification obj;
                        // The terminate parameters travel in request, and nothing from request is
                        // used when decoding the reply.
                        bool resultConvert = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        if (resultConvert)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData, request);
        }

        /// <summary>
        /// The three callbacks share one Ttag. cb reports completion or any unhandled reply, while
        /// passkeyEntryCb and passkeyDisplayCb receive the two passkey requests once they are
        /// decoded.
        /// </summary>
        public void BelmeRixCmdAuthenticate<Ttag>(
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtPasskeyEntryRequest, Ttag> passkeyEntryCb,
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtPasskeyDisplayRequest, Ttag> passkeyDisplayCb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixAuthenticateReq request)
        {
            // The reply is awaited on the generic API-result opcode, but a valid reply is routed
            // by its own opcode to the passkey entry or passkey display callback. Any other reply
            // completes the command through cb.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.Authenticate, RensaTor.Common.Hardware.BelmeRixApiResult.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        // The opcode-to-type mapper is fetched from the application plugin each
                        // time this adapter runs, not when the command is issued.
                        BelmeRixRequestInfoMapper mapper = BelmeRixDongleTransportPlugin.GetAppPlugin().OpCodeMapper;
                        // A reply that is not a BelmeRixDongleResponsePacket leaves packet null, and
                        // reading packet.OpCode below then throws inside the callback.
                        BelmeRixDongleResponsePacket packet = result.Value.Value as BelmeRixDongleResponsePacket;
                        Type eventType;
                        // When the mapper does not know the opcode, or maps it to any type other
                        // than the two passkey requests, the reply is reported through cb.
                        bool resultConvert = mapper.TryGetTypeFromOpCode(packet.OpCode, out eventType);
                        // eventType is read only when the lookup returned true, so its value after
                        // a failed lookup does not matter.
                        if (resultConvert)
                        {
                            int i = 0;
                            // Type equality here is exact, so a type derived from
                            // BelmeRixEvtPasskeyEntryRequest would not match and would fall
                            // through to cb.
                            if (eventType == typeof(BelmeRixEvtPasskeyEntryRequest))
                            {
                                BelmeRixEvtPasskeyEntryRequest entryRequest;
                                // The payload is read from packet, which after the cast refers to
                                // the same object as result.Value.Value.
                                resultConvert = BelmeRixEvtPasskeyEntryRequest.Create(packet.ParamsPayload, ref i, out entryRequest);
                                CmdLogger.Log(entryRequest);
                                CmdLogger.LogRawBytes(result.Value.Value);
                                if (resultConvert)
                                {
                                    // On this branch the adapter calls only passkeyEntryCb, and cb
                                    // is not called.
                                    passkeyEntryCb(new BelmeRixCommandIoResult<BelmeRixEvtPasskeyEntryRequest, Ttag>(entryRequest, result.TagData, result.RequestState), err);
                                }
                                else
                                {
                                    BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(passkeyEntryCb, result);
                                }
                            }
                            else if (eventType == typeof(BelmeRixEvtPasskeyDisplayRequest))
                            {
                                BelmeRixEvtPasskeyDisplayRequest displayRequest;
                                // The display request uses the same cursor variable i. It is still
                                // 0 because each branch parses at most one payload.
                                resultConvert = BelmeRixEvtPasskeyDisplayRequest.Create(packet.ParamsPayload, ref i, out displayRequest);
                                CmdLogger.Log(displayRequest);
                                CmdLogger.LogRawBytes(result.Value.Value);
                                if (resultConvert)
                                {
                                    // As with the entry branch, only passkeyDisplayCb is called,
                                    // with the decoded display request and the unchanged err.
                                    passkeyDisplayCb(new BelmeRixCommandIoResult<BelmeRixEvtPasskeyDisplayRequest, Ttag>(displayRequest, result.TagData, result.RequestState), err);
                                }
                                else
                                {
                                    BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(passkeyDisplayCb, result);
                                }
                            }
                            else
                            {
                                // The opcode mapped to an event type other than the two passkey
                                // requests. Its payload is not parsed, and cb receives err, the
                                // tag and the state.
                                cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                            }
                        }
                        else
                        {
                            // The mapper had no type for this opcode, and the reply is reported
                            // the same way as an unrecognised event type.
                            cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    }
                    else
                    {
                        // This path passes the tagData captured from the call instead of
                        // result.TagData, which every other method here passes back.
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, tagData, result.RequestState), err);
                    }
                },
                tagData, request);
        }

        /// <summary>
        /// Same shape as SetBdAddr: the parameters go out in request, the generic API result comes
        /// back, and no value is decoded.
        /// </summary>
        public void BelmeRixCmdLoadPeerWhiteList<Ttag>(
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixLoadPeerWhiteListReq request)
        {
            // Only the generic API result is awaited and it is not decoded. The white list is sent
            // in request, and the caller sees just err.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.LoadPeerWhiteList, RensaTor.Common.Hardware.BelmeRixApiResult.OpCode, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) => { cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err); }, tagData, request);
        }

        /// <summary>
        /// The bonded list is decoded from the response payload. If parsing fails, the caller gets
        /// the invalid-format error and no list.
        /// </summary>
        public void BelmeRixCmdGetBondedDevicesList<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb,
            Ttag tagData)
        {
            // Both opcode and decoded type come from BelmeRixEvtGetBondedDevicesListRsp. No
            // parameters object is sent, so the dongle returns its whole bonded list in one reply.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GetBondedDevicesList, RensaTor.Common.Hardware.BelmeRixEvtGetBondedDevicesListRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGetBondedDevicesListRsp obj;
                        // The list is parsed from offset 0, logged together with the raw reply
                        // bytes, and only then checked.
                        bool resultConvert = BelmeRixEvtGetBondedDevicesListRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }

        /// <summary>
        /// The method name refers to the peer white list, but the decoded type is
        /// BelmeRixEvtGetWhiteListRsp.
        /// </summary>
        public void BelmeRixCmdGetPeerWhiteList<Ttag>(
            BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGetWhiteListRsp, Ttag> cb, 
            Ttag tagData)
        {
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GetPeerWhiteList, RensaTor.Common.Hardware.BelmeRixEvtGetWhiteListRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGetWhiteListRsp obj;
                        // The cursor-and-parse steps are identical to the bonded-list command.
                        // Only the request opcode and the decoded type differ.
                        bool resultConvert = BelmeRixEvtGetWhiteListRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            // On success the caller receives the decoded white-list response
                            // together with the tag data and request state from the reply.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGetWhiteListRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGetWhiteListRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }

        /// <summary>
        /// The response opcode is taken from BelmeRixOpCode, not from an event type. The reply payload
        /// is dropped, so the callback receives no passkey value, only err and the request state.
        /// </summary>
        public void BelmeRixCmdReadStaticPasskey<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.ReadStaticPasskey,
                RensaTor.Common.Hardware.BelmeRixOpCode.ReadStaticPasskeyResponse,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // result.Value is never read, so the adapter behaves the same whether or not
                    // IsValueValid is true.
                    cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                }
                , tagData);
        }

        /// <summary>
        /// The passkey to store is carried only inside request. The caller's callback is
        /// object-typed and receives just err, the tag and the state.
        /// </summary>
        public void BelmeRixCmdWriteStaticPasskey<Ttag>(
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixWriteStaticPasskeyReq request)
        {
            // The static passkey is sent with the EnterPasskey opcode. The request is treated as
            // complete only when the GAP auth-complete event arrives, not on an API result.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.EnterPasskey,
                RensaTor.Common.Hardware.BelmeRixEvtGapAuthComplete.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // No IsValueValid check is made because the auth-complete event's payload is
                    // not used.
                    cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                }
                , tagData, request);
        }

        /// <summary>
        /// This takes no request parameters. The generated address comes back only in the decoded
        /// BelmeRixEvtGenerateBdAddrRsp.
        /// </summary>
        public void BelmeRixCmdGenerateBdAddr<Ttag>(BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData)
        {
            // The response type's own OpCode is the completion opcode, and no parameters object is
            // passed.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GenerateBdAddr, RensaTor.Common.Hardware.BelmeRixEvtGenerateBdAddrRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGenerateBdAddrRsp obj;
                        // Same offset-0 parse and pre-check logging as the other decoding
                        // commands, here for BelmeRixEvtGenerateBdAddrRsp.
                        bool resultConvert = BelmeRixEvtGenerateBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            // The generated address is available to the caller only through obj on
                            // this success branch.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGenerateBdAddrRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGenerateBdAddrRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }
                
        /// <summary>
        /// The address to set is carried in request. The caller learns only whether err reports a
        /// failure.
        /// </summary>
        public void BelmeRixCmdSetBdAddr<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            RensaTor.Common.Hardware.BelmeRixSetBdAddrReq request)
        {
            // Setting the address is acknowledged by the generic API result. No payload is
            // decoded.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.SetBdAddr, RensaTor.Common.Hardware.BelmeRixApiResult.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // The reply is not inspected, so a valid and an invalid reply reach cb in the
                    // same form.
                    cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                },
                tagData, request);
        }

        /// <summary>
        /// Generated keys are written to the command log along with the raw reply bytes, including
        /// when parsing fails.
        /// </summary>
        public void BelmeRixCmdGenerateKeys<Ttag>(BelmeRixCommandRequestCallback<RensaTor.Common.Hardware.BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData)
        {
            // Generated keys come back only through the decoded BelmeRixEvtGenerateKeysRsp. The
            // request sends no parameters object.
            Request(RensaTor.Common.Hardware.BelmeRixOpCode.GenerateKeys, RensaTor.Common.Hardware.BelmeRixEvtGenerateKeysRsp.OpCode,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    if (result.IsValueValid)
                    {
                        int i = 0;
                        BelmeRixEvtGenerateKeysRsp obj;
                        // Parsing starts at offset 0 like every other decoding command in this
                        // class.
                        bool resultConvert = BelmeRixEvtGenerateKeysRsp.Create(result.Value.Value.ParamsPayload, ref i, out obj);
                        CmdLogger.Log(obj);
                        CmdLogger.LogRawBytes(result.Value.Value);
                        if (resultConvert)
                        {
                            // On success the decoded keys object goes to cb along with err as
                            // supplied by Request.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtGenerateKeysRsp, Ttag>(obj, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        // Without a valid reply the caller receives err and no keys object.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtGenerateKeysRsp, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                },
                tagData);
        }

        #endregion
    }
}
