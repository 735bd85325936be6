/*
 * Turns each dongle reply or notification into a call on a request callback, with one small
 * handler class per message kind. Each handler's OnResponse takes the raw command I/O result and
 * an error code and hands both to the owning SolviTra. Handlers for messages with a parameter
 * payload first check IsValueValid. They then decode ParamsPayload from offset zero into a typed
 * event value and pass that value, with the parse success flag, to Owner.ResponseDataCallback.
 * Handlers for messages with nothing to decode, and every result without a valid value, go through
 * Owner.Callback instead. Most handlers keep Owner and RequestCallback as public fields that must
 * be set before a response is delivered.
 */
using System;
using System.Runtime.CompilerServices;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Base.Colletions;

namespace RensaTor.DongleCommunicator
{
    public partial class SolviTra : ISolviTra, IBelmeRixDongleRequestManager, IBelmeRixDongleResponseManager, IDisposable
    {
        private sealed partial class ExchangeGattMtuSizeResponseHandler<Ttag>
        {
            /// <summary>
            /// Calls either ResponseDataCallback or Callback, never both: the first carries decoded
            /// data when the result holds a value, the second carries only the result and err.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // ParamsPayload is read only inside this branch, so a result without a valid value
                // never reaches the decoder.
                if (result.IsValueValid)
                {
                    // Decoding starts at the first byte of the payload. Create gets the offset by
                    // ref, and the position it leaves behind is not used afterwards.
                    int offset = 0;
                    // Starting from the default value means the callback still gets a defined
                    // value when Create returns false.
                    BelmeRixEvtExchangeGattMtuSizeRsp data = default(BelmeRixEvtExchangeGattMtuSizeRsp);
                    // The bool is not acted on here. It is forwarded so the callback can tell a
                    // decoded event from one Create could not decode.
                    bool parsed = BelmeRixEvtExchangeGattMtuSizeRsp.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    // err is forwarded as given even on this path, so the receiver, not this
                    // handler, decides how an error code combines with a decoded value.
                    Owner.ResponseDataCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag>(cb, data, result, err, parsed);
                    // Returning here keeps the fallback call below from reaching cb a second time
                    // for the same response.
                    return;
                }
                // Reached only when IsValueValid is false. The call is still typed with the event
                // type so both paths target the same callback signature.
                Owner.Callback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag>(cb, result, err);
            }
        }

        /// <summary>
        /// Reply handler for a GATT stop command. It decodes nothing, so its callback data type is
        /// object.
        /// </summary>
        private sealed class GattStopResponseHandler<Ttag>
        {
            /// <summary>
            /// The SolviTra through which the callback is invoked. If this is left null, OnResponse
            /// throws NullReferenceException.
            /// </summary>
            public SolviTra Owner;
            /// <summary>
            /// The callback the outcome is routed to. The Ttag carried by the result passes through
            /// unchanged.
            /// </summary>
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// Forwards result and err without checking IsValueValid, because this handler never
            /// reads the payload.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Same pass-through shape as the GATT stop handler, used for the reply to registering an
        /// L2CAP PSM.
        /// </summary>
        private sealed class L2CapRegisterPSMResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// Any payload in a valid result is ignored. Only the outcome and error code reach the
            /// callback.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Pass-through handler for the reply to unregistering an L2CAP PSM. The receiver judges
        /// success from result and err.
        /// </summary>
        private sealed class L2CapUnregisterPSMResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// Passes the result on without reading it, like the register handler, so the two
            /// replies arrive in the same form.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC connection confirmation into its event type before reporting it.
        /// </summary>
        private sealed class CbfcConnectionConfirmationHandler<Ttag>
        {
            public SolviTra Owner;
            /// <summary>
            /// Typed with the confirmation event, so the caller receives decoded fields rather than
            /// raw payload bytes.
            /// </summary>
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> RequestCallback;

            /// <summary>
            /// Same decode-or-fallback flow as the MTU handler: it decodes when the result has a
            /// value and otherwise reports result and err alone.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcConnectionConfirmation data = default(BelmeRixEvtCbfcConnectionConfirmation);
                    // If Create returns false, data still reaches the callback, and parsed being
                    // false marks it as not decoded.
                    bool parsed = BelmeRixEvtCbfcConnectionConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                // Without a valid value there is nothing to decode, so no event value is built on
                // this path.
                Owner.Callback<BelmeRixEvtCbfcConnectionConfirmation, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Pass-through handler for the reply to sending a CBFC connection response. Only the
        /// outcome is reported.
        /// </summary>
        private sealed class L2CapCbfcSendConnectionResponseResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// No payload is read, so a valid result and an invalid one take the same path to the
            /// callback.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Pass-through handler for the reply to sending flow control credits. Credit counts are
        /// not decoded here.
        /// </summary>
        private sealed class L2CapCbfcSendFlowControlCreditResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// Result and err go straight to Owner.Callback.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC data write indication into its event type.
        /// </summary>
        private sealed class CbfcDataWriteIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> RequestCallback;

            /// <summary>
            /// The decoded event reaches the callback only when the result holds a value, and the
            /// parse flag travels with it.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcDataWriteIndication data = default(BelmeRixEvtCbfcDataWriteIndication);
                    // The payload is read from offset zero. Any bytes Create does not consume are
                    // ignored, because the offset is not checked afterwards.
                    bool parsed = BelmeRixEvtCbfcDataWriteIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                // The fallback path for results without a value. The callback is still typed with
                // the write indication event.
                Owner.Callback<BelmeRixEvtCbfcDataWriteIndication, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC disconnect confirmation, the reply side of a disconnect.
        /// </summary>
        private sealed class CbfcDisconnectConfirmationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcDisconnectConfirmation data = default(BelmeRixEvtCbfcDisconnectConfirmation);
                    bool parsed = BelmeRixEvtCbfcDisconnectConfirmation.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    // The parse flag is passed along with err, so a payload that fails to decode
                    // is reported rather than dropped.
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Pass-through handler for the host timeout notification reply. It carries no decoded
        /// data, so the data type is object.
        /// </summary>
        private sealed class HostTimedoutNotificationResponseHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<object, Ttag> RequestCallback;

            /// <summary>
            /// The payload is not examined. The callback sees only the result and the error code.
            /// </summary>
            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                Owner.Callback<object, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a miscellaneous notification into its event type before reporting it.
        /// </summary>
        private sealed class MiscNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtMiscNotification data = default(BelmeRixEvtMiscNotification);
                    // Create fills data in place through ref. The returned flag, not the contents
                    // of data, tells whether decoding worked.
                    bool parsed = BelmeRixEvtMiscNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtMiscNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtMiscNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes the notification that a scan has stopped.
        /// </summary>
        private sealed class ScanStoppedNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // A notification without a valid value skips decoding and goes to the plain
                // callback below.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtScanStoppedNotification data = default(BelmeRixEvtScanStoppedNotification);
                    bool parsed = BelmeRixEvtScanStoppedNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtScanStoppedNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtScanStoppedNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes the notification that a connection was terminated.
        /// </summary>
        private sealed class ConnectionTerminatedNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtConnectionTerminatedNotification data = default(BelmeRixEvtConnectionTerminatedNotification);
                    // The event is built from ParamsPayload only, starting at its first byte.
                    bool parsed = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtConnectionTerminatedNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes the pairing request notification. The event type name is used as it stands.
        /// </summary>
        private sealed class PairingRequestReceivedNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // The decode path runs only for results with a value. Without one, the pairing
                // callback receives just result and err.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtPairingRequestReceivedNotificaion data = default(BelmeRixEvtPairingRequestReceivedNotificaion);
                    bool parsed = BelmeRixEvtPairingRequestReceivedNotificaion.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a notification carrying updated connection parameters.
        /// </summary>
        private sealed class UpdateConnectionParametersNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtUpdateConnectionParametersNotification data = default(BelmeRixEvtUpdateConnectionParametersNotification);
                    // The decoded parameters reach the callback through ResponseDataCallback
                    // together with the parse flag.
                    bool parsed = BelmeRixEvtUpdateConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a notification reporting the current connection parameters.
        /// </summary>
        private sealed class CurrentConnectionParametersNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCurrentConnectionParametersNotification data = default(BelmeRixEvtCurrentConnectionParametersNotification);
                    // The same offset-zero decode as the update handler, so both parameter
                    // notifications reach their callbacks in the same way.
                    bool parsed = BelmeRixEvtCurrentConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a characteristic value notification into its event type.
        /// </summary>
        private sealed class CharacteristicValueNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                // Only a result with a value is decoded. Otherwise the plain callback below runs
                // with the event type as its data type.
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCharacteristicValueNotification data = default(BelmeRixEvtCharacteristicValueNotification);
                    bool parsed = BelmeRixEvtCharacteristicValueNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCharacteristicValueNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCharacteristicValueNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a characteristic value indication. It is kept separate from the notification
        /// handler so each reaches its own callback type.
        /// </summary>
        private sealed class CharacteristicValueIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCharacteristicValueIndication data = default(BelmeRixEvtCharacteristicValueIndication);
                    // Whether decoding succeeds is reported through the parse flag rather than
                    // acted on here.
                    bool parsed = BelmeRixEvtCharacteristicValueIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCharacteristicValueIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCharacteristicValueIndication, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC connection indication, the incoming counterpart of the connection
        /// confirmation.
        /// </summary>
        private sealed class CbfcConnectionIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcConnectionIndication data = default(BelmeRixEvtCbfcConnectionIndication);
                    // The offset starts at zero here as in every decoding handler, so each event
                    // is read from the start of its own payload.
                    bool parsed = BelmeRixEvtCbfcConnectionIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcConnectionIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCbfcConnectionIndication, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC disconnect indication, the incoming counterpart of the disconnect
        /// confirmation.
        /// </summary>
        private sealed class CbfcDisconnectIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcDisconnectIndication data = default(BelmeRixEvtCbfcDisconnectIndication);
                    // The decoded event and the parse flag are handed over together, and the
                    // handler keeps no state between calls.
                    bool parsed = BelmeRixEvtCbfcDisconnectIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCbfcDisconnectIndication, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a notification that CBFC data was received.
        /// </summary>
        private sealed class CbfcDataReceivedNotificationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcDataReceivedNotification data = default(BelmeRixEvtCbfcDataReceivedNotification);
                    // The payload is decoded into the data-received event before anything reaches
                    // the callback.
                    bool parsed = BelmeRixEvtCbfcDataReceivedNotification.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC receive credit indication into its event type.
        /// </summary>
        private sealed class CbfcRxCreditIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcRxCreditIndication data = default(BelmeRixEvtCbfcRxCreditIndication);
                    // Create reads the credit indication payload from offset zero. Its bool result
                    // is forwarded as parsed.
                    bool parsed = BelmeRixEvtCbfcRxCreditIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                Owner.Callback<BelmeRixEvtCbfcRxCreditIndication, Ttag>(RequestCallback, result, err);
            }
        }

        /// <summary>
        /// Decodes a CBFC transmit credit indication, the transmit-side twin of the receive credit
        /// handler.
        /// </summary>
        private sealed class CbfcTxCreditIndicationHandler<Ttag>
        {
            public SolviTra Owner;
            public BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> RequestCallback;

            public void OnResponse(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
            {
                if (result.IsValueValid)
                {
                    int offset = 0;
                    BelmeRixEvtCbfcTxCreditIndication data = default(BelmeRixEvtCbfcTxCreditIndication);
                    // The same decode as the receive credit handler, applied to the transmit
                    // credit event type.
                    bool parsed = BelmeRixEvtCbfcTxCreditIndication.Create(result.Value.Value.ParamsPayload, ref offset, ref data);
                    Owner.ResponseDataCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag>(RequestCallback, data, result, err, parsed);
                    return;
                }
                // Results without a value reach the transmit credit callback with no event
                // decoded.
                Owner.Callback<BelmeRixEvtCbfcTxCreditIndication, Ttag>(RequestCallback, result, err);
            }
        }
    }
}
