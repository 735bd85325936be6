/*
 * Builds binary command payloads for a dongle and registers parsers for the events and
 * notifications it sends back, as members of the partial SolviTra class. Each Cmd method packs its
 * arguments into a byte array with CopyTo calls that advance a running offset. It then wraps the
 * array, with a command group and id, in a BelmeRixDongleTransportCommand and hands it to
 * CySendCmdRequest. Each Evt method pairs a BelmeRixCommandStatus group with a callback that
 * decodes ParamsPayload through the event type's Create, logs the event and raw bytes, and passes
 * a typed result to the caller. Response events go through CySendEvtRequest; notifications go
 * through CySubscribeEventNotification.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.HardwareMgr.Base;
using RensaTor.Common.Hardware.Target;

#region Use Statements

using CmdStatusGroupGap    = RensaTor.Common.Hardware.BelmeRixCommandStatusGroupTypes.BelmeRixCommandStatusGroupGap;
using CmdStatusGroupGatt   = RensaTor.Common.Hardware.BelmeRixCommandStatusGroupTypes.BelmeRixCommandStatusGroupGatt;
using CmdStatusGroupMisc   = RensaTor.Common.Hardware.BelmeRixCommandStatusGroupTypes.BelmeRixCommandStatusGroupMisc;

#endregion

#endregion

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Dongle communicator
    /// </summary>
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {

        #region IO Interface

        /// <summary>
        /// Registers a handler for the read-long-descriptor response event. The handler has three
        /// outcomes. A valid value that parses gives a typed event, passed to cb with the incoming
        /// tag and request state. A valid value that fails to parse goes to
        /// ReportInvalidResponseFormatError. An invalid value gives a result built from err alone.
        /// </summary>
        public void EvtReadLongCharacteristicDescriptorRsp<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb)
        {
            // The event is matched by the GATT response status group. EvtExchangeGattMtuSizeRsp
            // and the Cbfc event methods below build the same status, so the group alone does not
            // tell these requests apart.
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> evtRequest;

            // The request object only captures the status and the decoding callback; nothing is
            // sent until CySendEvtRequest at the end.
            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(
                status,
                (result, err) =>
                {
                    // IsValueValid guards the Value.Value chain below; when it is false, no
                    // payload is read and only the error reaches cb.
                    if (result.IsValueValid)
                    {
                        // Create reads from the start of ParamsPayload and advances this offset
                        // past the bytes it consumes; the final offset is not compared against the
                        // payload length.
                        var offset = 0;
                        
                        BelmeRixEvtReadLongCharacteristicDescriptorRsp evt;
                        // A false return means the payload did not fit the event layout, and no
                        // partial event is handed on in that case.
                        if (BelmeRixEvtReadLongCharacteristicDescriptorRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            // Both the decoded event and the whole raw frame are logged before cb
                            // runs, so the log entry exists even if cb throws.
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            // err is forwarded together with the parsed event, so a caller should
                            // check both rather than treat a decoded event as proof of no error.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            // The callback above runs only when the request layer invokes it with the matching
            // event.
            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Sends a value notification for a local characteristic on a connection. The payload is
        /// the connection handle, the characteristic handle, one zero byte, then the value bytes. A
        /// null value is accepted and sends the header alone.
        /// </summary>
        public void CmdGattServerSendNotificationHandleValueNtf<Ttag>(ushort connHandle, CyServerLocalGattHandle charHandle, byte[] value, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            // The instance lock is held only while the payload is built, so packing does not
            // overlap with other code locking on this same object; sending happens after the lock
            // is released.
            lock (this)
            {
                // Six header bytes precede the value. A 4-byte value gives a 10-byte array, and a
                // null value gives a 6-byte array holding only the header.
                data = new byte[((value != null) ? value.Length : 0) + 6];
                var offset = 0;
                // Each CopyTo writes at offset and advances it, so the call order here is the wire
                // order; reordering these calls changes the packet.
                connHandle.CopyTo(data, ref offset);
                charHandle.CopyTo(data, ref offset);
                ((byte)0).CopyTo(data, ref offset);

                // The value is copied at whatever offset the header writes reached, not at a fixed
                // index.
                if (value != null)
                    Array.Copy(value, 0, data, offset, value.Length);
            }

            // Server command group with the notification id. The callback discards any response
            // value and forwards only err, the tag data and the request state.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Server, (ushort)BelmeRixCmdIdServer.GattServerSendNotificationHandleValueNtf, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            // The command is queued only here, after the payload is complete and the lock is
            // released.
            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Same layout and sizing as CmdGattServerSendNotificationHandleValueNtf; only the command
        /// id sent to the dongle differs.
        /// </summary>
        public void CmdGattServerSendIndicationHandleValueNtf<Ttag>(ushort connHandle, CyServerLocalGattHandle charHandle, byte[] value, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // As in the notification sender, a 20-byte value gives a 26-byte array.
                data = new byte[((value != null) ? value.Length : 0) + 6];
                var offset = 0;
                connHandle.CopyTo(data, ref offset);
                charHandle.CopyTo(data, ref offset);
                ((byte)0).CopyTo(data, ref offset);

                // A null value leaves only the six header bytes.
                if (value != null)
                    Array.Copy(value, 0, data, offset, value.Length);
            }

            // Only this command id separates it from the notification sender, so any change to the
            // shared packing must be made in both methods.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Server, (ushort)BelmeRixCmdIdServer.GattServerSendIndicationHandleValueNtf, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Asks the remote GATT server to read a descriptor starting at the given offset. The
        /// payload is a fixed eight bytes: connection handle, remote descriptor handle, then
        /// offset.
        /// </summary>
        public void CmdGattReadLongCharacteristicDescriptor<Ttag>(ushort connHandle, CyClientRemoteGattHandle descrHandle,
                                                                                     uint offset, BelmeRixCommandRequestCallback<object,Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // The size is fixed, so the widths written by the three CopyTo calls must together
                // fit in eight bytes.
                data = new byte[8];
                // dataOffset is kept apart from the offset parameter, which is the read position
                // sent to the peer and is itself written into the packet.
                var dataOffset = 0;
                connHandle.CopyTo(data, ref dataOffset);
                descrHandle.CopyTo(data, ref dataOffset);
                // The uint read offset is the last field written.
                offset.CopyTo(data, ref dataOffset);
            }
           
            // Goes to the Gatt command group. The callback reports only the outcome and request
            // state, with no descriptor data.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Gatt, (ushort)BelmeRixCmdIdGatt.GattReadLongCharacteristicDescriptor, data,
                                                                                  cb: (result, err) =>
                                                                                      cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
                                                                                 );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Answers a prepare-write with the connection handle, characteristic handle, the write
        /// offset, a zero byte, then the value bytes. The header is eight bytes, so a 3-byte value
        /// yields an 11-byte packet and a null value sends the header only.
        /// </summary>
        public void CmdGattServerSendPrepareWriteResponse<Ttag>(ushort connHandle, CyServerLocalGattHandle charHandle, ushort offset, byte[] value, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] packet;
            lock (this)
            {
                // Eight header bytes plus the value length. A 12-byte value gives a 20-byte
                // packet.
                packet = new byte[((value != null) ? value.Length : 0) + 8];
                var dataOffset = 0;
                connHandle.CopyTo(packet, ref dataOffset);
                charHandle.CopyTo(packet, ref dataOffset);
                // offset is the ushort write position being reported; dataOffset tracks the
                // packing position.
                offset.CopyTo(packet, ref dataOffset);
                ((byte)0).CopyTo(packet, ref dataOffset);

                // The value lands after the zero byte, at the position the header writes reached.
                if (value != null)
                    Array.Copy(value, 0, packet, dataOffset, value.Length);
            }

            // Server command group with the prepare-write response id; only err, tag data and
            // request state reach cb.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Server, (ushort)BelmeRixCmdIdServer.GattServerSendPrepareWriteResponse, packet,
                cb:
                    (result, err) => cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Sends an error response for a local characteristic, carrying one error code byte. The
        /// five-byte payload has no variable part, so its size does not depend on input.
        /// </summary>
        public void CmdGattServerSendErrorResponse<Ttag>(ushort connHandle, CyServerLocalGattHandle charHandle, byte errCode,
                                                         BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // Fixed at five bytes: connection handle, characteristic handle and the error
                // code.
                data = new byte[5];
                var offset = 0;
                connHandle.CopyTo(data, ref offset);
                charHandle.CopyTo(data, ref offset);
                // errCode is written last, as the single trailing byte.
                errCode.CopyTo(data, ref offset);
            }

            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Server, (ushort)BelmeRixCmdIdServer.GattServerSendErrorResponse, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Registers a handler for the MTU exchange response event, decoded into
        /// BelmeRixEvtExchangeGattMtuSizeRsp. It uses the same valid, malformed and error branches
        /// as the other response handlers here.
        /// </summary>
        public void EvtExchangeGattMtuSizeRsp<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb)
        {
            // Uses the GATT response status group shared with the other response event methods in
            // this file.
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> evtRequest;

            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag>(
                status,
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        var offset = 0;

                        BelmeRixEvtExchangeGattMtuSizeRsp evt;
                        // A false return from Create is reported as an invalid response format
                        // instead of passing on a partially filled event.
                        if (BelmeRixEvtExchangeGattMtuSizeRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            // Hands the request, with its decoding callback, to the event request layer.
            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Sends an extended host access response for a bond. Fields go in the order bond handle,
        /// error code, serial number, credit, then the optional value after a seven-byte header. An
        /// 8-byte value gives a 15-byte array.
        /// </summary>
        public void CmdStackServerHostAccessRspExt<Ttag>(ushort bondHandle, byte errCode, ushort serialNum, byte[] value, CyCredit credit, BelmeRixCommandRequestCallback<object,Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // Header size is added to the value length; a null value counts as zero and leaves
                // a seven-byte array.
                data = new byte[7 + ((value != null) ? value.Length : 0)];
                var offset = 0;
                bondHandle.CopyTo(data, ref offset);
                errCode.CopyTo(data, ref offset);
                serialNum.CopyTo(data, ref offset);
                // The credit is written before the value, so the value starts where the credit's
                // CopyTo left the offset.
                credit.CopyTo(data, ref offset);

                if (value != null)
                    Array.Copy(value, 0, data, offset, value.Length);
            }

            // Stack command group with the host access response id.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Stack, (ushort)BelmeRixCmdIdStack.StackServerHostAccessRspExt, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Sends an extended host access request carrying a bond handle, a credit and an optional
        /// value. The header is four bytes, so a 6-byte value makes a 10-byte array and a null
        /// value makes only the header.
        /// </summary>
        public void CmdStackClientHostAccessReqExt<Ttag>(ushort bondHandle, byte[] value, CyCredit credit, BelmeRixCommandRequestCallback<object,Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                data = new byte[4 + ((value != null) ? value.Length : 0)];
                var offset = 0;
                bondHandle.CopyTo(data, ref offset);
                // Unlike the response variant, no error code or serial number is sent; the credit
                // follows the bond handle directly.
                credit.CopyTo(data, ref offset);

                if (value != null)
                    Array.Copy(value, 0, data, offset, value.Length);
            }

            // Routed through the Stack command group, as is the response variant.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Stack, (ushort)BelmeRixCmdIdStack.StackClientHostAccessReqExt, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Requests a GATT MTU exchange on a connection. The six-byte payload is the connection
        /// handle followed by gattMtuSize, which this method takes as a uint.
        /// </summary>
        public void CmdGattExchangeGattMtuSizeReq<Ttag>(ushort connHandle, uint gattMtuSize, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // Fixed six bytes; no variable part follows the MTU value.
                data = new byte[6];
                var offset = 0;
                connHandle.CopyTo(data, ref offset);
                gattMtuSize.CopyTo(data, ref offset);
            }

            // Uses the GattExchangeGattMtuSize id. The result carries only the outcome and request
            // state, with no MTU value.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Gatt, (ushort)BelmeRixCmdIdGatt.GattExchangeGattMtuSize, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Registers a handler for a credit-based flow control connection confirmation event.
        /// </summary>
        public void EvtCbfcConnectionConfirmation<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb)
        {
            // The confirmation is matched on the same GATT response status group that the GATT
            // response handlers use.
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtCbfcConnectionConfirmation, Ttag> evtRequest;

            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtCbfcConnectionConfirmation, Ttag>(
                status,
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        var offset = 0;

                        BelmeRixEvtCbfcConnectionConfirmation evt;
                        // Create decodes the confirmation fields from ParamsPayload, starting at
                        // offset zero.
                        if (BelmeRixEvtCbfcConnectionConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionConfirmation, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionConfirmation, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Requests a credit-based flow control connection. Seven bytes of scalar fields come
        /// first, followed by the CCCDPacket contents. CCCDPacket.Length is read to size the array,
        /// so a packet must be supplied.
        /// </summary>
        public void CmdCbfcConnectionReq<Ttag>(ushort connHandle, ushort cid, byte psm, ushort lcid, CCCDPacket CCCDPacket,
                                               BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // For a CCCDPacket whose Length is 5, the array is 12 bytes: seven for connHandle,
                // cid, psm and lcid, then five for the packet.
                data = new byte[7 + CCCDPacket.Length];
                var offset = 0;
                connHandle.CopyTo(data, ref offset);
                cid.CopyTo(data, ref offset);
                // psm is a single byte, placed between the two channel ids.
                psm.CopyTo(data, ref offset);
                lcid.CopyTo(data, ref offset);
                // CCCDPacket writes itself at the current offset; the array reserves exactly its
                // reported Length for it.
                CCCDPacket.CopyTo(data, ref offset);
            }

            // Sent in the L2Cap command group.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.L2Cap, (ushort)BelmeRixCmdIdL2Cap.CbfcConnectionReq, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Registers a handler for a credit-based data write indication, decoded into
        /// BelmeRixEvtCbfcDataWriteIndication.
        /// </summary>
        public void EvtCbfcDataWriteIndication<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtCbfcDataWriteIndication, Ttag> evtRequest;

            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtCbfcDataWriteIndication, Ttag>(
                status,
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        var offset = 0;

                        BelmeRixEvtCbfcDataWriteIndication evt;
                        // Only a successful decode delivers the typed indication; otherwise an
                        // invalid format error is reported.
                        if (BelmeRixEvtCbfcDataWriteIndication.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataWriteIndication, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataWriteIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Requests reconfiguration of a credit-based channel. The layout matches
        /// CmdCbfcConnectionReq without the psm byte, so the header shrinks from seven to six
        /// bytes.
        /// </summary>
        public void CmdCbfcReconfigureReq<Ttag>(ushort connHandle, ushort cid, ushort lcid, CCCDPacket CCCDPacket,
                                               BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // With a CCCDPacket Length of 5, this is an 11-byte array.
                data = new byte[6 + CCCDPacket.Length];
                var offset = 0;
                connHandle.CopyTo(data, ref offset);
                cid.CopyTo(data, ref offset);
                lcid.CopyTo(data, ref offset);
                CCCDPacket.CopyTo(data, ref offset);
            }

            // L2Cap command group with the reconfigure id; only the outcome reaches cb.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.L2Cap, (ushort)BelmeRixCmdIdL2Cap.CbfcReconfigureReq, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Registers a handler for a credit-based disconnect confirmation, with the same three
        /// outcomes as the other response handlers.
        /// </summary>
        public void EvtCbfcDisconnectConfirmation<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> evtRequest;

            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(
                status,
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        var offset = 0;

                        BelmeRixEvtCbfcDisconnectConfirmation evt;
                        if (BelmeRixEvtCbfcDisconnectConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Registers a handler for the L2CAP limits response event, decoded into
        /// BelmeRixEvtCbfcGetL2CapLimitsRsp.
        /// </summary>
        public void EvtCbfcGetL2CapLimitsRsp<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGatt.GattEvtStatusGroupGattRsp);
            BelmeRixDongleEventRequest<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> evtRequest;

            evtRequest = new BelmeRixDongleEventRequest<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(
                status,
                (result, err) =>
                {
                    if (result.IsValueValid)
                    {
                        var offset = 0;

                        BelmeRixEvtCbfcGetL2CapLimitsRsp evt;
                        if (BelmeRixEvtCbfcGetL2CapLimitsRsp.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                        {
                            CmdLogger.Log(evt);
                            CmdLogger.LogRawBytes(result.Value.Value);
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(evt, result.TagData, result.RequestState), err);
                        }
                        else
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );

            CySendEvtRequest(evtRequest);
        }

        /// <summary>
        /// Registers local credit-based parameters: MTU, MPS and maximum credit, each a ushort,
        /// written in that order.
        /// </summary>
        public void CmdCbfcRegisterLeCbParamsReq<Ttag>(ushort mtu, ushort mps, ushort maxCredit,
                                                       BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                // Fixed six bytes, two for each of the three ushort fields.
                data = new byte[6];
                var offset = 0;
                mtu.CopyTo(data, ref offset);
                mps.CopyTo(data, ref offset);
                maxCredit.CopyTo(data, ref offset);
            }

            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.L2Cap, (ushort)BelmeRixCmdIdL2Cap.CbfcRegisterLeCbParamsReq, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Requests the L2CAP limits. The command has no parameters, so no payload is built, no
        /// lock is taken and null is passed as the data.
        /// </summary>
        public void CmdCbfcGetL2CapLimitsReq<Ttag>(BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.L2Cap, (ushort)BelmeRixCmdIdL2Cap.CbfcGetL2CapLimitsReq, null,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        /// <summary>
        /// Subscribes to miscellaneous notifications through CySubscribeEventNotification, using
        /// the miscellaneous notification status group. cb may be null: a decoded event is then
        /// logged but not delivered, and an error result is dropped.
        /// </summary>
        public void EvtMiscNotification<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupMisc.MiscEvtStatusGroupMiscNtf);
            // A subscription is registered here rather than an event request, and nothing else is
            // sent.
            CySubscribeEventNotification(status, (value, err) =>
                                                       {
                                                           // The callback parameter is named value here instead
                                                           // of result; it has the same shape as the result
                                                           // objects elsewhere in this file.
                                                           if (value.IsValueValid)
                                                           {
                                                               var offset = 0;

                                                               BelmeRixEvtMiscNotification evt;
                                                               if (BelmeRixEvtMiscNotification.Create(value.Value.Value.ParamsPayload, ref offset, out evt))
                                                               {
                                                                   CmdLogger.Log(evt);
                                                                   CmdLogger.LogRawBytes(value.Value.Value);
                                                                   // This null check lets the subscription exist for
                                                                   // logging alone; the other notification subscribers
                                                                   // call cb unconditionally.
                                                                   if (cb != null)
                                                                       cb(new BelmeRixCommandIoResult<BelmeRixEvtMiscNotification, Ttag>(evt, value.TagData, value.RequestState), err);

                                                               }
                                                               else
                                                                   BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, value);
                                                           }
                                                           else
                                                           {
                                                               // With a null cb, an invalid value produces no
                                                               // output at all.
                                                               if (cb != null)
                                                                   cb(new BelmeRixCommandIoResult<BelmeRixEvtMiscNotification, Ttag>(err, value.TagData, value.RequestState), err);
                                                           }
                                                       });
        }

        /// <summary>
        /// Subscribes to the scan-stopped notification in the GAP notification status group. cb is
        /// invoked without a null check, so it must be non-null.
        /// </summary>
        public void EvtScanStoppedNotification<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb)
        {
            // The four other GAP notification subscribers in this file use the same status group,
            // so the status alone does not separate them.
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGap.GapEvtStatusGroupGapNtf);
            CySubscribeEventNotification(status, (result, err) =>
                                                     {
                                                         if (result.IsValueValid)
                                                         {
                                                             var offset = 0;

                                                             BelmeRixEvtScanStoppedNotification evt;
                                                             if (BelmeRixEvtScanStoppedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                                                             {
                                                                 CmdLogger.Log(evt);
                                                                 CmdLogger.LogRawBytes(result.Value.Value);
                                                                 cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(evt, result.TagData, result.RequestState), err);
                                                             }
                                                             else
                                                                 BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                                                         }
                                                         else
                                                             cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                                                     });
        }

        /// <summary>
        /// Subscribes to connection-terminated notifications. Decoding, logging and error handling
        /// follow EvtScanStoppedNotification, and cb must be non-null.
        /// </summary>
        public void EvtConnectionTerminatedNotification<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGap.GapEvtStatusGroupGapNtf);
            CySubscribeEventNotification(status, (result, err) =>
                                                     {
                                                         if (result.IsValueValid)
                                                         {
                                                             var offset = 0;

                                                             BelmeRixEvtConnectionTerminatedNotification evt;
                                                             if (BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                                                             {
                                                                 CmdLogger.Log(evt);
                                                                 CmdLogger.LogRawBytes(result.Value.Value);
                                                                 cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(evt, result.TagData, result.RequestState), err);
                                                             }
                                                             else
                                                                 BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                                                         }
                                                         else
                                                             cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                                                     });
        }

        /// <summary>
        /// Subscribes to pairing request notifications, decoded into
        /// BelmeRixEvtPairingRequestReceivedNotificaion; cb must be non-null.
        /// </summary>
        public void EvtPairingRequestReceivedNotificaion<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGap.GapEvtStatusGroupGapNtf);
            CySubscribeEventNotification(status, (result, err) =>
                                                     {
                                                         if (result.IsValueValid)
                                                         {
                                                             var offset = 0;

                                                             BelmeRixEvtPairingRequestReceivedNotificaion evt;
                                                             if (BelmeRixEvtPairingRequestReceivedNotificaion.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                                                             {
                                                                 CmdLogger.Log(evt);
                                                                 CmdLogger.LogRawBytes(result.Value.Value);
                                                                 cb(new BelmeRixCommandIoResult<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(evt, result.TagData, result.RequestState), err);
                                                             }
                                                             else
                                                                 BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                                                         }
                                                         else
                                                             cb(new BelmeRixCommandIoResult<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(err, result.TagData, result.RequestState), err);
                                                     });
        }

        /// <summary>
        /// Subscribes to connection parameter update notifications in the shared GAP notification
        /// group; cb must be non-null.
        /// </summary>
        public void EvtUpdateConnectionParametersNotification<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGap.GapEvtStatusGroupGapNtf);
            CySubscribeEventNotification(status, (result, err) =>
                                                     {
                                                         if (result.IsValueValid)
                                                         {
                                                             var offset = 0;

                                                             BelmeRixEvtUpdateConnectionParametersNotification evt;
                                                             if (BelmeRixEvtUpdateConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                                                             {
                                                                 CmdLogger.Log(evt);
                                                                 CmdLogger.LogRawBytes(result.Value.Value);
                                                                 cb(new BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(evt, result.TagData, result.RequestState), err);
                                                             }
                                                             else
                                                                 BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                                                         }
                                                         else
                                                             cb(new BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(err, result.TagData, result.RequestState), err);
                                                     });
        }

        /// <summary>
        /// Subscribes to current connection parameter notifications, decoded into
        /// BelmeRixEvtCurrentConnectionParametersNotification; cb must be non-null.
        /// </summary>
        public void EvtCurrentConnectionParametersNotification<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb)
        {
            var status = new BelmeRixCommandStatus((byte)CmdStatusGroupGap.GapEvtStatusGroupGapNtf);
            CySubscribeEventNotification(status, (result, err) =>
                                                     {
                                                         if (result.IsValueValid)
                                                         {
                                                             var offset = 0;

                                                             BelmeRixEvtCurrentConnectionParametersNotification evt;
                                                             if (BelmeRixEvtCurrentConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref offset, out evt))
                                                             {
                                                                 CmdLogger.Log(evt);
                                                                 CmdLogger.LogRawBytes(result.Value.Value);
                                                                 cb(new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(evt, result.TagData, result.RequestState), err);
                                                             }
                                                             else
                                                                 BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                                                         }
                                                         else
                                                             cb(new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(err, result.TagData, result.RequestState), err);
                                                     });
        }

        /// <summary>
        /// Asks for the current connection parameters of a bond. The payload is the two-byte bond
        /// handle alone.
        /// </summary>
        public void CmdGapGetCurrentConnectionParamsReq<Ttag>(ushort bondhandle, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            byte[] data;
            lock (this)
            {
                data = new byte[2];
                var offset = 0;
                bondhandle.CopyTo(data, ref offset);
            }

            // Gap command group. The callback reports only the send outcome; the parameters
            // themselves are not part of this result.
            var txRequest = new BelmeRixDongleTransportCommand<object, Ttag>((BelmeRixCmdId)BelmeRixCommandGroup.Gap, (ushort)BelmeRixCmdIdGap.GapGetCurrentConnectionParamsReq, data,
                cb:
                    (result, err) =>
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err)
            );

            CySendCmdRequest(txRequest);
        }

        #endregion
    }
}
