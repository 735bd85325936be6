/*
 * Exposes the dongle's connection, scanning, list, pairing, key and data-length commands as
 * generic methods that share one send pattern. Each method wraps its info and sender arguments,
 * the communicator itself, Channel and a completion lambda into a typed request object, hands it
 * to QueueRequest and, when sync is true, then blocks on WaitForCompletion. The lambda checks
 * result.IsValueValid: a valid reply has its ParamsPayload parsed from offset 0 by the response
 * type's Create and goes to ResponseDataCallback with the parse outcome, while an invalid one goes
 * straight to Callback. Commands typed on object skip parsing and use Callback for every result.
 * Pairing picks its parser from the reply's opcode and can route to a second callback, and the two
 * notification registrations return as soon as they are queued.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using System;

namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Communicator for BLE dongle.
    /// </summary>
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        #region GetBondedDevicesList

        /// <summary>
        /// Requests the dongle's bonded device list and parses the reply into
        /// BelmeRixEvtGetBondedDevicesListRsp. Virtual, so a subclass can replace the whole
        /// send-and-wait sequence. When sync is true, the call blocks until the request completes
        /// and the callback has run.
        /// </summary>
        public virtual void GetBondedDevicesList<Ttag>(
             object sender,
             BelmeRixCmdGetBondedDevicesList info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // The lambda captures cb, so each call carries its own routing inside its request
            // object. sender, info, this and Channel go to the constructor first, with tagData and
            // sync passed after the lambda. Here sender comes before info, matching this request
            // type's constructor.
            BelmeRixGetBondedDevicesListRequest<Ttag> request = new BelmeRixGetBondedDevicesListRequest<Ttag>(sender, info, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // IsValueValid guards every read of result.Value.Value below. A result without a
                // valid value has no payload to parse, so it goes to the else branch.
                if (result.IsValueValid)
                {
                    // Parsing starts at the first byte of ParamsPayload. offset is passed by ref
                    // so Create can move it past what it reads, but nothing here uses it
                    // afterwards.
                    int offset = 0;
                    BelmeRixEvtGetBondedDevicesListRsp dat;
                    // parse_res records whether the payload could be turned into the response
                    // object. It is passed on, not tested here, so ResponseDataCallback decides
                    // what a failed parse means for cb.
                    bool parse_res = BelmeRixEvtGetBondedDevicesListRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    // ResponseDataCallback receives the parsed object together with the raw result
                    // and err, so both the transport outcome and the parsed data reach the same
                    // place.
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Error path: Callback gets result and err but no parsed object, because there
                    // was nothing valid to parse.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // Queueing is unconditional. The request is already in the queue before any wait
            // starts.
            QueueRequest(request);
            if (sync)
            {
                // Only reached when sync is true. With sync false the method returns right after
                // queueing, and the outcome arrives only through cb.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region GetWhiteList

        /// <summary>
        /// Reads the white list from the dongle and parses it into BelmeRixEvtGetWhiteListRsp. Follows
        /// the same queue-then-optionally-wait pattern as the other typed commands.
        /// </summary>
        public void GetWhiteList<Ttag>(
             object sender,
             BelmeRixCmdGetWhiteList info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Same shape as the bonded-list request: sender before info, a lambda that captures
            // cb, and tagData and sync passed after it.
            BelmeRixGetWhiteListRequest<Ttag> request = new BelmeRixGetWhiteListRequest<Ttag>(sender, info, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // A result without a valid value never reaches BelmeRixEvtGetWhiteListRsp.Create.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetWhiteListRsp dat;
                    // Create fills dat from ParamsPayload, starting at offset 0. Its bool result
                    // is forwarded to ResponseDataCallback rather than checked here.
                    bool parse_res = BelmeRixEvtGetWhiteListRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results skip parsing and report result and err through Callback.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // The request is queued whatever sync is. Only the wait below depends on it.
            QueueRequest(request);
            if (sync)
            {
                // Blocks the caller until the queued request completes. The lambda's callback
                // routing is part of that completion.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region AddDeviceToWhiteList

        /// <summary>
        /// Adds one device to the white list. No reply data is parsed, so cb is typed on object and
        /// the lambda forwards result and err unchanged.
        /// </summary>
        public void AddDeviceToWhiteList<Ttag>(
             object sender,
             BelmeRixCmdAddDeviceToWhiteList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // This constructor takes info before sender, unlike BelmeRixGetWhiteListRequest above.
            BelmeRixAddDeviceToWhiteListRequest<Ttag> request = new BelmeRixAddDeviceToWhiteListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Runs for valid and invalid results alike, since this command has no payload to
                // decode.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued before the optional wait, as in every command here that takes sync.
            QueueRequest(request);
            if (sync)
            {
                // With sync true the caller is released only when the add request completes.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region RemoveDeviceFromWhiteList

        /// <summary>
        /// Removes a device from the white list. Like the add command, it passes info before sender
        /// and has no parsed reply.
        /// </summary>
        public void RemoveDeviceFromWhiteList<Ttag>(
             object sender,
             BelmeRixCmdRemoveDeviceFromWhiteList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixRemoveDeviceFromWhiteListRequest<Ttag> request = new BelmeRixRemoveDeviceFromWhiteListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // No IsValueValid check is needed because nothing is read from the payload.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued immediately. With sync false, cb is the only way the outcome comes back.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region ClearWhiteList

        /// <summary>
        /// Clears the whole white list. Its request constructor takes sender before info, like the
        /// read commands, while add and remove take info first.
        /// </summary>
        public void ClearWhiteList<Ttag>(
             object sender,
             BelmeRixCmdClearWhiteList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixClearWhiteListRequest<Ttag> request = new BelmeRixClearWhiteListRequest<Ttag>(sender, info, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Every result, valid or not, goes to Callback. cb never receives a parsed object
                // from this command.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queue first, then optionally wait. Waiting is only meaningful once the request has
            // been queued.
            QueueRequest(request);
            if (sync)
            {
                // Reached only for sync callers.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region StartScan

        /// <summary>
        /// Starts a scan and reports scan progress as BelmeRixScanProgressResultRsp. A synchronous
        /// caller is released when this request completes.
        /// </summary>
        public void StartScan<Ttag>(
             object sender,
             BelmeRixCmdStartScan info,
             BelmeRixCommandRequestCallback<BelmeRixScanProgressResultRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Every valid reply completing this request is parsed as
            // BelmeRixScanProgressResultRsp. sender precedes info in this constructor.
            BelmeRixStartScanRequest<Ttag> request = new BelmeRixStartScanRequest<Ttag>(sender, info, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The scan progress payload is read from its start.
                    int offset = 0;
                    BelmeRixScanProgressResultRsp dat;
                    // parse_res tells ResponseDataCallback whether dat holds a decoded scan
                    // progress result.
                    bool parse_res = BelmeRixScanProgressResultRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // An invalid scan result reaches cb through Callback, without progress data.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // Queueing happens for both sync and async callers.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region StopScan

        /// <summary>
        /// Stops a running scan. cb is typed on object because no reply data is decoded, so the
        /// lambda passes result and err to Callback.
        /// </summary>
        public void StopScan<Ttag>(
             object sender,
             BelmeRixCmdStopScan info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixStopScanRequest<Ttag> request = new BelmeRixStopScanRequest<Ttag>(sender, info, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Used for every result, since no payload type is expected.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // With sync false the method returns as soon as the stop request is queued.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region EstablishConnection

        /// <summary>
        /// Opens a connection and parses the completion event into BelmeRixConnectionCompleteRsp. With
        /// sync false, the method returns as soon as the request is queued and the result arrives
        /// later through cb.
        /// </summary>
        public void EstablishConnection<Ttag>(
             object sender,
             BelmeRixCmdEstablishConnection info,
             BelmeRixCommandRequestCallback<BelmeRixConnectionCompleteRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // info precedes sender in this constructor. The lambda decodes a valid reply as
            // BelmeRixConnectionCompleteRsp.
            BelmeRixEstablishConnectionRequest<Ttag> request = new BelmeRixEstablishConnectionRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The connection-complete payload is parsed from offset 0.
                    int offset = 0;
                    BelmeRixConnectionCompleteRsp dat;
                    // parse_res reports whether the payload matched the
                    // BelmeRixConnectionCompleteRsp layout. It is forwarded, not checked.
                    bool parse_res = BelmeRixConnectionCompleteRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // No valid value: cb is reached through Callback, without connection data.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // The request is queued before the optional wait below.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region TerminateConnection

        /// <summary>
        /// Ends a connection. The reply is parsed as a BelmeRixEvtConnectionTerminatedNotification, so
        /// cb receives the terminated-connection event, not a bare acknowledgement.
        /// </summary>
        public void TerminateConnection<Ttag>(
             object sender,
             BelmeRixCmdTerminateConnection info,
             BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // A valid reply is read with the terminated-notification parser, so a payload that
            // does not fit that layout shows up only as parse_res false.
            BelmeRixTerminateConnectionRequest<Ttag> request = new BelmeRixTerminateConnectionRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // Parsing begins at the first byte of ParamsPayload.
                    int offset = 0;
                    BelmeRixEvtConnectionTerminatedNotification dat;
                    // Create fills dat with the terminated-connection event. Its success flag
                    // travels on to ResponseDataCallback.
                    bool parse_res = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results are reported through Callback, with no notification object.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // Queued regardless of sync.
            QueueRequest(request);
            if (sync)
            {
                // Synchronous callers wait here until the terminate request completes.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region InitiatePairingRequest

        /// <summary>
        /// Starts pairing and parses the negotiated parameters into
        /// BelmeRixEvtNegotiatedPairingParameters for cb. Passkey and comparison prompts go to
        /// pairingProcedureReqCb.
        /// </summary>
        public void InitiatePairingRequest<Ttag>(
             object sender,
             BelmeRixCmdInitiatePairingRequest info,
             BelmeRixCommandRequestCallback<BelmeRixEvtNegotiatedPairingParameters, Ttag> cb,
             BelmeRixCommandRequestCallback<BelmeRixPairingProcedureRequest, Ttag> pairingProcedureReqCb,
             Ttag tagData,
             bool sync)
        {
            // This lambda can deliver to either cb or pairingProcedureReqCb, depending on the
            // opcode in the reply. The same request therefore handles more than one kind of
            // incoming event.
            BelmeRixInitiatePairingRequest<Ttag> request = new BelmeRixInitiatePairingRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // responseType stays null unless the result is valid, so an invalid result never
                // consults RequestInfoMapper and falls through to the last branch.
                System.Type responseType = null;
                if (result.IsValueValid)
                {
                    // The bool returned by TryGetTypeFromOpCode is not used. Only the type written
                    // to responseType steers the branches below.
                    RequestInfoMapper.TryGetTypeFromOpCode(result.Value.Value.OpCode, out responseType);
                }
                // Only the negotiated-parameters event is parsed for cb. Every other valid reply
                // is treated as a pairing procedure step.
                if (result.IsValueValid && responseType == typeof(BelmeRixEvtNegotiatedPairingParameters))
                {
                    // The negotiated parameters are read from the start of the payload.
                    int offset = 0;
                    BelmeRixEvtNegotiatedPairingParameters dat;
                    // parse_res and dat are handed to ResponseDataCallback together, so a failed
                    // parse still reaches cb with its flag.
                    bool parse_res = BelmeRixEvtNegotiatedPairingParameters.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else if (result.IsValueValid)
                {
                    // A passkey entry, passkey display or numeric comparison request goes to the
                    // pairing procedure callback.
                    int offset = 0;
                    // parse_res starts false and procedureRequest starts null. A valid reply whose
                    // opcode maps to none of the three event types therefore still reaches
                    // pairingProcedureReqCb, but with a null request and a failed parse flag.
                    bool parse_res = false;
                    BelmeRixPairingProcedureRequest procedureRequest = null;
                    // Example: if the reply's opcode maps to BelmeRixEvtPasskeyEntryRequest, the
                    // payload is parsed here from offset 0 and, if Create succeeds, wrapped in a
                    // BelmeRixPairingProcedureRequest.
                    if (responseType == typeof(BelmeRixEvtPasskeyEntryRequest))
                    {
                        BelmeRixEvtPasskeyEntryRequest evt;
                        parse_res = BelmeRixEvtPasskeyEntryRequest.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        // The wrapper is built only after a successful parse. On failure,
                        // procedureRequest stays null while parse_res is false.
                        if (parse_res) procedureRequest = new BelmeRixPairingProcedureRequest(evt);
                    }
                    else if (responseType == typeof(BelmeRixEvtPasskeyDisplayRequest))
                    {
                        // A passkey display event uses its own parser but the same wrapping rule.
                        BelmeRixEvtPasskeyDisplayRequest evt;
                        parse_res = BelmeRixEvtPasskeyDisplayRequest.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        // As with passkey entry, nothing is wrapped when Create returns false.
                        if (parse_res) procedureRequest = new BelmeRixPairingProcedureRequest(evt);
                    }
                    else if (responseType == typeof(BelmeRixEvtNumericComparisonRequest))
                    {
                        // The numeric comparison event is the third and last recognised procedure
                        // type.
                        BelmeRixEvtNumericComparisonRequest evt;
                        parse_res = BelmeRixEvtNumericComparisonRequest.Create(result.Value.Value.ParamsPayload, ref offset, out evt);
                        // The wrapper's constructor is chosen by the event type, giving one
                        // BelmeRixPairingProcedureRequest type for all three events.
                        if (parse_res) procedureRequest = new BelmeRixPairingProcedureRequest(evt);
                    }
                    // One call covers all three event kinds and the unmatched case.
                    // pairingProcedureReqCb gets the wrapped request, the raw result and err, and
                    // the parse outcome.
                    this.ResponseDataCallback(pairingProcedureReqCb, procedureRequest, result, err, parse_res);
                }
                else
                {
                    // Invalid results are reported on cb, not on pairingProcedureReqCb.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // Queued before any wait, as with the other commands.
            QueueRequest(request);
            if (sync)
            {
                // Synchronous callers block until the pairing request completes.
                request.WaitForCompletion();
            }
        }

        #endregion

        #region PairingPasskeyResponse

        /// <summary>
        /// Sends the passkey answer held in info. No reply data is decoded, so cb is typed on
        /// object and sees result and err through Callback.
        /// </summary>
        public void PairingPasskeyResponse<Ttag>(
             object sender,
             BelmeRixCmdPairingPasskeyResponse info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixPairingPasskeyResponse<Ttag> request = new BelmeRixPairingPasskeyResponse<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Passed through for every result, valid or not.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // With sync false, this returns right after queueing.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region UpdateConnectionParameters

        /// <summary>
        /// Requests new connection parameters. Only a status outcome comes back, through Callback
        /// on the object-typed cb.
        /// </summary>
        public void UpdateConnectionParameters<Ttag>(
             object sender,
             BelmeRixCmdUpdateConnectionParameters info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixUpdateConnectionParametersRequest<Ttag> request = new BelmeRixUpdateConnectionParametersRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // No parsing: the reply is not turned into a typed object for this command.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queueing precedes the optional block.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region CancelConnection

        /// <summary>
        /// Cancels a connection attempt. cb is typed on object and gets the raw result and err for
        /// valid and invalid replies alike.
        /// </summary>
        public void CancelConnection<Ttag>(
             object sender,
             BelmeRixCmdCancelConnection info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixCancelConnectionRequest<Ttag> request = new BelmeRixCancelConnectionRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Every outcome takes the same path, since no payload type is expected.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued regardless of sync; only synchronous callers wait below.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region GenerateBdAddr

        /// <summary>
        /// Asks the dongle to generate a device address and parses it into
        /// BelmeRixEvtGenerateBdAddrRsp. Virtual, so subclasses may override the whole sequence.
        /// </summary>
        public virtual void GenerateBdAddr<Ttag>(
             object sender,
             BelmeRixCmdGenerateBdAddr info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // info precedes sender here. The lambda decodes a valid reply into
            // BelmeRixEvtGenerateBdAddrRsp for cb.
            BelmeRixGenerateBdAddrRequest<Ttag> request = new BelmeRixGenerateBdAddrRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The generated address payload is parsed from its first byte.
                    int offset = 0;
                    BelmeRixEvtGenerateBdAddrRsp dat;
                    // dat holds the decoded address response when parse_res is true. Both are
                    // forwarded together.
                    bool parse_res = BelmeRixEvtGenerateBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Failed or empty results skip parsing and go to Callback.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // A subclass override replaces this queue-and-wait step too, since the whole method is
            // virtual.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region SetOOBData

        /// <summary>
        /// Virtual like GetBondedDevicesList and GenerateBdAddr, so a subclass can replace how
        /// out-of-band data is sent. This version passes every result to Callback without parsing.
        /// </summary>
        public virtual void SetOOBData<Ttag>(
             object sender,
             BelmeRixCmdSetOOBData info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixSetOOBDataRequest<Ttag> request = new BelmeRixSetOOBDataRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // No reply payload is decoded for this command.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued first; the wait below applies only when sync is true.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region GenerateAuthenticationKeys

        /// <summary>
        /// Asks the dongle to generate authentication keys. The keys come back parsed as
        /// BelmeRixEvtGenerateKeysRsp.
        /// </summary>
        public void GenerateAuthenticationKeys<Ttag>(
             object sender,
             BelmeRixCmdGenerateKeys info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // The lambda parses a valid reply as BelmeRixEvtGenerateKeysRsp, and info is passed
            // before sender.
            BelmeRixGenerateAuthenticationKeysRequest<Ttag> request = new BelmeRixGenerateAuthenticationKeysRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // Key data is read from the start of ParamsPayload.
                    int offset = 0;
                    BelmeRixEvtGenerateKeysRsp dat;
                    // parse_res reports whether the keys could be decoded. cb learns this through
                    // ResponseDataCallback.
                    bool parse_res = BelmeRixEvtGenerateKeysRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results never reach the key parser.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region SetAuthenticationKeys

        /// <summary>
        /// Sends the keys held in info to the dongle. There is no typed reply, so nothing is parsed
        /// and cb is typed on object.
        /// </summary>
        public void SetAuthenticationKeys<Ttag>(
             object sender,
             BelmeRixCmdSetAuthenticationKeys info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixSetAuthenticationKeysRequest<Ttag> request = new BelmeRixSetAuthenticationKeysRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Forwards result and err unchanged for every outcome.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // With sync false the method returns once the keys request is queued.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region UpdateConnectionParametersResponse

        /// <summary>
        /// Sends this side's answer to a connection parameter update. Like the other object-typed
        /// commands, the lambda forwards result and err to Callback unchanged.
        /// </summary>
        public void UpdateConnectionParametersResponse<Ttag>(
             object sender,
             BelmeRixCmdUpdateConnectionParametersRsp info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixUpdateConnectionParametersResponse<Ttag> request = new BelmeRixUpdateConnectionParametersResponse<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queueing is unconditional; blocking depends on sync.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region GetPeerDeviceSecurityKeys

        /// <summary>
        /// Reads the peer device's security keys into BelmeRixEvtGetPeerDeviceSecurityKeysRsp.
        /// Virtual, like the other overridable commands in this file.
        /// </summary>
        public virtual void GetPeerDeviceSecurityKeys<Ttag>(
             object sender,
             BelmeRixCmdGetPeerDeviceSecurityKeys info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Virtual, so a subclass may replace the sequence. The base lambda decodes valid
            // replies as BelmeRixEvtGetPeerDeviceSecurityKeysRsp.
            BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag> request = new BelmeRixGetPeerDeviceSecurityKeysRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // Peer key parsing starts at offset 0.
                    int offset = 0;
                    BelmeRixEvtGetPeerDeviceSecurityKeysRsp dat;
                    // The success flag and the decoded keys travel together to
                    // ResponseDataCallback.
                    bool parse_res = BelmeRixEvtGetPeerDeviceSecurityKeysRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // A result without a valid value yields no key object for cb.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region ResolveAndSetPeerDeviceBdAddr

        /// <summary>
        /// Resolves a peer address and sets it on the dongle. The outcome is parsed into
        /// BelmeRixEvtResolveAndSetPeerBdAddrRsp.
        /// </summary>
        public void ResolveAndSetPeerDeviceBdAddr<Ttag>(
             object sender,
             BelmeRixCmdResolveAndSetPeerBdAddr info,
             BelmeRixCommandRequestCallback<BelmeRixEvtResolveAndSetPeerBdAddrRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // The lambda decodes a valid reply as BelmeRixEvtResolveAndSetPeerBdAddrRsp, which
            // reports the outcome of resolving and setting the peer address.
            BelmeRixResolveAndSetPeerDeviceBdAddrRequest<Ttag> request = new BelmeRixResolveAndSetPeerDeviceBdAddrRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The response payload is read from its beginning.
                    int offset = 0;
                    BelmeRixEvtResolveAndSetPeerBdAddrRsp dat;
                    // parse_res is false when the payload cannot be read as this response type,
                    // and that flag is forwarded as is.
                    bool parse_res = BelmeRixEvtResolveAndSetPeerBdAddrRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results skip the parser and use Callback.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region GetLocalDeviceSecurityKeys

        /// <summary>
        /// Reads the local device's security keys into BelmeRixEvtGetLocalDeviceSecurityKeysRsp.
        /// </summary>
        public void GetLocalDeviceSecurityKeys<Ttag>(
             object sender,
             BelmeRixCmdGetLocalDeviceSecurityKeys info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityKeysRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Same structure as the peer-key read, but parsing into
            // BelmeRixEvtGetLocalDeviceSecurityKeysRsp, and the method is not virtual.
            BelmeRixGetLocalDeviceSecurityKeysRequest<Ttag> request = new BelmeRixGetLocalDeviceSecurityKeysRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtGetLocalDeviceSecurityKeysRsp dat;
                    // dat and parse_res describe the local keys decoded from offset 0 of
                    // ParamsPayload.
                    bool parse_res = BelmeRixEvtGetLocalDeviceSecurityKeysRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Without a valid value, cb gets only result and err through Callback.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region SetConnectionDataLength
        /// <summary>
        /// Sets the data length for a connection. The reply is not parsed, so cb is typed on
        /// object.
        /// </summary>
        public void SetConnectionDataLength<Ttag>(
             object sender,
             BelmeRixCmdSetConnectionDataLength info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixSetConnectionDataLengthRequest<Ttag> request = new BelmeRixSetConnectionDataLengthRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Every outcome goes to Callback unchanged.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued before the optional wait.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }
        #endregion

        #region GetDefaultDataLength
        /// <summary>
        /// Reads the default data length settings into BelmeRixEvtGetDataLengthRsp.
        /// </summary>
        public void GetDefaultDataLength<Ttag>(
             object sender,
             BelmeRixCmdGetDefaultDataLength info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetDataLengthRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Valid replies are decoded as BelmeRixEvtGetDataLengthRsp. info is passed before
            // sender.
            BelmeRixGetDefaultDataLengthRequest<Ttag> request = new BelmeRixGetDefaultDataLengthRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The data length payload is parsed from its first byte.
                    int offset = 0;
                    BelmeRixEvtGetDataLengthRsp dat;
                    // The parse flag is forwarded alongside dat, so cb can tell a decoded value
                    // from a failed parse.
                    bool parse_res = BelmeRixEvtGetDataLengthRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results bypass parsing.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }
        #endregion

        #region SetDefaultDataLength
        /// <summary>
        /// Writes the default data length settings from info. No reply data is decoded, so result
        /// and err go straight to Callback.
        /// </summary>
        public void SetDefaultDataLength<Ttag>(
             object sender,
             BelmeRixCmdSetDefaultDataLength info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixSetDefaultDataLengthRequest<Ttag> request = new BelmeRixSetDefaultDataLengthRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                this.Callback(cb, result, err);
            }, tagData, sync);

            // With sync false the method returns once queued.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }
        #endregion

        #region ConvertOctetToTime
        /// <summary>
        /// Has the dongle convert an octet count to a time value. The answer is parsed into
        /// BelmeRixEvtConvertOctetToTimeRsp.
        /// </summary>
        public void ConvertOctetToTime<Ttag>(
             object sender,
             BelmeRixCmdConvertOctetToTime info,
             BelmeRixCommandRequestCallback<BelmeRixEvtConvertOctetToTimeRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // The dongle's answer is decoded as BelmeRixEvtConvertOctetToTimeRsp, so the
            // conversion result reaches cb as a typed object.
            BelmeRixConvertOctetToTimeRequest<Ttag> request = new BelmeRixConvertOctetToTimeRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The conversion result is read from offset 0 of ParamsPayload.
                    int offset = 0;
                    BelmeRixEvtConvertOctetToTimeRsp dat;
                    // parse_res and dat go to ResponseDataCallback together.
                    bool parse_res = BelmeRixEvtConvertOctetToTimeRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Without a valid value, no conversion result is produced and Callback is
                    // used.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }
        #endregion

        #region RegisterForDataLengthChangedNotification
        /// <summary>
        /// Registers for data-length-changed notifications. Each notification is parsed into
        /// BelmeRixEvtDataLengthChangedNotification before it reaches cb.
        /// </summary>
        public void RegisterForDataLengthChangedNotification<Ttag>(
             object sender,
             BelmeRixCmdRegisterForDataLengthChangedNotification info,
             BelmeRixCommandRequestCallback<BelmeRixEvtDataLengthChangedNotification, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Unlike the commands above, this request is built without the sync argument, taking
            // only the lambda and tagData after Channel.
            BelmeRixRegisterForDataLengthChangedNotificationRequest<Ttag> request = new BelmeRixRegisterForDataLengthChangedNotificationRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // Each valid notification payload is parsed from its first byte.
                    int offset = 0;
                    BelmeRixEvtDataLengthChangedNotification dat;
                    // Create decodes the notification; its success flag reaches cb through
                    // ResponseDataCallback.
                    bool parse_res = BelmeRixEvtDataLengthChangedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results reach cb through Callback, without a notification object.
                    this.Callback(cb, result, err);
                }
            }, tagData);

            // The method ends right after queueing, whatever the value of sync; there is no
            // WaitForCompletion step here.
            QueueRequest(request);
        }
        #endregion

        #region RegisterForEnhancedConnectionNotification
        /// <summary>
        /// Registers for enhanced connection-complete notifications. There is no sync parameter, so
        /// the call never blocks. Each notification is parsed into
        /// BelmeRixEvtEnhancedConnectionComplete.
        /// </summary>
        public void RegisterForEnhancedConnectionNotification<Ttag>(
             object sender,
             BelmeRixCmdRegisterForEnhancedNotification info,
             BelmeRixCommandRequestCallback<BelmeRixEvtEnhancedConnectionComplete, Ttag> cb,
             Ttag tagData)
        {
            // Built from info, sender, this, Channel, the lambda and tagData only; no sync value
            // is passed to the request.
            BelmeRixRegisterForEnhancedConnectionNotificationRequest<Ttag> request = new BelmeRixRegisterForEnhancedConnectionNotificationRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // Notification parsing starts at the first byte of ParamsPayload.
                    int offset = 0;
                    BelmeRixEvtEnhancedConnectionComplete dat;
                    // parse_res tells ResponseDataCallback whether dat holds a decoded enhanced
                    // connection event.
                    bool parse_res = BelmeRixEvtEnhancedConnectionComplete.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results go to cb via Callback, as in the other commands.
                    this.Callback(cb, result, err);
                }
            }, tagData);

            // Nothing waits here, so cb is the only way results come back to the caller.
            QueueRequest(request);
        }
        #endregion

        #region GetResolvingList

        /// <summary>
        /// Reads the resolving list into BelmeRixEvtGetResolvingListRsp.
        /// </summary>
        public void GetResolvingList<Ttag>(
             object sender,
             BelmeRixCmdGetResolvingList info,
             BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvingListRsp, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            // Valid replies are decoded as BelmeRixEvtGetResolvingListRsp. info is passed before
            // sender, unlike the white list read.
            BelmeRixGetResolvingListRequest<Ttag> request = new BelmeRixGetResolvingListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                if (result.IsValueValid)
                {
                    // The resolving list payload is read from offset 0.
                    int offset = 0;
                    BelmeRixEvtGetResolvingListRsp dat;
                    // The decoded list and its parse flag go to ResponseDataCallback together.
                    bool parse_res = BelmeRixEvtGetResolvingListRsp.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                    this.ResponseDataCallback(cb, dat, result, err, parse_res);
                }
                else
                {
                    // Invalid results skip the list parser.
                    this.Callback(cb, result, err);
                }
            }, tagData, sync);

            // Queued regardless of sync; only synchronous callers block below.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region AddDeviceToResolvingList

        /// <summary>
        /// Adds a device to the resolving list. The reply is not parsed, and cb is typed on object.
        /// </summary>
        public void AddDeviceToResolvingList<Ttag>(
             object sender,
             BelmeRixCmdAddDeviceToResolvingList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixAddDeviceToResolvingListRequest<Ttag> request = new BelmeRixAddDeviceToResolvingListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Forwards result and err for every outcome.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queued before the optional wait.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region RemoveDeviceFromResolvingList

        /// <summary>
        /// Removes a device from the resolving list, with the same no-parse routing as the add
        /// command.
        /// </summary>
        public void RemoveDeviceFromResolvingList<Ttag>(
             object sender,
             BelmeRixCmdRemoveDeviceFromResolvingList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixRemoveDeviceFromResolvingListRequest<Ttag> request = new BelmeRixRemoveDeviceFromResolvingListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // No payload is decoded, so valid and invalid results share this path.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // With sync false, the method returns once the request is queued.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region ClearResolvingList

        /// <summary>
        /// Empties the resolving list. The reply carries no typed data, so cb sees only result and
        /// err.
        /// </summary>
        public void ClearResolvingList<Ttag>(
             object sender,
             BelmeRixCmdClearResolvingList info,
             BelmeRixCommandRequestCallback<object, Ttag> cb,
             Ttag tagData,
             bool sync)
        {
            BelmeRixClearResolvingListRequest<Ttag> request = new BelmeRixClearResolvingListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Same direct routing to Callback as the other list-changing commands.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // Queueing comes before any wait.
            QueueRequest(request);
            if (sync)
            {
                request.WaitForCompletion();
            }
        }

        #endregion

        #region Private use only

        #region RemoveDeviceFromBondList
        /// <summary>
        /// Removes a device from the bond list, using the same queue-then-optionally-wait steps as
        /// the list commands above. The reply is not parsed.
        /// </summary>
        public void RemoveDeviceFromBondList<Ttag>(
                   object sender,
                   BelmeRixCmdRemoveDeviceFromBondList info,
                   BelmeRixCommandRequestCallback<object, Ttag> cb,
                   Ttag tagData,
                   bool sync)
        {
            BelmeRixRemoveDeviceFromBondListRequest<Ttag> request = new BelmeRixRemoveDeviceFromBondListRequest<Ttag>(info, sender, this, Channel, (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
            {
                // Every outcome reaches cb through Callback.
                this.Callback(cb, result, err);
            }, tagData, sync);

            // The request is queued regardless of sync.
            QueueRequest(request);
            if (sync)
            {
                // Only synchronous callers block until the bond removal request completes.
                request.WaitForCompletion();
            }
        }
        #endregion

        #endregion
    }
}
