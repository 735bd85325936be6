/*
 * Adapts raw dongle events into typed event objects for callers of SolviTra. Each method hands
 * m_targetCommunicator an anonymous callback. When the underlying receive fires with a
 * BelmeRixResponseData result, that callback parses its ParamsPayload with the event type's
 * Create, logs the parsed event and raw bytes through CmdLogger, and calls the caller's cb with
 * the parsed event plus the original TagData and RequestState. An invalid raw result reaches cb as
 * a result built from err, and a failed parse goes to
 * BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Log;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region IBelmeRixTargetCommunicator Members - Callback event declerations

        /// <summary>
        /// Raw link-loss events are decoded as a current-connection-parameters notification. Unlike
        /// the other methods here, logging happens only after Create succeeds, so a failed parse
        /// logs nothing before the format error is reported.
        /// </summary>
        public void BeginReceiveLinkLossAlert<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveLinkLossAlert(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                    {
                        // IsValueValid gates every access to result.Value; when it is false no
                        // parsing is attempted and the caller receives err.
                        if (result.IsValueValid)
                        {
                            // Create takes retLenInBytes by ref, starting at 0; its value
                            // afterwards is not read here.
                            int retLenInBytes = 0;
                            BelmeRixEvtCurrentConnectionParametersNotification eventData;

                            // result.Value.Value is the response data itself: its ParamsPayload is
                            // what gets parsed, and the whole of it is what LogRawBytes records.
                            if (BelmeRixEvtCurrentConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData))
                            {
                                /* Log the command */
                                CmdLogger.Log(eventData);

                                /* Log raw bytes */
                                CmdLogger.LogRawBytes(result.Value.Value);

                                /* Reply with parsed event to the caller */
                                cb( new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(eventData, result.TagData, result.RequestState), err);
                            }
                            else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                        else cb(new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(err, result.TagData, result.RequestState), err);
                    }
            );
        }


        /// <summary>
        /// This overload and the next one subscribe to the same underlying
        /// BeginReceiveBlpsMeasScanRefresh; only the type of cb selects whether the payload is
        /// decoded as a characteristic-value notification or indication.
        /// </summary>
        public void BeginReceiveBlpsMeasScanRefresh<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveBlpsMeasScanRefresh(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    if (result.IsValueValid) {
                        int retLenInBytes = 0;
                        BelmeRixEvtCharacteristicValueNotification eventData;
                        // The parse outcome is held in bParsingStatus so that both log calls run
                        // before it is tested; they execute whether or not Create succeeded.
                        bool bParsingStatus = BelmeRixEvtCharacteristicValueNotification.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        // Only a successful parse reaches the caller as data; a failed one is
                        // passed with the original untyped result to
                        // ReportInvalidResponseFormatError.
                        if ( bParsingStatus ) {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// Indication variant: same flow and same underlying receive as the notification overload
        /// above, differing only in the event type that Create builds and cb receives.
        /// </summary>
        public void BeginReceiveBlpsMeasScanRefresh<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveBlpsMeasScanRefresh(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCharacteristicValueIndication eventData;
                        bool bParsingStatus = BelmeRixEvtCharacteristicValueIndication.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        // The indication is forwarded with err as the second argument even on
                        // success, the same err the underlying receive supplied.
                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// CBFC connection indications follow the log-then-check order: the parsed event and raw
        /// bytes are both logged before bParsingStatus decides between forwarding and a format
        /// error.
        /// </summary>
        public void BeginReceiveCbfcConnectionIndication<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveCbfcConnectionIndication(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCbfcConnectionIndication eventData;
                        bool bParsingStatus = BelmeRixEvtCbfcConnectionIndication.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionIndication, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// Disconnect indications use the same adapter shape; only the event type given to Create
        /// and to the result constructor changes.
        /// </summary>
        public void BeginReceiveCbfcDisconnectIndication<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveCbfcDisconnectIndication(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    // A false IsValueValid skips parsing entirely, so Create is only called on
                    // results whose Value can be read.
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCbfcDisconnectIndication eventData;
                        bool bParsingStatus = BelmeRixEvtCbfcDisconnectIndication.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectIndication, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// Data-received notifications: the payload is decoded by
        /// BelmeRixEvtCbfcDataReceivedNotification.Create, and the raw response is logged alongside
        /// the parsed event.
        /// </summary>
        public void BeginReceiveCbfcDataReceived<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveCbfcDataReceived(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    // When IsValueValid is false, the else branch builds the result from err, so
                    // cb sees the error together with the original TagData and RequestState.
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCbfcDataReceivedNotification eventData;
                        bool bParsingStatus = BelmeRixEvtCbfcDataReceivedNotification.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// Receive-credit indications; the adapter passes tag and request state on unchanged, so a
        /// caller's context survives the asynchronous hop.
        /// </summary>
        public void BeginReceiveCbfcRxCreditIndication<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveCbfcRxCreditIndication(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCbfcRxCreditIndication eventData;
                        // retLenInBytes is declared inside the callback, so it starts again at 0
                        // for every event received.
                        bool bParsingStatus = BelmeRixEvtCbfcRxCreditIndication.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcRxCreditIndication, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcRxCreditIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        /// <summary>
        /// Transmit-credit indications, the last adapter; as in every method here, an invalid
        /// underlying result becomes an error result for cb, with the same err passed alongside.
        /// </summary>
        public void BeginReceiveCbfcTxCreditIndication<Ttag>(BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb)
        {
            m_targetCommunicator.BeginReceiveCbfcTxCreditIndication(
                delegate(BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err)
                {
                    if (result.IsValueValid)
                    {
                        int retLenInBytes = 0;
                        BelmeRixEvtCbfcTxCreditIndication eventData;
                        bool bParsingStatus = BelmeRixEvtCbfcTxCreditIndication.Create(result.Value.Value.ParamsPayload, ref retLenInBytes, out eventData);

                        /* Log the command */
                        CmdLogger.Log(eventData);

                        /* Log raw bytes */
                        CmdLogger.LogRawBytes(result.Value.Value);

                        // Either cb is called here or the result goes to
                        // ReportInvalidResponseFormatError, never both.
                        if (bParsingStatus)
                        {
                            /* Reply with parsed event to the caller */
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcTxCreditIndication, Ttag>(eventData, result.TagData, result.RequestState), err);
                        }
                        else BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                    }
                    else cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcTxCreditIndication, Ttag>(err, result.TagData, result.RequestState), err);
                }
            );
        }

        #endregion IBelmeRixTargetCommunicator Members
    }
}
