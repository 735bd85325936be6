/*
 * Typed RequestBackGround overloads for the BelmeRix command set. Each one wraps a reply handler
 * for one request type around another RequestBackGround overload that takes the request and a
 * (result, err) lambda, and returns that call's CyErr unchanged. The request's static type picks
 * the overload at compile time, and the callback's type argument fixes what the caller is handed.
 * Commands whose callback is typed object forward every reply through Callback and read no
 * payload. Query commands decode result.Value.Value.ParamsPayload with their response type's
 * Create once result.IsValueValid holds, then call ResponseDataCallback; scan, connect and
 * termination handlers first map result.Packet.OpCode to a response type through
 * RequestInfoMapper.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Base.EqualityComparers;
using RensaTor.Common.Base.EventAppenders;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware.Dongle;
using System;

namespace RensaTor.DongleCommunicator
{
    public partial class SolviTra
    {
        /// <summary>
        /// RSSI query overload. It sets the pattern for every query overload below: check that a
        /// reply value is present, decode its parameter payload into the typed response, then pass
        /// the response, the raw result, the error and the parse flag on together.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetRssiReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> callback)
        {
            // The lambda is not run here. It is handed to the wider overload, which calls it with
            // the reply result and an error value, so the CyErr returned now reflects only how the
            // request was submitted.
            return RequestBackGround(request, (result, err) =>
            {
                // The read offset starts at 0, so Create decodes from the first byte of
                // ParamsPayload. Create advances it by ref, but the final offset is not read
                // afterwards.
                int position = 0;
                BelmeRixEvtGetRssiRsp dongleResponse = default(BelmeRixEvtGetRssiRsp);
                var isSuccessParse = false;
                // result.Value.Value is only reached inside this branch, so a result with no reply
                // value never has its payload read.
                if (result.IsValueValid)
                {
                    // The flag and the response are forwarded even when Create returns false. The
                    // callback then gets whatever dongleResponse holds, starting from its default,
                    // together with false, so the caller must check the flag before trusting the
                    // data.
                    isSuccessParse = BelmeRixEvtGetRssiRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    // With no valid reply value, nothing is parsed, and the result and err reach
                    // the caller through Callback unchanged.
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Transmit-power query. It follows the same present-check, Create, ResponseDataCallback
        /// sequence as the RSSI overload, with BelmeRixEvtGetTxPowerRsp as the decoded type.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetTxPowerReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetTxPowerRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetTxPowerRsp dongleResponse = default(BelmeRixEvtGetTxPowerRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetTxPowerRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Set-type command. The callback is typed object, so no payload is decoded, and every
        /// reply, valid or not, goes straight to Callback with result and err.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetTxPowerReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Like the other object-typed overloads, it never calls ResponseDataCallback, so its
        /// caller gets no parse flag, only what Callback supplies.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdDeepSleepReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Pass-through handler: the reply for this stack request is forwarded unparsed through
        /// Callback.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdRnapStackReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Pass-through handler for the other stack request, identical in shape to the one above
        /// apart from its request type.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGappStackReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// IO-capabilities query. The payload is decoded into
        /// BelmeRixEvtGetDeviceIoCapabilitiesRsp, starting at offset 0, only when a reply value is
        /// present.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetDeviceIoCapabilitiesReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetDeviceIoCapabilitiesRsp dongleResponse = default(BelmeRixEvtGetDeviceIoCapabilitiesRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetDeviceIoCapabilitiesRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Local address query. Create fills the response by ref from the start of the payload, and
        /// its boolean result becomes the success flag passed to ResponseDataCallback.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetLocalBDAddrReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetLocalBDAddrRsp dongleResponse = default(BelmeRixEvtGetLocalBDAddrRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetLocalBDAddrRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Setting the local device name is acknowledged without a typed payload, so the handler
        /// just forwards result and err.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetLocalDeviceNameReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Pass-through handler for the local appearance setter; no payload is read.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetLocalAppearanceReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Peer address query. When IsValueValid is false, Callback runs instead of the parser and
        /// the callback receives no BelmeRixEvtGetPeerBDAddrRsp.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetPeerBDAddrReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetPeerBDAddrRsp dongleResponse = default(BelmeRixEvtGetPeerBDAddrRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetPeerBDAddrRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Peer handle query. Same parse-then-forward sequence; a failed Create still produces a
        /// callback, with the flag set to false.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetPeerDeviceHandleReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetPeerDeviceHandleRsp dongleResponse = default(BelmeRixEvtGetPeerDeviceHandleRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetPeerDeviceHandleRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Connection-parameters query. The decoded BelmeRixEvtGetConnectionParametersRsp goes to
        /// the caller with the raw result, so both views of the reply stay available.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetConnectionParametersReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetConnectionParametersRsp dongleResponse = default(BelmeRixEvtGetConnectionParametersRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetConnectionParametersRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Disconnect request. Its reply carries nothing this handler decodes, so Callback forwards
        /// it as is.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdDisconnectReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Scan-parameter setter; pass-through, and it is kept apart from the scan-parameter query
        /// that follows, which does decode a payload.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetScanParametersReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Scan-parameter query. It decodes BelmeRixEvtGetScanParametersRsp from ParamsPayload at
        /// offset 0 only when a reply value exists.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetScanParametersReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetScanParametersRsp dongleResponse = default(BelmeRixEvtGetScanParametersRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetScanParametersRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Security-parameter setter; every reply goes unparsed to Callback.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetSecurityParametersReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Local security query. The parse flag from BelmeRixEvtGetLocalDeviceSecurityRsp.Create is
        /// forwarded as is, so the caller tells a decoded reply from a malformed one by that flag
        /// alone.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetLocalDeviceSecurityReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetLocalDeviceSecurityRsp dongleResponse = default(BelmeRixEvtGetLocalDeviceSecurityRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetLocalDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// IO-capabilities setter; result and err pass through untouched.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdSetLocalIoCapabilitiesReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Authentication reply command; the acknowledgement is forwarded without decoding.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdAuthenticationResponseReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Peer security query, same shape as the local security query but parsed into
        /// BelmeRixEvtGetPeerDeviceSecurityRsp.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetPeerDeviceSecurityReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetPeerDeviceSecurityRsp dongleResponse = default(BelmeRixEvtGetPeerDeviceSecurityRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetPeerDeviceSecurityRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Bonded-devices list query. The whole list is decoded by one Create call, starting at
        /// offset 0 of the payload.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetBondedDevicesListReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetBondedDevicesListRsp dongleResponse = default(BelmeRixEvtGetBondedDevicesListRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetBondedDevicesListRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// White-list query. It is decoded into BelmeRixEvtGetWhiteListRsp, and
        /// ResponseDataCallback runs whether or not the parse succeeds.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdGetWhiteListReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> callback)
        {
            return RequestBackGround(request, (result, err) =>
            {
                int position = 0;
                BelmeRixEvtGetWhiteListRsp dongleResponse = default(BelmeRixEvtGetWhiteListRsp);
                var isSuccessParse = false;
                if (result.IsValueValid)
                {
                    isSuccessParse = BelmeRixEvtGetWhiteListRsp.Create(result.Value.Value.ParamsPayload, ref position, ref dongleResponse);
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Adding a white-list entry is acknowledged without a payload, so this is a pass-through
        /// handler.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdAddDeviceToWhiteListReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Removing a white-list entry; handled the same way as the add.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdRemoveDeviceFromWhiteListReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Clearing the white list; pass-through like the two entry operations above.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdClearWhiteListReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Plain scan start. Unlike the scan-progress overload further down, it decodes no results;
        /// progress events are handled by that overload.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdStartScanReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// Scan stop; the reply goes directly to Callback.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdStopScanReq, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// One request can yield replies of two event types, plain and directed-advertising scan
        /// results. The reply's opcode, not the request type, picks the parser. Both kinds are
        /// turned into a single BelmeRixScanProgressResultRsp, so the caller handles one result type.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdStartScanProgressNtf, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixScanProgressResultRsp, Ttag> callback)
        {
            // The handler decides how to decode from the packet's opcode, so events of different
            // types arriving for the same request each go to their own parser.
            return RequestBackGround(request, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    Type opCodeResponseType;
                    // RequestInfoMapper turns the packet opcode into a response Type. The
                    // value-present check above runs first, so result.Packet is only inspected for
                    // results that carry a reply value.
                    var isSuccessParse = RequestInfoMapper.TryGetTypeFromOpCode(result.Packet.OpCode, out opCodeResponseType);
                    if (isSuccessParse)
                    {
                        // Both branches start decoding at offset 0 of the same payload, and
                        // dongleResponse starts as null until a conversion assigns it.
                        var position = 0;
                        BelmeRixScanProgressResultRsp dongleResponse = null;
                        // Type equality is an exact match, so a type derived from
                        // BelmeRixEvtScanProgressResult would not take this branch.
                        if (opCodeResponseType == typeof(BelmeRixEvtScanProgressResult))
                        {
                            BelmeRixEvtScanProgressResult scanProgreessResult = default(BelmeRixEvtScanProgressResult);

                            // The raw event is decoded first. Only a successful decode is
                            // converted, so a failed Create leaves the flag false and
                            // dongleResponse null.
                            isSuccessParse = BelmeRixEvtScanProgressResult.Create(result.Value.Value.ParamsPayload, ref position,
                                ref scanProgreessResult);
                            if (isSuccessParse)
                            {
                                // TryCreate's overload is chosen by the argument's static type, so
                                // this call and the one in the directed-advertising branch run
                                // different conversions into the same result type.
                                isSuccessParse = BelmeRixScanProgressResultRsp.TryCreate(scanProgreessResult, ref dongleResponse);
                            }
                        }
                        else if (opCodeResponseType == typeof(BelmeRixEvtDirectAdvScanProgressResult))
                        {
                            // Directed-advertising results have their own event layout and are
                            // decoded into a separate struct before the shared conversion.
                            BelmeRixEvtDirectAdvScanProgressResult directAdvScanProgreessResult = default(BelmeRixEvtDirectAdvScanProgressResult);
                            isSuccessParse =
                                BelmeRixEvtDirectAdvScanProgressResult.Create(result.Value.Value.ParamsPayload, ref position,
                                    ref directAdvScanProgreessResult);
                            if (isSuccessParse)
                            {
                                // For example, if Create succeeds but this conversion returns
                                // false, the callback gets false as its flag, whatever TryCreate
                                // left in dongleResponse.
                                isSuccessParse = BelmeRixScanProgressResultRsp.TryCreate(directAdvScanProgreessResult, ref dongleResponse);
                            }
                        }
                        else
                        {
                            // An opcode that maps to any other type is not parsed; the callback
                            // still runs, with a null response and a false flag.
                            isSuccessParse = false;
                        }
                        // The success flag given here is the result of the last step that ran: the
                        // event parse or the conversion, or false for any other event type.
                        ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                    }
                }
                else
                {
                    Callback(callback, result, err);
                }

            });
        }

        /// <summary>
        /// Stopping scan progress only needs an acknowledgement, so result and err are forwarded
        /// through Callback.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdStopScanProgressNtf, Ttag> request, BelmeRixCommandRequestCallback<object, Ttag> callback)
        {
            return RequestBackGround<Ttag>(request, (result, err) =>
            {
                Callback(callback, result, err);
            });
        }

        /// <summary>
        /// A connection request is answered by an event packet rather than a plain status reply.
        /// The opcode is checked so that only BelmeRixEvtEstablishConnectionRsp is decoded into a
        /// BelmeRixConnectionCompleteRsp.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdEstablishConnectionReq, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixConnectionCompleteRsp, Ttag> callback)
        {
            // The decoded BelmeRixConnectionCompleteRsp reaches the caller only after both the
            // opcode match and the event decode succeed.
            return RequestBackGround(request, (result, err) =>
            {
                if (result.IsValueValid)
                {
                    Type opCodeResponseType;
                    // The mapper lookup's result doubles as the initial success flag, and the
                    // branches below overwrite it.
                    var isSuccessParse = RequestInfoMapper.TryGetTypeFromOpCode(result.Packet.OpCode, out opCodeResponseType);
                    if (isSuccessParse)
                    {
                        var position = 0;
                        BelmeRixConnectionCompleteRsp dongleResponse = null;
                        // Only the establish-connection event is accepted; the comparison is on
                        // the exact mapped Type.
                        if (opCodeResponseType == typeof(BelmeRixEvtEstablishConnectionRsp))
                        {
                            BelmeRixEvtEstablishConnectionRsp establishConnectionRsp = default(BelmeRixEvtEstablishConnectionRsp);

                            isSuccessParse = BelmeRixEvtEstablishConnectionRsp.Create(result.Value.Value.ParamsPayload, ref position,
                                ref establishConnectionRsp);
                            if (isSuccessParse)
                            {
                                // The parsed event is wrapped into BelmeRixConnectionCompleteRsp only
                                // after Create succeeds. If Create fails, the callback gets null
                                // together with a false flag.
                                isSuccessParse = BelmeRixConnectionCompleteRsp.TryCreateConnectionCompleteRsp(establishConnectionRsp, ref dongleResponse);
                            }
                        }
                        else
                        {
                            // Any other mapped event type reports failure, and dongleResponse
                            // stays null for the callback.
                            isSuccessParse = false;
                        }
                        // ResponseDataCallback runs for every opcode the mapper recognises,
                        // matched or not, with the flag showing whether a complete response was
                        // built.
                        ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                    }
                }
                else
                {
                    Callback(callback, result, err);
                }
            });
        }

        /// <summary>
        /// Like the other handlers here, this one tests IsValueValid before the opcode lookup on
        /// result.Packet, and calls Callback when no reply value is present.
        /// </summary>
        public CyErr RequestBackGround<Ttag>(BelmeRixCommandRequest<BelmeRixCmdConnectionTerminatedNtf, Ttag> request, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> callback)
        {
            // Termination notifications use an early return instead of an if/else, but reach the
            // same two helpers as the other handlers.
            return RequestBackGround(request, (result, err) =>
            {
                if (!result.IsValueValid)
                {
                    Callback(callback, result, err);
                    return;
                }
                Type opCodeResponseType;
                // The opcode is mapped to a Type exactly as in the scan and connect handlers.
                var isSuccessParse = RequestInfoMapper.TryGetTypeFromOpCode(result.Packet.OpCode, out opCodeResponseType);
                if (isSuccessParse)
                {
                    var position = 0;
                    // dongleResponse starts as null, and Create assigns it through an out
                    // parameter when the opcode type matches.
                    BelmeRixEvtConnectionTerminatedNotification dongleResponse = null;
                    if (opCodeResponseType == typeof(BelmeRixEvtConnectionTerminatedNotification))
                    {
                        // Decoding starts at payload offset 0, and the boolean from Create
                        // replaces the lookup result as the success flag.
                        isSuccessParse = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload,
                            ref position, out dongleResponse);
                    }
                    // When the event type matches, the flag passed here is Create's result, sent
                    // together with the notification it produced.
                    ResponseDataCallback(callback, dongleResponse, result, err, isSuccessParse);
                }
            });
        }
    }
}
