/*
 * Turns L2CAP credit-based flow control operations, host notifications and event registrations
 * into typed request objects, queues them on the communicator, and routes each completion back to
 * the caller's callback. Apart from SendHostDisconnectNotification, which hands off to an
 * overload, every method builds its request from the caller's command info, the sender, the
 * communicator itself, this.Channel, a completion lambda and the caller's tag. For operations
 * whose reply carries an event, the lambda decodes the reply's parameter payload from offset zero
 * into that event type and passes the outcome to ResponseDataCallback. Replies without a valid
 * value, and operations with no event to decode, go straight to Callback. Only the five L2CapCbfc
 * methods that establish, answer, credit, send data on or disconnect a channel take a sync flag,
 * which blocks after queueing until the request completes; the rest return once the request is
 * queued.
 */
namespace RensaTor.DongleCommunicator
{
    using Common.Base;
    using Common.Hardware;
    using System;

    /// <summary>
    /// Communication API's for the BLE dongle connected to the host.
    /// </summary>
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        #region IBelmeRixDongleSynchronizer interface

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcEstablishConnection{Ttag}(object, BelmeRixCmdCbfcEstablishConnection, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcConnectionConfirmation, Ttag}, Ttag, bool)"/> for documentation.
        /// </summary>
        public void L2CapCbfcEstablishConnection<Ttag>(
            object sender,
            BelmeRixCmdCbfcEstablishConnection info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb,
            Ttag tagData,
            bool sync)
        {

            // Binds the caller's command info, sender and tag to this communicator and its
            // channel. The lambda captures cb, so the reply to this particular request reaches the
            // callback passed to this call. sync is handed to the request as well as tested below.
            var request = new BelmeRixCbfcEstablishConnectionRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // The payload is read only when the result holds a value; otherwise there is
                    // nothing to decode and the else branch reports the outcome as it stands.
                    if (result.IsValueValid)
                    {
                        // Decoding starts at the first byte of the parameter payload. Create moves
                        // offset forward by ref, but the final position is not used afterwards.
                        int offset = 0;
                        BelmeRixEvtCbfcConnectionConfirmation dat;
                        // Create reports success through its return value. C# requires it to
                        // assign dat before returning normally, so dat is defined even when
                        // parse_res is false.
                        bool parse_res = BelmeRixEvtCbfcConnectionConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                        // The parse flag travels with the parsed event, the raw result and the
                        // error instead of being checked here, so a failed decode still goes down
                        // the response-data path.
                        this.ResponseDataCallback(cb, dat, result, err, parse_res);
                    }
                    else
                    {
                        // Without a valid value the caller still gets a callback, through the
                        // plain path that carries only the result and the error.
                        this.Callback(cb, result, err);
                    }
                },
                tagData,
                sync);

            // Queueing happens before any wait, so the request is already handed off when a
            // synchronous caller starts to block.
            this.QueueRequest(request);

            // With sync false the method returns right after queueing, and the outcome reaches the
            // caller only through cb.
            if (sync)
            {
                // Blocks the calling thread until the queued request completes. Example: with sync
                // true, L2CapCbfcEstablishConnection returns only after the request has completed;
                // with sync false it returns at once.
                request.WaitForCompletion();
            }
        }

        ///<summary>
        /// Response API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcSendConnectionResponse{Ttag}(object, BelmeRixCmdCbfcSendConnectionResponse, BelmeRixCommandRequestCallback{object, Ttag}, Ttag, bool)"/> for documentation.
        /// </summary>
        public void L2CapCbfcSendConnectionResponse<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendConnectionResponse info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync)
        {

            // A connection response has no reply event to decode, so the completion lambda
            // forwards result and error to Callback unchanged, and the callback's data type is
            // plain object.
            var request = new BelmeRixCbfcSendConnectionResponseRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (result, err) => { this.Callback(cb, result, err); },
                tagData,
                sync);

            // Same order as the other methods that take sync: hand the request off first, then
            // wait if asked.
            this.QueueRequest(request);

            // sync false leaves the caller free at once; any outcome arrives through cb.
            if (sync)
            {
                // Waiting here makes the connection response behave like a blocking call from the
                // caller's point of view.
                request.WaitForCompletion();
            }
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcSendFlowControlCredit{Ttag}(object, BelmeRixCmdCbfcSendFlowControlCredit, BelmeRixCommandRequestCallback{object, Ttag}, Ttag, bool)"/> for documentation.
        /// </summary>
        public void L2CapCbfcSendFlowControlCredit<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendFlowControlCredit info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync)
        {

            // Like connection responses, credit requests have no reply event to parse, so
            // completion goes straight to Callback.
            var request = new BelmeRixCbfcSendFlowControlCreditRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (result, err) => { this.Callback(cb, result, err); },
                tagData,
                sync);

            // The request is handed off before the optional wait below.
            this.QueueRequest(request);

            // Only a caller that passed sync true is held here.
            if (sync)
            {
                // The caller does not resume until the credit request has completed.
                request.WaitForCompletion();
            }
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcSendData{Ttag}(object, BelmeRixCmdCbfcSendData, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcDataWriteIndication, Ttag}, Ttag, bool)"/> for documentation.
        /// </summary>
        public void L2CapCbfcSendData<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendData info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb,
            Ttag tagData,
            bool sync)
        {

            // The reply to a data send is decoded as a data write indication, which is why cb is
            // typed on BelmeRixEvtCbfcDataWriteIndication.
            var request = new BelmeRixCbfcSendDataRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding is attempted only when the result carries a value.
                    if (result.IsValueValid)
                    {
                        // Offset 0: the indication is read from the start of the parameter
                        // payload.
                        int offset = 0;
                        BelmeRixEvtCbfcDataWriteIndication dat;
                        // parse_res records whether Create could build the indication from the
                        // payload; dat is assigned either way by the out contract.
                        bool parse_res = BelmeRixEvtCbfcDataWriteIndication.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                        // Parsed event, raw result, error and parse flag all go to
                        // ResponseDataCallback, which is handed cb and forms the path to it.
                        this.ResponseDataCallback(cb, dat, result, err, parse_res);
                    }
                    else
                    {
                        // Result without a value: forwarded as it is, with no decoding.
                        this.Callback(cb, result, err);
                    }
                },
                tagData,
                sync);

            // Handed off before the optional wait, in the same order as the other sends.
            this.QueueRequest(request);

            // Asynchronous callers return here and learn the result only through cb.
            if (sync)
            {
                // A synchronous data send blocks until the request completes.
                request.WaitForCompletion();
            }
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcSendDisconnect{Ttag}(object, BelmeRixCmdCbfcSendDisconnect, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcDisconnectConfirmation, Ttag}, Ttag, bool)"/> for documentation.
        /// </summary>
        public void L2CapCbfcSendDisconnect<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendDisconnect info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb,
            Ttag tagData,
            bool sync)
        {

            // Disconnect replies are decoded as a disconnect confirmation event before reaching
            // the caller.
            var request = new BelmeRixCbfcSendDisconnectRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only a result with a value has a payload to decode.
                    if (result.IsValueValid)
                    {
                        // Reading starts at the first byte of the payload.
                        int offset = 0;
                        BelmeRixEvtCbfcDisconnectConfirmation dat;
                        // The return value says whether the confirmation could be decoded; it is
                        // passed on, not acted on here.
                        bool parse_res = BelmeRixEvtCbfcDisconnectConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, out dat);
                        // Hands the confirmation together with the raw result, error and parse
                        // flag to the shared response-data path.
                        this.ResponseDataCallback(cb, dat, result, err, parse_res);
                    }
                    else
                    {
                        // No value to decode: the outcome goes to the plain callback path.
                        this.Callback(cb, result, err);
                    }
                },
                tagData,
                sync);

            // The request is queued before any wait, as in the other sends.
            this.QueueRequest(request);

            // Only sync true holds the caller here.
            if (sync)
            {
                // Blocks until the disconnect request has completed.
                request.WaitForCompletion();
            }
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.SendHostDisconnectNotification{Ttag}(object, BelmeRixCmdHostDisconnectNotification, BelmeRixCommandRequestCallback{object, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void SendHostDisconnectNotification<Ttag>(
            object sender, 
            BelmeRixCmdHostDisconnectNotification info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            // Delegates to an overload that takes only the command info and this.Channel; no
            // request object is built in this method.
            this.SendHostDisconnectNotification(
                info,
                this.Channel);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.HostTimedoutNotification{Ttag}(object, BelmeRixCmdHostTimedoutNotification, BelmeRixCommandRequestCallback{object, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void HostTimedoutNotification<Ttag>(
            object sender,
            BelmeRixCmdHostTimedoutNotification info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData)
        {
            // This constructor takes sender before info, the reverse of most request constructors
            // here. There is no reply event, so completion is forwarded to Callback.
            var request = new BelmeRixHostTimedoutNotification<Ttag>(
                sender,
                info,
                this,
                this.Channel,
                (result, err) => { this.Callback(cb, result, err); },
                tagData);

            // There is no sync option, so the method returns once the request is queued without
            // waiting for completion.
            this.QueueRequest(request);
        }

        ///<summary>
        /// API <see cref="IBelmeRixDongleSynchronizer.RegisterForMiscEventNotification{Ttag}(object, BelmeRixCmdRegisterForMiscEventNotification, BelmeRixCommandRequestCallback{BelmeRixEvtMiscNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterForMiscEventNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForMiscEventNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb,
            Ttag tagData)
        {
            // Registration requests take no sync flag; the lambda decodes each reply as a
            // miscellaneous event notification for cb.
            var request = new BelmeRixRegisterMiscEventNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // A reply without a value skips decoding and takes the else branch.
                    if (result.IsValueValid)
                    {
                        // index starts at 0 so the notification is decoded from the start of the
                        // payload.
                        var index = 0;

                        BelmeRixEvtMiscNotification notification;

                        // valid carries Create's outcome; notification is assigned even when it is
                        // false.
                        var valid = BelmeRixEvtMiscNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // The decoded notification and the valid flag go to ResponseDataCallback
                        // with the raw result and error.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Results without a value reach cb through the plain callback path.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued with no wait; the method always returns before any notification arrives.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterForScanStoppedNotification{Ttag}(object, BelmeRixCmdRegisterForScanStoppedNotification, BelmeRixCommandRequestCallback{BelmeRixEvtScanStoppedNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterForScanStoppedNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForScanStoppedNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb,
            Ttag tagData)
        {
            // Constructor arguments are sender then info here, unlike most request constructors in
            // this file. The reply is decoded as a scan-stopped notification.
            var request = new BelmeRixRegisterForScanStoppedNotificationRequest<Ttag>(
                sender,
                info,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding happens only for results that carry a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtScanStoppedNotification notification;

                        // Decodes from payload offset 0; valid records whether Create succeeded.
                        var valid = BelmeRixEvtScanStoppedNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Hands the scan-stopped notification and parse flag to the response-data
                        // path.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Without a value, result and error are forwarded unchanged.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Returns right after queueing; there is no blocking variant.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterForDisconnectNotification{Ttag}(object, BelmeRixCmdRegisterForDisconnectNotification, BelmeRixCommandRequestCallback{BelmeRixEvtConnectionTerminatedNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterForDisconnectNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForDisconnectNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb,
            Ttag tagData)
        {
            // Each reply is decoded as a connection terminated notification.
            var request = new BelmeRixRegisterForDisconnectNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only a valid value is decoded.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtConnectionTerminatedNotification notification;

                        // Decoding starts at the first payload byte; the moved index is not used
                        // afterwards.
                        var valid = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // The parse flag goes along with the notification instead of being checked
                        // here.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Fallback for results without a value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued without waiting.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterForPairingRequestReceivedNotification{Ttag}(object, BelmeRixCmdRegisterForPairingRequestNotification, BelmeRixCommandRequestCallback{BelmeRixEvtPairingRequestReceivedNotificaion, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public virtual void RegisterForPairingRequestReceivedNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForPairingRequestNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb,
            Ttag tagData)
        {
            // This method is virtual, so a derived class can change how the pairing request
            // registration is built and queued; this version follows the same queue-and-decode
            // pattern as the other registrations.
            var request = new BelmeRixRegisterForPairingRequestNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Payload decoding needs a result with a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtPairingRequestReceivedNotificaion notification;

                        // Decodes the pairing request notification from offset 0 of the parameter
                        // payload.
                        var valid = BelmeRixEvtPairingRequestReceivedNotificaion.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Notification, raw result, error and parse flag go to the shared
                        // response-data path.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Results without a value take the plain callback path.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Returns right after queueing; no sync option exists for registrations.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterForUpdateConnectionParametersNotification{Ttag}(object, BelmeRixCmdRegisterForUpdateConnectionParametersNotification, BelmeRixCommandRequestCallback{BelmeRixEvtUpdateConnectionParametersNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterForUpdateConnectionParametersNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForUpdateConnectionParametersNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as update connection parameters notifications.
            var request = new BelmeRixRegisterForUpdateConnectionParametersNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only a result with a value is decoded.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtUpdateConnectionParametersNotification notification;

                        // valid is false when Create could not build the notification from the
                        // payload.
                        var valid = BelmeRixEvtUpdateConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Passed on with the raw result and error so the parse outcome is not
                        // lost.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Forwards a result without a value as it is.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued; the method does not wait.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterForCurrentConnectionParametersNotification{Ttag}(object, BelmeRixCmdRegisterForCurrentConnectionParametersNotification, BelmeRixCommandRequestCallback{BelmeRixEvtCurrentConnectionParametersNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterForCurrentConnectionParametersNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCurrentConnectionParametersNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as current connection parameters notifications, the same way as
            // the update registration above.
            var request = new BelmeRixRegisterForCurrentConnectionParametersNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding is skipped unless the result carries a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCurrentConnectionParametersNotification notification;

                        // Reads the notification from the start of the payload.
                        var valid = BelmeRixEvtCurrentConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Hands the decoded notification and parse flag to ResponseDataCallback.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Plain callback path for results without a value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued without waiting for completion.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterCharacteristicValueNotification{Ttag}(object, BelmeRixCmdRegisterCharacteristicValueNotification, BelmeRixCommandRequestCallback{BelmeRixEvtCharacteristicValueNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterCharacteristicValueNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as characteristic value notifications.
            var request = new BelmeRixRegisterCharacteristicValueNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only results with a value are decoded.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCharacteristicValueNotification notification;

                        // Decodes from payload offset 0; valid reports Create's outcome.
                        var valid = BelmeRixEvtCharacteristicValueNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Notification, result, error and flag go to the response-data path.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Without a value, the outcome is forwarded unchanged.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Returns once queued.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.RegisterCharacteristicValueIndication{Ttag}(object, BelmeRixCmdRegisterCharacteristicValueIndication, BelmeRixCommandRequestCallback{BelmeRixEvtCharacteristicValueIndication, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void RegisterCharacteristicValueIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as characteristic value indications, the counterpart to the
            // notification registration above.
            var request = new BelmeRixRegisterCharacteristicValueIndicationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding requires a result with a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCharacteristicValueIndication notification;

                        // Reads the indication from the first payload byte.
                        var valid = BelmeRixEvtCharacteristicValueIndication.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // The parse flag is passed on rather than checked here.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Plain path for results without a value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued without waiting.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcRegisterForConnectionIndication{Ttag}(object, BelmeRixCmdRegisterForCbfcConnectionIndication, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcConnectionIndication, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void L2CapCbfcRegisterForConnectionIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcConnectionIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as L2CAP connection indications.
            var request = new BelmeRixRegisterForCbfcConnectionIndicationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only a valid value is decoded.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCbfcConnectionIndication notification;

                        // valid records whether the connection indication was decoded from offset
                        // 0.
                        var valid = BelmeRixEvtCbfcConnectionIndication.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Passes the indication and parse outcome to the response-data path.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Forwards results without a value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Returns once the request is queued.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcRegisterForDisconnectIndication{Ttag}(object, BelmeRixCmdRegisterForCbfcDisconnectIndication, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcDisconnectIndication, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void L2CapCbfcRegisterForDisconnectIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDisconnectIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as L2CAP disconnect indications.
            var request = new BelmeRixRegisterForCbfcDisconnectIndicationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding happens only when the result has a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCbfcDisconnectIndication notification;

                        // Decodes the disconnect indication from the start of the payload.
                        var valid = BelmeRixEvtCbfcDisconnectIndication.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Hands the indication, result, error and flag to ResponseDataCallback.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Fallback when there is no value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued without waiting.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcRegisterForDataReceivedNotifcation{Ttag}(object, BelmeRixCmdRegisterForCbfcDataReceivedNotification, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcDataReceivedNotification, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void L2CapCbfcRegisterForDataReceivedNotifcation<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDataReceivedNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as L2CAP data received notifications.
            var request = new BelmeRixRegisterForCbfcDataReceivedNotificationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Only results with a value carry a payload to decode.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCbfcDataReceivedNotification notification;

                        // Reads the notification from offset 0; valid holds Create's outcome.
                        var valid = BelmeRixEvtCbfcDataReceivedNotification.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Notification and parse flag go to the shared response-data path.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Results without a value are forwarded unchanged.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Returns once queued.
            this.QueueRequest(request);
        }

        ///<summary>
        /// Dongle API <see cref="IBelmeRixDongleSynchronizer.L2CapCbfcRegisterForRxCreditIndication{Ttag}(object, BelmeRixCmdRegisterForCbfcRxCreditIndication, BelmeRixCommandRequestCallback{BelmeRixEvtCbfcRxCreditIndication, Ttag}, Ttag)"/> for documentation.
        /// </summary>
        public void L2CapCbfcRegisterForRxCreditIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcRxCreditIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb,
            Ttag tagData)
        {
            // Replies are decoded as receive credit indications.
            var request = new BelmeRixRegisterForCbfcRxCreditIndicationRequest<Ttag>(
                info,
                sender,
                this,
                this.Channel,
                (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                {
                    // Decoding requires a result with a value.
                    if (result.IsValueValid)
                    {
                        var index = 0;

                        BelmeRixEvtCbfcRxCreditIndication notification;

                        // Decodes the credit indication from the first payload byte.
                        var valid = BelmeRixEvtCbfcRxCreditIndication.Create(result.Value.Value.ParamsPayload, ref index, out notification);

                        // Passes the indication, raw result, error and flag to
                        // ResponseDataCallback.
                        this.ResponseDataCallback(cb, notification, result, err, valid);
                    }
                    else
                    {
                        // Plain callback path when there is no value.
                        this.Callback(cb, result, err);
                    }
                },
                tagData);

            // Queued without waiting, like every other registration here.
            this.QueueRequest(request);
        }
        #endregion
    }
}
