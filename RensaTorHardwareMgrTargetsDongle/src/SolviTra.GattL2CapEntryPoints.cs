/*
 * Exposes this partial class's GAP, security manager, GATT client, GATT server and L2CAP entry
 * points. Most public methods take a sender, a command info object, a typed callback and a caller
 * tag, and pass them unchanged to a five-argument overload with a trailing false. Six registration
 * methods work differently: each builds a request object bound to this.Channel and hands it to
 * this.ChannelMgr's queue. The request's completion lambda is the only place the caller's callback
 * runs. The lambda parses the event from the response payload, logs it through this.CmdLogger, and
 * returns either the parsed event or the error together with the original tag data and request
 * state.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
	public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
	{
        #region ISolviTraGap

        /// <summary>
        /// Returns as soon as the request is queued, with no result of its own. The caller receives
        /// the parsed connection-parameter event, or an error, later through cb. The caller's
        /// tagData is carried inside the request and handed back in every result.
        /// </summary>
        public void RegisterForCurrentConnectionParametersNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCurrentConnectionParametersNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb, 
            Ttag tagData)
        {
            // The completion lambda captures both this and cb. It uses this.CmdLogger and the
            // caller's callback when the request completes, so neither can be released while the
            // request is still queued.
            BelmeRixRegisterForCurrentConnectionParametersNotificationRequest<Ttag> req = 
                new BelmeRixRegisterForCurrentConnectionParametersNotificationRequest<Ttag>(info, sender, this.Channel, 
                (result, err)=> 
                {
                    // result.Value.Value is only read when IsValueValid is true. If the flag is
                    // false, the else branch reports err and never touches the payload.
                    if(result.IsValueValid)
                    {
                        // i is the read offset into ParamsPayload and starts at 0, so parsing
                        // begins at the first payload byte. Create takes it by ref and may move it
                        // forward, but its final value is not used.
                        int i = 0;
                        BelmeRixEvtCurrentConnectionParametersNotification connParam;
                        bool parsed = 
                            BelmeRixEvtCurrentConnectionParametersNotification.Create(
                            result.Value.Value.ParamsPayload, 
                            ref i, 
                            out connParam);
                        // Here the parsed event and the raw bytes are logged only when Create
                        // succeeds. A payload that fails to parse reaches the caller as a format
                        // error and leaves no log entry from this method.
                        if(parsed)
                        {
                            this.CmdLogger.Log(connParam);
                            this.CmdLogger.LogRawBytes(result.Value.Value);
                            // Builds the success result from the parsed event plus the incoming
                            // TagData and RequestState, so the caller can match it to its
                            // registration. The err value from the completion is passed through
                            // alongside it.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(connParam, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            // A payload that is valid but cannot be parsed does not call cb
                            // directly. The transport channel's helper is given cb and the raw
                            // result and reports the invalid response format itself.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        // The error result carries err in place of an event, but keeps TagData and
                        // RequestState so the caller can still tell which registration failed.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCurrentConnectionParametersNotification, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                }, 
                tagData);
            // Queuing is the last step, after the request exists with its completion lambda
            // already set. Moving this call earlier would not compile, because req would not exist
            // yet.
            this.ChannelMgr.QueueRequest(req);
        }

        #endregion

        #region ISolviTraSecurityManager

        /// <summary>
        /// Uses the same pattern as the GATT and L2CAP forwarders below: every argument passes
        /// through unchanged to the five-argument overload, with false added last. The event type
        /// in cb fixes which response type the caller receives.
        /// </summary>
        public void GetPeerDeviceSecurityKeys<Ttag>(
            object sender,
            BelmeRixCmdGetPeerDeviceSecurityKeys info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, 
            Ttag tagData)
        {
            GetPeerDeviceSecurityKeys(sender, info, cb, tagData, false);
        }

        #endregion

        #region ISolviTraGattClient

        /// <summary>
        /// The callback is typed on a result-progress event rather than a single response event.
        /// sender, info, cb and tagData reach the overload as given, and false is the only value
        /// added.
        /// </summary>
        public void DiscoverAllPrimaryServices<Ttag>(
            object sender, 
            BelmeRixCmdDiscoverAllPrimaryServices info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            DiscoverAllPrimaryServices<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Matches the forwarder above except for the info and progress types. The UUID to search
        /// for travels inside info, which is passed through untouched.
        /// </summary>
        public void DiscoverPrimaryServicesByUUID<Ttag>(
            object sender, 
            BelmeRixCmdDiscoverPrimaryServicesByUUID info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            DiscoverPrimaryServicesByUUID<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards with false as the trailing argument. Results come back typed as the
        /// included-services progress event, together with the caller's tagData.
        /// </summary>
        public void FindIncludedServices<Ttag>(
            object sender, 
            BelmeRixCmdFindIncludedServices info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            FindIncludedServices<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards unchanged to the overload with false. cb expects the all-characteristics
        /// progress event type.
        /// </summary>
        public void DiscoverAllCharacteristics<Ttag>(
            object sender, 
            BelmeRixCmdDiscoverAllCharacteristics info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            DiscoverAllCharacteristics<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards unchanged to the overload with false. The UUID filter, if any, lives in info
        /// and is not inspected here.
        /// </summary>
        public void DiscoverCharacteristicsByUUID<Ttag>(
            object sender, 
            BelmeRixCmdDiscoverCharacteristicsByUUID info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            DiscoverCharacteristicsByUUID<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards unchanged to the overload with false. Descriptor discovery results arrive
        /// through cb as the descriptors progress event type.
        /// </summary>
        public void DiscoverAllCharacteristicDescriptors<Ttag>(
            object sender, 
            BelmeRixCmdDiscoverAllCharacteristicDescriptors info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, 
            Ttag tagData)
        {
            DiscoverAllCharacteristicDescriptors<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. The caller's callback is typed on the read-response
        /// event, so the value read is delivered through cb rather than returned.
        /// </summary>
        public void ReadCharacteristicValue<Ttag>(
            object sender, 
            BelmeRixCmdReadCharacteristicValue info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadCharacteristicValue<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. Nothing in info is checked in this method, so any
        /// validation happens in the overload or below it.
        /// </summary>
        public void ReadUsingCharacteristicUUID<Ttag>(
            object sender, 
            BelmeRixCmdReadUsingCharacteristicUUID info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadUsingCharacteristicUUID<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. The long-read response type in cb is the only
        /// difference from the plain read forwarder.
        /// </summary>
        public void ReadLongCharacteristicValue<Ttag>(
            object sender, 
            BelmeRixCmdReadLongCharacteristicValue info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadLongCharacteristicValue<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. cb's event type is
        /// ReadMultipleCharacteristicsValueRsp, with "Characteristics" in the plural, unlike the
        /// method and command names.
        /// </summary>
        public void ReadMultipleCharacteristicValues<Ttag>(
            object sender, 
            BelmeRixCmdReadMultipleCharacteristicValues info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadMultipleCharacteristicValues<Ttag>(sender, info, cb, tagData, false);
        }
        
        /// <summary>
        /// The callback's value type is object, so callers of this write receive no typed event.
        /// Completion and errors still arrive through cb with the caller's tag.
        /// </summary>
        public void WriteCharacteristicValueWithoutResponse<Ttag>(
            object sender, 
            BelmeRixCmdWriteCharacteristicValueWithoutResponse info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            WriteCharacteristicValueWithoutResponse<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. Like the other write forwarders, cb is typed on
        /// object rather than a response event.
        /// </summary>
        public void WriteCharacteristicValue<Ttag>(
            object sender, 
            BelmeRixCmdWriteCharacteristicValue info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            WriteCharacteristicValue<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. Any splitting of a long value would have to happen
        /// past this method, because the value is passed through untouched.
        /// </summary>
        public void WriteLongCharacteristicValue<Ttag>(
            object sender, 
            BelmeRixCmdWriteLongCharacteristicValue info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            WriteLongCharacteristicValue<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. The callback's value type is object, like the other
        /// write operations in this region.
        /// </summary>
        public void ReliableCharacteristicValueWrites<Ttag>(
            object sender, 
            BelmeRixCmdReliableCharacteristicValueWrites info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            ReliableCharacteristicValueWrites<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. The descriptor read response type in cb determines
        /// what the caller receives.
        /// </summary>
        public void ReadCharacteristicDescriptor<Ttag>(
            object sender, 
            BelmeRixCmdReadCharacteristicDescriptor info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadCharacteristicDescriptor<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. This is the long-read counterpart of the descriptor
        /// read above, and differs only in its info and response types.
        /// </summary>
        public void ReadLongCharacteristicDescriptor<Ttag>(
            object sender, 
            BelmeRixCmdReadLongCharacteristicDescriptor info, 
            BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, 
            Ttag tagData)
        {
            ReadLongCharacteristicDescriptor<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false. cb is typed on object, so the write reports only
        /// completion or error.
        /// </summary>
        public void WriteCharacteristicDescriptor<Ttag>(
            object sender, 
            BelmeRixCmdWriteCharacteristicDescriptor info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            WriteCharacteristicDescriptor<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the overload with false, passing the long descriptor write command through
        /// unchanged.
        /// </summary>
        public void WriteLongCharacteristicDescriptor<Ttag>(
            object sender, 
            BelmeRixCmdWriteLongCharacteristicDescriptor info, 
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            WriteLongCharacteristicDescriptor<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Registers for characteristic value notifications through the same request-and-lambda
        /// pattern as the connection-parameter registration. One difference is noted where the
        /// logging happens.
        /// </summary>
        public void RegisterCharacteristicValueNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb, 
            Ttag tagData)
        {
            BelmeRixRegisterCharacteristicValueNotificationRequest<Ttag> req = 
                new BelmeRixRegisterCharacteristicValueNotificationRequest<Ttag>(info, sender, this.Channel, 
                (result, err)=> 
                {
                    if(result.IsValueValid)
                    {
                        // The parse starts at offset 0 of ParamsPayload. The offset left in i
                        // after Create returns is discarded.
                        int i = 0;
                        BelmeRixEvtCharacteristicValueNotification notification;
                        bool parsed = 
                            BelmeRixEvtCharacteristicValueNotification.Create(
                            result.Value.Value.ParamsPayload, 
                            ref i, 
                            out notification);
                        // Logging here runs before the parse check. The event variable and the raw
                        // bytes are therefore logged whether or not Create succeeded, unlike the
                        // connection-parameter handler, which logs only after a successful parse.
                        this.CmdLogger.Log(notification);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if(parsed)
                        {
                            // On a successful parse, the notification goes to cb together with the
                            // original tag data and request state, plus err as received.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, Ttag>(notification, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            // A failed parse goes through the transport channel's shared
                            // format-error helper, so the caller sees the same kind of error that
                            // other registrations report for malformed payloads.
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        // When no valid value is present, cb receives err with the caller's tag
                        // and request state, and the payload is left unread.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueNotification, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                }, 
                tagData);
            this.ChannelMgr.QueueRequest(req);
        }

        /// <summary>
        /// The indication registration is structurally identical to the notification registration
        /// above. Only the request, command and event types differ.
        /// </summary>
        public void RegisterCharacteristicValueIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> cb, 
            Ttag tagData)
        {
            BelmeRixRegisterCharacteristicValueIndicationRequest<Ttag> req = 
                new BelmeRixRegisterCharacteristicValueIndicationRequest<Ttag>(info, sender, this.Channel, 
                (result, err)=> 
                {
                    if(result.IsValueValid)
                    {
                        int i = 0;
                        // Although this local is named notification, it holds the indication event
                        // type that Create produces.
                        BelmeRixEvtCharacteristicValueIndication notification;
                        bool parsed = 
                            BelmeRixEvtCharacteristicValueIndication.Create(
                            result.Value.Value.ParamsPayload, 
                            ref i, 
                            out notification);
                        // As in the notification handler, the event and raw bytes are logged
                        // before parsed is checked, so a failed parse is still logged.
                        this.CmdLogger.Log(notification);
                        this.CmdLogger.LogRawBytes(result.Value.Value);
                        if(parsed)
                        {
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, Ttag>(notification, result.TagData, result.RequestState), err);
                        }
                        else
                        {
                            BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                        }
                    }
                    else
                    {
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCharacteristicValueIndication, Ttag>(err, result.TagData, result.RequestState), err);
                    }
                }, 
                tagData);
            // The request is queued once it is fully built. All later results reach the caller
            // only through the lambda passed in above.
            this.ChannelMgr.QueueRequest(req);
		}
        
        #endregion

        #region ISolviTraGattServer

        /// <summary>
        /// Forwards to the overload with false. The negotiated size comes back to the caller inside
        /// the ExchangeGattMtuSizeRsp event delivered through cb.
        /// </summary>
        public void ExchangeGattMtuSize<Ttag>(
            object sender,
            BelmeRixCmdExchangeGattMtuSize info,
            BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, 
            Ttag tagData)
        {
            ExchangeGattMtuSize<Ttag>(sender, info, cb, tagData, false);
		}

        /// <summary>
        /// Forwards to the overload with false. cb is typed on object, so stopping reports only
        /// completion or error.
        /// </summary>
        public void GattStop<Ttag>(
            object sender,
            BelmeRixCmdGattStop info,
            BelmeRixCommandRequestCallback<object, Ttag> cb, 
            Ttag tagData)
        {
            GattStop<Ttag>(sender, info, cb, tagData, false);
		}

        #endregion

        #region ISolviTraL2Cap

        /// <summary>
        /// This and the following L2CAP forwarders pass all four arguments unchanged to the
        /// five-argument overloads, adding false as the last argument.
        /// </summary>
        public void L2CapRegisterPSM<Ttag>(
                object sender,
                BelmeRixCmdRegisterPsm info,
                BelmeRixCommandRequestCallback<object, Ttag> cb,
                Ttag tagData)

        {
            // No argument is altered before forwarding, so the PSM value carried in info is not
            // checked here.
            L2CapRegisterPSM<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapUnregisterPSM<Ttag>(
            object sender,
            BelmeRixCmdUnregisterPsm info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData)
        {
            // Forwards the unregister command unchanged, with false.
            L2CapUnregisterPSM<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// The callback is typed on the connection-confirmation event, so the outcome of
        /// establishing the channel is delivered through cb.
        /// </summary>
        public void L2CapCbfcEstablishConnection<Ttag>(
            object sender,
            BelmeRixCmdCbfcEstablishConnection info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb,
            Ttag tagData)
        {
            L2CapCbfcEstablishConnection<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapCbfcSendConnectionResponse<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendConnectionResponse info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData)
        {
            // Forwards the connection-response command unchanged. cb is typed on object.
            L2CapCbfcSendConnectionResponse<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapCbfcSendFlowControlCredit<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendFlowControlCredit info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData)
        {
            // Forwards the flow-control credit command unchanged. cb is typed on object and
            // carries no typed event.
            L2CapCbfcSendFlowControlCredit<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapCbfcSendData<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendData info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb,
            Ttag tagData)
        {
            // The callback for sending data is typed on a data-write indication event rather than
            // object.
            L2CapCbfcSendData<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapCbfcSendDisconnect<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendDisconnect info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb,
            Ttag tagData)
        {
            // The disconnect result reaches the caller as a disconnect-confirmation event through
            // cb.
            L2CapCbfcSendDisconnect<Ttag>(sender, info, cb, tagData, false);
        }

        public void L2CapCbfcGetL2CapLimits<Ttag>(
                object sender,
                BelmeRixCmdCbfcGetL2CapLimits info,
                BelmeRixCommandRequestCallback<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> cb,
                Ttag tagData)
        {
            // Forwards the limits query with false. The limits themselves arrive in the
            // GetL2CapLimitsRsp event passed to cb.
            L2CapCbfcGetL2CapLimits<Ttag>(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Registers for incoming CBFC connection indications through the same request-and-lambda
        /// pattern, queued on ChannelMgr.
        /// </summary>
        public void L2CapCbfcRegisterForConnectionIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcConnectionIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb,
            Ttag tagData)
        {
            BelmeRixRegisterForCbfcConnectionIndicationRequest<Ttag> req =
                new BelmeRixRegisterForCbfcConnectionIndicationRequest<Ttag>(info, sender, this.Channel,
               (result, err) =>
               {
                   if (result.IsValueValid)
                   {
                       // The read offset starts at 0 and is passed by ref into Create. Its value
                       // after the call is ignored.
                       int i = 0;
                       BelmeRixEvtCbfcConnectionIndication resp;
                       bool parsed =
                           BelmeRixEvtCbfcConnectionIndication.Create(
                           result.Value.Value.ParamsPayload,
                           ref i,
                           out resp);
                       // The event and raw bytes are logged before the parse result is checked, so
                       // a malformed payload is logged too.
                       this.CmdLogger.Log(resp);
                       this.CmdLogger.LogRawBytes(result.Value.Value);
                       if (parsed)
                       {
                           cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionIndication, Ttag>(resp, result.TagData, result.RequestState), err);
                       }
                       else
                       {
                           // A malformed payload goes to the shared transport-channel error helper
                           // instead of a direct cb call.
                           BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                       }
                   }
                   else
                   {
                       // An invalid value yields an error result that keeps TagData and
                       // RequestState for correlation.
                       cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcConnectionIndication, Ttag>(err, result.TagData, result.RequestState), err);
                   }
               },
               tagData);
            this.ChannelMgr.QueueRequest(req);
        }

        /// <summary>
        /// The disconnect-indication registration follows the same pattern as the
        /// connection-indication registration above, with only the types changed.
        /// </summary>
        public void L2CapCbfcRegisterForDisconnectIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDisconnectIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb,
            Ttag tagData)
        {
            BelmeRixRegisterForCbfcDisconnectIndicationRequest<Ttag> req =
                new BelmeRixRegisterForCbfcDisconnectIndicationRequest<Ttag>(info, sender, this.Channel,
               (result, err) =>
               {
                   if (result.IsValueValid)
                   {
                       int i = 0;
                       BelmeRixEvtCbfcDisconnectIndication resp;
                       bool parsed =
                           BelmeRixEvtCbfcDisconnectIndication.Create(
                           result.Value.Value.ParamsPayload,
                           ref i,
                           out resp);
                       // Logging happens before the parsed check, so both successful and failed
                       // parses are logged.
                       this.CmdLogger.Log(resp);
                       this.CmdLogger.LogRawBytes(result.Value.Value);
                       if (parsed)
                       {
                           cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectIndication, Ttag>(resp, result.TagData, result.RequestState), err);
                       }
                       else
                       {
                           BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                       }
                   }
                   else
                   {
                       // When IsValueValid is false, the callback gets err with the caller's tag,
                       // and the payload is not parsed.
                       cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectIndication, Ttag>(err, result.TagData, result.RequestState), err);
                   }
               },
               tagData);
            this.ChannelMgr.QueueRequest(req);
        }

        /// <summary>
        /// Registers for received-data notifications through the same request-and-lambda shape as
        /// the other CBFC registrations.
        /// </summary>
        public void L2CapCbfcRegisterForDataReceivedNotifcation<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDataReceivedNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb,
            Ttag tagData)
        {
            BelmeRixRegisterForCbfcDataReceivedNotificationRequest<Ttag> req =
                new BelmeRixRegisterForCbfcDataReceivedNotificationRequest<Ttag>(info, sender, this.Channel,
               (result, err) =>
               {
                   if (result.IsValueValid)
                   {
                       int i = 0;
                       BelmeRixEvtCbfcDataReceivedNotification resp;
                       bool parsed =
                           BelmeRixEvtCbfcDataReceivedNotification.Create(
                           result.Value.Value.ParamsPayload,
                           ref i,
                           out resp);
                       // The data event and raw bytes are logged before parsed is checked, so even
                       // a failed parse is logged.
                       this.CmdLogger.Log(resp);
                       this.CmdLogger.LogRawBytes(result.Value.Value);
                       if (parsed)
                       {
                           cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(resp, result.TagData, result.RequestState), err);
                       }
                       else
                       {
                           // On a parse failure, the shared helper reports an invalid response
                           // format to cb, using the raw result.
                           BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                       }
                   }
                   else
                   {
                       cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataReceivedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                   }
               },
               tagData);
            // Queuing hands the request to ChannelMgr. This method returns before any data
            // notification is delivered.
            this.ChannelMgr.QueueRequest(req);
        }

        /// <summary>
        /// Registers for receive-credit indications, following the same flow as the three
        /// registrations above it.
        /// </summary>
        public void L2CapCbfcRegisterForRxCreditIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcRxCreditIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb,
            Ttag tagData)
        {
            BelmeRixRegisterForCbfcRxCreditIndicationRequest<Ttag> req =
                new BelmeRixRegisterForCbfcRxCreditIndicationRequest<Ttag>(info, sender, this.Channel,
               (result, err) =>
               {
                   if (result.IsValueValid)
                   {
                       // Parsing begins at offset 0 of ParamsPayload. Create may advance i, but
                       // the new value is not used.
                       int i = 0;
                       BelmeRixEvtCbfcRxCreditIndication resp;
                       bool parsed =
                           BelmeRixEvtCbfcRxCreditIndication.Create(
                           result.Value.Value.ParamsPayload,
                           ref i,
                           out resp);
                       this.CmdLogger.Log(resp);
                       this.CmdLogger.LogRawBytes(result.Value.Value);
                       if (parsed)
                       {
                           // A successful parse delivers the credit event to cb with the original
                           // tag data and request state.
                           cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcRxCreditIndication, Ttag>(resp, result.TagData, result.RequestState), err);
                       }
                       else
                       {
                           BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError(cb, result);
                       }
                   }
                   else
                   {
                       cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcRxCreditIndication, Ttag>(err, result.TagData, result.RequestState), err);
                   }
               },
               tagData);
            // This is the last step. The request is queued only after its completion lambda is
            // attached, so every later result goes through it.
            this.ChannelMgr.QueueRequest(req);
        }
        #endregion
    }
}
