/*
 * Turns dongle operations into asynchronous command requests. Every generic request method builds
 * a command object from its arguments, wrapping integers as BelmeRixEvtUint8 or BelmeRixEvtUint16
 * and byte arrays as BelmeRixEvtUint8Array. It passes that command, a completion lambda and the
 * caller's tag to RequestResponse. When a typed reply is expected and the result carries a valid
 * value, the lambda parses ParamsPayload from offset 0 with that event type's Create and hands the
 * data, result, error and parse status to ResponseDataCallback; otherwise it passes only result
 * and error to Callback. Most operations come as a pair: a non-generic overload that forwards with
 * a default object tag, and a generic one that carries Ttag through to the callback, while the
 * pairing negotiation request also picks its parser and callback from the reply's opcode.
 */
using System;
using System.IO.Ports;
using RensaTor.Common.Base;
using System.Collections.Concurrent;

namespace RensaTor.DongleCommunicator
{
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        /// <summary>
        /// Only a generic form exists for this request, so callers always supply a tag. The reply
        /// is parsed as BelmeRixEvtConnectionTerminatedNotification, and the lambda closes over cb
        /// so the typed callback is reached from inside RequestResponse's completion.
        /// </summary>
        public void RequestConnectionTerminatedNotification<Ttag>(Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tag)
        {
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtConnectionTerminatedNotification(),
                (result, err) =>
                {
                    // ParamsPayload is read only when the result holds a valid value. An invalid
                    // result goes to cb through Callback with no parsed data, so cb is still
                    // invoked on that path.
                    if (result.IsValueValid)
                    {
                        // index is passed by ref, so Create may move it. Starting at 0 makes the
                        // event be read from the first byte of ParamsPayload.
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtConnectionTerminatedNotification rspData;
                        // parseStatus is not checked here. The parsed object and the flag go to
                        // ResponseDataCallback together, so a failed parse still travels down the
                        // data path, carrying false.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        #region negotiate fpr pairing
        /// <summary>
        /// Forwards to the generic form with a default object tag. cb receives negotiated pairing
        /// parameters and pairingProcedureReqCb receives passkey or numeric-comparison prompts.
        /// Which of the two runs is decided by the reply, not by the caller.
        /// </summary>
        public void RequestNegotiatedPairingParameters(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtNegotiatedPairingParameters, object> cb,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixPairingProcedureRequest, object> pairingProcedureReqCb)
        {
            RequestNegotiatedPairingParameters<object>(cb, pairingProcedureReqCb, default(object));
        }
        /// <summary>
        /// One command with two possible typed outcomes. The lambda reads the reply's opcode and
        /// routes it either to cb (negotiated parameters) or to pairingProcedureReqCb (a pairing
        /// procedure request). The same tag goes to whichever callback fires.
        /// </summary>
        public void RequestNegotiatedPairingParameters<Ttag>(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtNegotiatedPairingParameters, Ttag> cb,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixPairingProcedureRequest, Ttag> pairingProcedureReqCb,
            Ttag tag)
        {
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtNegotiatedPairingParameters(),
                (result, err) =>
                {
                    // On an invalid result only cb is called, through Callback.
                    // pairingProcedureReqCb is not invoked on this path.
                    if (result.IsValueValid)
                    {
                        // The value is cast to BelmeRixDongleResponsePacket to reach OpCode. The
                        // single-type requests elsewhere in this class read ParamsPayload directly
                        // and never need the opcode.
                        var pkt = result.Value.Value as BelmeRixDongleResponsePacket;
                        Type responseType;
                        // RequestInfoMapper turns the opcode into the event type. That type then
                        // chooses both the Create used on the payload and the callback that
                        // receives it.
                        bool parseStatus = RequestInfoMapper.TryGetTypeFromOpCode(pkt.OpCode, out responseType);
                        if (parseStatus)
                        {
                            int index = 0;
                            // Example: if the opcode maps to
                            // BelmeRixEvtNegotiatedPairingParameters, the payload is parsed as
                            // that type and cb gets it. Any other mapped type falls into the else
                            // branch and ends at pairingProcedureReqCb.
                            if (responseType == typeof(Common.Base.Hardware.BelmeRixEvtNegotiatedPairingParameters))
                            {
                                Common.Base.Hardware.BelmeRixEvtNegotiatedPairingParameters rspData;
                                parseStatus = Common.Base.Hardware.BelmeRixEvtNegotiatedPairingParameters.Create(pkt.ParamsPayload, ref index, out rspData);
                                ResponseDataCallback(cb, rspData, result, err, parseStatus);
                            }
                            else
                            {
                                // Starts as null and keeps that value unless one of the three
                                // branches below fills it.
                                Common.Base.Hardware.BelmeRixPairingProcedureRequest pairingProcedureReq = null;

                                // The three pairing events share one callback type. Each branch
                                // parses its own event type with Create and then converts it with
                                // TryCreate into a BelmeRixPairingProcedureRequest, so callers
                                // handle passkey entry, passkey display and numeric comparison
                                // through one object.
                                if (responseType == typeof(Common.Base.Hardware.BelmeRixEvtPasskeyEntryRequest))
                                {
                                    Common.Base.Hardware.BelmeRixEvtPasskeyEntryRequest rspData;
                                    parseStatus = Common.Base.Hardware.BelmeRixEvtPasskeyEntryRequest.Create(pkt.ParamsPayload, ref index, out rspData);
                                    // The wrapper is only built from a fully parsed event; a
                                    // failed parse leaves pairingProcedureReq null and parseStatus false.
                                    if (parseStatus)
                                    {
                                        // TryCreate's result overwrites parseStatus, so the flag
                                        // reaching the callback reflects both the parse and the
                                        // conversion.
                                        parseStatus = Common.Base.Hardware.BelmeRixPairingProcedureRequest.TryCreate(rspData, out pairingProcedureReq);
                                    }
                                }
                                else if (responseType == typeof(Common.Base.Hardware.BelmeRixEvtPasskeyDisplayRequest))
                                {
                                    Common.Base.Hardware.BelmeRixEvtPasskeyDisplayRequest rspData;
                                    // Same parse-then-convert order as the passkey entry branch,
                                    // applied to a passkey display event.
                                    parseStatus = Common.Base.Hardware.BelmeRixEvtPasskeyDisplayRequest.Create(pkt.ParamsPayload, ref index, out rspData);
                                    if (parseStatus)
                                    {
                                        parseStatus = Common.Base.Hardware.BelmeRixPairingProcedureRequest.TryCreate(rspData, out pairingProcedureReq);
                                    }
                                }
                                else if (responseType == typeof(Common.Base.Hardware.BelmeRixEvtNumericComparisonRequest))
                                {
                                    Common.Base.Hardware.BelmeRixEvtNumericComparisonRequest rspData;
                                    // Same parse-then-convert order, applied to a numeric
                                    // comparison event.
                                    parseStatus = Common.Base.Hardware.BelmeRixEvtNumericComparisonRequest.Create(pkt.ParamsPayload, ref index, out rspData);
                                    if (parseStatus)
                                    {
                                        parseStatus = Common.Base.Hardware.BelmeRixPairingProcedureRequest.TryCreate(rspData, out pairingProcedureReq);
                                    }
                                }

                                // Example: if a passkey display event parses but TryCreate returns
                                // false, parseStatus is false and pairingProcedureReqCb receives
                                // that false together with whatever TryCreate set in
                                // pairingProcedureReq.
                                ResponseDataCallback(pairingProcedureReqCb, pairingProcedureReq, result, err, parseStatus);
                            }
                        }
                    }
                    else
                    {
                        // An invalid result is reported to cb alone, even though the caller
                        // supplied two callbacks.
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. It passes MACNumber and the six passkey bytes through unchanged,
        /// with a default object tag.
        /// </summary>
        public void SendPasskeyEntryRequestReply(int MACNumber, int PasskeyEntryByte1, int PasskeyEntryByte2, int PasskeyEntryByte3, int PasskeyEntryByte4, int PasskeyEntryByte5, int PasskeyEntryByte6, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SendPasskeyEntryRequestReply<object>(MACNumber, PasskeyEntryByte1, PasskeyEntryByte2, PasskeyEntryByte3, PasskeyEntryByte4, PasskeyEntryByte5, PasskeyEntryByte6, cb, default(object));
        }
        public void SendPasskeyEntryRequestReply<Ttag>(int MACNumber, int PasskeyEntryByte1, int PasskeyEntryByte2, int PasskeyEntryByte3, int PasskeyEntryByte4, int PasskeyEntryByte5, int PasskeyEntryByte6, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // Each int is wrapped in its own BelmeRixEvtUint8, in the order MACNumber first and
            // then bytes 1 to 6. Reordering these arguments reorders the fields in the command.
            // RequestResponse is given object as its response type to match cb's object data
            // parameter.
            RequestResponse<object, Ttag>(new Common.Base.Hardware.BelmeRixCmdPasskeyEntryRequestReply(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte1),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte2),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte3),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte4),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte5),
                new Common.Base.Hardware.BelmeRixEvtUint8(PasskeyEntryByte6)),
                (result, err) =>
                {
                    // No typed payload is parsed for this reply. result and err go straight to cb
                    // through Callback.
                    Callback(cb, result, err);
                }, tag);
        }



        /// <summary>
        /// Non-generic overload with a default object tag. A passkey display reply carries only the
        /// MAC number.
        /// </summary>
        public void SendPasskeyDisplayRequestReply(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SendPasskeyDisplayRequestReply<object>(MACNumber, cb, default(object));
        }
        public void SendPasskeyDisplayRequestReply<Ttag>(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The command holds a single BelmeRixEvtUint8 built from MACNumber. The reply is
            // passed on through Callback without parsing.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdPasskeyDisplayRequestReply(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber)),
                (result, err) =>
                {
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag. response is a char and is narrowed in
        /// the generic form.
        /// </summary>
        public void SendNumbericCompareRequestReply(int MACNumber, char response, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SendNumbericCompareRequestReply<object>(MACNumber, response, cb, default(object));
        }
        public void SendNumbericCompareRequestReply<Ttag>(int MACNumber, char response, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The response byte travels in the same field as the MAC number through this
            // BelmeRixEvtUint8 overload.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdNumericCompareRequestReply(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber, true, (byte)response)),
                (result, err) =>
                {
                    // Acknowledgement-only reply: nothing is parsed and cb receives the raw result
                    // and err.
                    Callback(cb, result, err);
                }, tag);
        }

        #endregion

        #region Common
        /// <summary>
        /// Non-generic overload. It forwards cb with a default object tag to the generic form
        /// below.
        /// </summary>
        public void RequestGenerateBdAddrForRpa(Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGenerateBdAddrRsp, object> cb)
        {
            RequestGenerateBdAddrForRpa(cb, default(object));
        }

        /// <summary>
        /// Asks the dongle to create a device address and returns it parsed as
        /// BelmeRixEvtGenerateBdAddrRsp.
        /// </summary>
        public void RequestGenerateBdAddrForRpa<Ttag>(Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tag)
        {
            // The command takes no arguments, so the request carries nothing from the caller
            // except the tag.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtGenerateBdAddrRsp(),
                (result, err) =>
                {
                    // Valid results are parsed into the typed address response. Invalid ones reach
                    // cb through Callback, with no parsed value.
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGenerateBdAddrRsp rspData;
                        // Create reads from index 0 of ParamsPayload. Its success flag is passed
                        // on, not checked, so ResponseDataCallback always sees the parse outcome.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGenerateBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestGenerateKeys(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGenerateKeysRsp, object> cb)
        {
            RequestGenerateKeys<object>(cb, default(object));
        }
        /// <summary>
        /// Asks the dongle to generate keys and returns them parsed as BelmeRixEvtGenerateKeysRsp.
        /// </summary>
        public void RequestGenerateKeys<Ttag>(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGenerateKeysRsp, Ttag> cb,
            Ttag tag)
        {
            // The key generation command carries no parameters from the caller.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtGenerateKeys(),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGenerateKeysRsp rspData;
                        // The generated keys are read from the start of ParamsPayload. parseStatus
                        // is handed to ResponseDataCallback together with rspData rather than
                        // tested here.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGenerateKeysRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. The bit sizes in the parameter names (256, 64, 16, 128) describe
        /// the intended sizes, but nothing in this method or its generic form checks array lengths
        /// or nulls before wrapping.
        /// </summary>
        public void SetLocalDeviceSecuretyKeys(int MACNumber,
            byte[] ltk_256bits, byte[] rand_64bits, ushort ediv_16bits,
            byte[] irk_128bits, byte[] csrk_128bits,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SetLocalDeviceSecuretyKeys(MACNumber,
                ltk_256bits, rand_64bits, ediv_16bits,
                irk_128bits, csrk_128bits, cb, default(object));
        }
        public void SetLocalDeviceSecuretyKeys<Ttag>(int MACNumber,
            byte[] ltk_256bits, byte[] rand_64bits, ushort ediv_16bits,
            byte[] irk_128bits, byte[] csrk_128bits,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tag)
        {
            // Fields are packed in this order: MACNumber as one byte, then LTK, Rand, EDIV as a
            // BelmeRixEvtUint16, IRK and CSRK. The arrays use the single-argument
            // BelmeRixEvtUint8Array constructor, unlike the IRKs in AddDeviceToResolvingList.
            RequestResponse<object, Ttag>(
                new Common.Base.Hardware.BelmeRixCmdSetLocalDeviceSecuretyKeys(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(ltk_256bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(rand_64bits),
                    new Common.Base.Hardware.BelmeRixEvtUint16(ediv_16bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(irk_128bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(csrk_128bits)),
                (result, err) =>
                {
                    // Setting keys returns no typed data, so the outcome is reported only through
                    // Callback.
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag. Its parameter order is kept when
        /// forwarding, so callers must use the same order as the generic form.
        /// </summary>
        public void ResolveAndSetPeerBdAddr(int MACNumber,
            byte[] resolvedSignature_64Bits, UInt16 ediv_16bits,
            byte[] ltk_256Bits, byte[] rand_64bits, byte[] irk_128bits, byte[] csrk_128bits,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtResolveAndSetPeerBdAddrRsp, object> cb)
        {
            ResolveAndSetPeerBdAddr(MACNumber,
                resolvedSignature_64Bits, ediv_16bits,
                ltk_256Bits, rand_64bits, irk_128bits, csrk_128bits,
                cb, default(object));
        }

        /// <summary>
        /// Sends the peer's keys and signature and returns the resolved address parsed as
        /// BelmeRixEvtResolveAndSetPeerBdAddrRsp.
        /// </summary>
        public void ResolveAndSetPeerBdAddr<Ttag>(int MACNumber,
            byte[] resolvedSignature_64Bits, UInt16 ediv_16bits,
            byte[] ltk_256Bits, byte[] rand_64bits, byte[] irk_128bits, byte[] csrk_128bits,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtResolveAndSetPeerBdAddrRsp, Ttag> cb,
            Ttag tag)
        {
            // The field order differs from SetLocalDeviceSecuretyKeys: the signature and EDIV come
            // before LTK and Rand, and IRK and CSRK close the list. Keep this order in step with
            // the command's constructor when changing either method.
            RequestResponse(
                new Common.Base.Hardware.BelmeRixCmdEvtResolveAndSetPeerBdAddr(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(resolvedSignature_64Bits),
                    new Common.Base.Hardware.BelmeRixEvtUint16(ediv_16bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(ltk_256Bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(rand_64bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(irk_128bits),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(csrk_128bits)),
                (result, err) =>
                {
                    // Only a valid result is parsed into BelmeRixEvtResolveAndSetPeerBdAddrRsp.
                    // Otherwise cb is told through Callback.
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtResolveAndSetPeerBdAddrRsp rspData;
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtResolveAndSetPeerBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. It reads the peer's keys for the connection chosen by MACNumber,
        /// with a default object tag.
        /// </summary>
        public void RequestGetPeerDeviceSecurityKeys(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetPeerDeviceSecurityKeysRsp, object> cb)
        {
            RequestGetPeerDeviceSecurityKeys(MACNumber, cb, default(object));
        }
        public void RequestGetPeerDeviceSecurityKeys<Ttag>(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb,
            Ttag tag)
        {
            // MACNumber is the only field of the command, wrapped as one byte.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdGetPeerDeviceSecurityKeys(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber)),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGetPeerDeviceSecurityKeysRsp rspData;
                        // The returned peer keys are parsed from offset 0 of ParamsPayload. The
                        // parse flag is forwarded, not acted on.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGetPeerDeviceSecurityKeysRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload for the local-key counterpart of RequestGetPeerDeviceSecurityKeys.
        /// </summary>
        public void RequestGetLocalDeviceSecurityKeys(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetLocalDeviceSecurityKeysRsp, object> cb)
        {
            RequestGetLocalDeviceSecurityKeys(MACNumber, cb, default(object));
        }
        public void RequestGetLocalDeviceSecurityKeys<Ttag>(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetLocalDeviceSecurityKeysRsp, Ttag> cb,
            Ttag tag)
        {
            // Same shape as the peer-key request: one BelmeRixEvtUint8 for MACNumber and a typed
            // reply parsed on a valid result.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdGetLocalDeviceSecurityKeys(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber)),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGetLocalDeviceSecurityKeysRsp rspData;
                        // The local key set is parsed from the start of ParamsPayload and passed
                        // on with its parse status.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGetLocalDeviceSecurityKeysRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void AddDeviceToResolvingList(int MACNumber, int bdAddrtype, byte[] bdAddr, byte[] peerIrk, byte[] localIrk,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            AddDeviceToResolvingList(MACNumber, bdAddrtype, bdAddr, peerIrk, localIrk, cb, default(object));
        }
        /// <summary>
        /// Both IRKs use the BelmeRixEvtUint8Array overload with true and 0x20, unlike the address
        /// array, which is sent as given.
        /// </summary>
        public void AddDeviceToResolvingList<Ttag>(int MACNumber, int bdAddrtype, byte[] bdAddr, byte[] peerIrk, byte[] localIrk,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // MACNumber and bdAddrtype each travel as one byte, then the address and the two IRKs
            // follow. The peer IRK is placed before the local IRK, matching the parameter order.
            RequestResponse(
                new Common.Base.Hardware.BelmeRixCmdAddDeviceToResolvingList(
                    new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber), new Common.Base.Hardware.BelmeRixEvtUint8(bdAddrtype),
                    new Common.Base.Hardware.BelmeRixEvtUint8Array(bdAddr), new Common.Base.Hardware.BelmeRixEvtUint8Array(peerIrk, true, 0x20), new Common.Base.Hardware.BelmeRixEvtUint8Array(localIrk, true, 0x20)),
                (result, err) =>
                {
                    // Adding to the resolving list returns no typed data, so only Callback runs.
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. Unlike the add operation, removal takes no MACNumber or IRKs, only
        /// the address type and address.
        /// </summary>
        public void RemoveDeviceFromResolvingList(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            RemoveDeviceFromResolvingList(bdAddrtype, bdAddr, cb, default(object));
        }

        public void RemoveDeviceFromResolvingList<Ttag>(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The command holds the address type as one byte followed by the address array.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdRemoveDeviceFromResolvingList(new Common.Base.Hardware.BelmeRixEvtUint8(bdAddrtype), new Common.Base.Hardware.BelmeRixEvtUint8Array(bdAddr)),
                (result, err) =>
                {
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestGetResolvingList(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetResolvingListRsp, object> cb)
        {
            RequestGetResolvingList(cb, default(object));
        }

        /// <summary>
        /// Reads the dongle's resolving list and parses it into BelmeRixEvtGetResolvingListRsp.
        /// </summary>
        public void RequestGetResolvingList<Ttag>(
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetResolvingListRsp, Ttag> cb, Ttag tag)
        {
            // The command takes no parameters. The whole list comes back in the reply payload.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdGetResolvingList(),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGetResolvingListRsp rspData;
                        // The list is parsed from offset 0 of ParamsPayload, and parseStatus is
                        // forwarded with the result.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGetResolvingListRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. It has the same argument shape as the whitelist removal below, an
        /// address type and an address.
        /// </summary>
        public void AddDeviceToWhiteList(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            AddDeviceToWhiteList(bdAddrtype, bdAddr, cb, default(object));
        }

        public void AddDeviceToWhiteList<Ttag>(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The address type travels as one byte ahead of the address array.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtAddDeviceToWhiteList(new Common.Base.Hardware.BelmeRixEvtUint8(bdAddrtype), new Common.Base.Hardware.BelmeRixEvtUint8Array(bdAddr))
                , (result, err) =>
                {
                    // No typed reply is parsed. The outcome reaches cb through Callback.
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestRemoveDeviceFromWhiteList(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            RequestRemoveDeviceFromWhiteList(bdAddrtype, bdAddr, cb, default(object));
        }

        public void RequestRemoveDeviceFromWhiteList<Ttag>(int bdAddrtype, byte[] bdAddr,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The command has the same two fields as the whitelist add: the type byte, then the
            // address.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEvtRemoveDeviceFromWhiteList(new Common.Base.Hardware.BelmeRixEvtUint8(bdAddrtype), new Common.Base.Hardware.BelmeRixEvtUint8Array(bdAddr))
                , (result, err) =>
                {
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload. enableAddrResolution is an int here but is sent in a one-byte
        /// field.
        /// </summary>
        public void RequestecifyAddressResolutionSupport(int enableAddrResolution,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            RequestecifyAddressResolutionSupport(enableAddrResolution, cb, default(object));
        }

        public void RequestecifyAddressResolutionSupport<Ttag>(int enableAddrResolution,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The only field of the command is enableAddrResolution wrapped as a BelmeRixEvtUint8.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdSpecifyAddressResolutionSupport(new Common.Base.Hardware.BelmeRixEvtUint8(enableAddrResolution))
                , (result, err) =>
                {
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestGetResolvableAddr(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetResolvableAddrRsp, object> cb)
        {
            RequestGetResolvableAddr(MACNumber, cb, default(object));
        }

        public void RequestGetResolvableAddr<Ttag>(int MACNumber,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetResolvableAddrRsp, Ttag> cb, Ttag tag)
        {
            // The connection is chosen by MACNumber, sent as one byte. A valid reply is parsed as
            // BelmeRixEvtGetResolvableAddrRsp.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdGetResolvableAddr(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber))
                , (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGetResolvableAddrRsp rspData;
                        // The address response is read from the start of ParamsPayload and handed
                        // on with the parse status.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGetResolvableAddrRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        #endregion

        #region Security
        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestEnhancedConnectionComplete(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtEnhancedConnectionComplete, object> cb)
        {
            RequestEnhancedConnectionComplete(MACNumber, cb, default(object));
        }
        public void RequestEnhancedConnectionComplete<Ttag>(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtEnhancedConnectionComplete, Ttag> cb, Ttag tag)
        {
            // The command is built with no arguments. The reply is parsed as
            // BelmeRixEvtEnhancedConnectionComplete on a valid result.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdRequestEnhancedConnectionComplete(),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtEnhancedConnectionComplete rspData;
                        // The event is parsed from offset 0, and its parse flag goes to
                        // ResponseDataCallback unchecked.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtEnhancedConnectionComplete.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestDataLengthChangedNotification(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtDataLengthChangedNotification, object> cb)
        {
            RequestDataLengthChangedNotification(MACNumber, cb, default(object));
        }
        public void RequestDataLengthChangedNotification<Ttag>(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtDataLengthChangedNotification, Ttag> cb, Ttag tag)
        {
            // Built with no arguments. The reply is expected to decode as
            // BelmeRixEvtDataLengthChangedNotification.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdRequestDataLengthChangedNotification(),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtDataLengthChangedNotification rspData;
                        // Parsing starts at the first payload byte. A false parseStatus is passed
                        // on rather than stopping the callback.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtDataLengthChangedNotification.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestGetDataLength(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetDataLengthRsp, object> cb)
        {
            RequestGetDataLength(MACNumber, cb, default(object));
        }
        /// <summary>
        /// MACNumber is not placed in this command; the reply is parsed as
        /// BelmeRixEvtGetDataLengthRsp.
        /// </summary>
        public void RequestGetDataLength<Ttag>(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtGetDataLengthRsp, Ttag> cb, Ttag tag)
        {
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdRequestGetDataLength(),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtGetDataLengthRsp rspData;
                        // The data length response is read from offset 0 of ParamsPayload and
                        // forwarded with its parse status.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtGetDataLengthRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }


        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void SendEnhancedConnectionCompleteReply(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SendEnhancedConnectionCompleteReply(MACNumber, cb, default(object));
        }
        public void SendEnhancedConnectionCompleteReply<Ttag>(int MACNumber, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // The reply command is built with no fields, and its acknowledgement goes to cb
            // through Callback without parsing.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdEnhancedConnectionCompleteReply(),
                (result, err) =>
                {
                    Callback(cb, result, err);
                }, tag);
        }



        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void SetDataLength(int MACNumber, int txDataOctets, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, object> cb)
        {
            SetDataLength(MACNumber, txDataOctets, cb, default(object));
        }
        public void SetDataLength<Ttag>(int MACNumber, int txDataOctets, Common.Base.Hardware.BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tag)
        {
            // MACNumber is packed as one byte, but txDataOctets uses a BelmeRixEvtUint16, so this
            // is one of the few fields here that is wider than a byte.
            RequestResponse<object, Ttag>(new Common.Base.Hardware.BelmeRixCmdSetDataLength(new Common.Base.Hardware.BelmeRixEvtUint8(MACNumber),
                new Common.Base.Hardware.BelmeRixEvtUint16(txDataOctets)),
                (result, err) =>
                {
                    // Setting the data length returns no typed data, so only Callback runs.
                    Callback(cb, result, err);
                }, tag);
        }

        /// <summary>
        /// Non-generic overload with a default object tag.
        /// </summary>
        public void RequestConvertOctetToTime(int dataLength,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtConvertOctetToTimeRsp, object> cb)
        {
            RequestConvertOctetToTime(dataLength, cb, default(object));
        }
        public void RequestConvertOctetToTime<Ttag>(int dataLength,
            Common.Base.Hardware.BelmeRixCommandRequestCallback<Common.Base.Hardware.BelmeRixEvtConvertOctetToTimeRsp, Ttag> cb, Ttag tag)
        {
            // dataLength travels in a one-byte BelmeRixEvtUint8 field. The reply is parsed as
            // BelmeRixEvtConvertOctetToTimeRsp.
            RequestResponse(new Common.Base.Hardware.BelmeRixCmdConvertOctetToTime(new Common.Base.Hardware.BelmeRixEvtUint8(dataLength)),
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        int index = 0;
                        Common.Base.Hardware.BelmeRixEvtConvertOctetToTimeRsp rspData;
                        // The conversion result is read from offset 0, and parseStatus is
                        // forwarded together with rspData.
                        bool parseStatus = Common.Base.Hardware.BelmeRixEvtConvertOctetToTimeRsp.Create(result.Value.Value.ParamsPayload, ref index, out rspData);
                        ResponseDataCallback(cb, rspData, result, err, parseStatus);
                    }
                    else
                    {
                        Callback(cb, result, err);
                    }
                }, tag);
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Marks the port as closed and disposed, then resets.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before Reset runs, so it is already true for anything that reads it
            // during or after the reset.
            PortClosedDisposed = true;

            Reset();
        }

        #endregion
    }
}
