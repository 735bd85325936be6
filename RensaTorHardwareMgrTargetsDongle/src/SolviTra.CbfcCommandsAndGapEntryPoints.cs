/*
 * Implements the dongle side of the target communicator by turning each command into a queued
 * request on the shared Channel and ChannelMgr. A method either builds a request itself or
 * forwards to an overload with one more bool argument, always passing false. Each built request
 * gets a lambda that turns the raw BelmeRixResponseData result into the typed result the caller's
 * callback expects, keeping the tag data and request state. The parsing handlers decode
 * ParamsPayload from offset 0 with the event type's Create. A good parse reaches cb as a value, a
 * bad parse goes through ReportInvalidResponseFormatError, and a result without a valid value
 * reaches cb with only err.
 */
using System.Management;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Utils;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public partial class SolviTra : ISolviTra, IBelmeRixTargetCommunicator
    {
        #region IBelmeRixTargetCommunicator Members

        /// <summary>
        /// Sends CBFC data and reports only the outcome. The lambda never reads result.Value, so cb
        /// always gets an error-only result built from err, result.TagData and result.RequestState.
        /// cb must be non-null because the lambda calls it unconditionally.
        /// </summary>
        public void L2CapCbfcSendData<Ttag>(object sender, BelmeRixCmdCbfcSendData info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb, Ttag tagData, bool sync)
        {
            // Constructor order for this request is info, sender, channel, callback, tagData,
            // sync. The Channel is cast to IBelmeRixTransportChannel to match this constructor.
            BelmeRixCbfcSendDataRequest<Ttag> request = new BelmeRixCbfcSendDataRequest<Ttag>
                (
                    info,
                    sender,
                    (IBelmeRixTransportChannel)Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // Re-wraps the raw result under the write-indication type without decoding
                        // any payload, so a caller that needs response bytes cannot get them from
                        // this result.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDataWriteIndication, Ttag>(err, result.TagData, result.RequestState), err);
                    },
                    tagData,
                    sync
                );

            // Queuing happens before the optional wait, so a synchronous caller blocks on a
            // request that is already in ChannelMgr. With sync false the method returns right
            // after queuing, and cb is reached only through the lambda above.
            ChannelMgr.QueueRequest(request);

            // Only the sync flag decides whether this thread blocks. The same flag is also passed
            // to the request constructor.
            if (sync)
                request.WaitForCompletion();
        }

        /// <summary>
        /// Same shape as L2CapCbfcSendData, but for a CBFC disconnect. No confirmation payload is
        /// decoded, so cb gets err, tag data and request state under the disconnect-confirmation
        /// type.
        /// </summary>
        public void L2CapCbfcSendDisconnect<Ttag>(object sender, BelmeRixCmdCbfcSendDisconnect info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixCbfcSendDisconnectRequest<Ttag> request = new BelmeRixCbfcSendDisconnectRequest<Ttag>
                (
                    info,
                    sender,
                    (IBelmeRixTransportChannel)Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // result.Value is dropped here, so the confirmation type serves only as
                        // the callback's generic argument.
                        cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcDisconnectConfirmation, Ttag>(err, result.TagData, result.RequestState), err);
                    },
                    tagData,
                    sync
                );

            // Queued first, then blocked on only when sync is true, as in the send-data path.
            ChannelMgr.QueueRequest(request);

            if (sync)
                request.WaitForCompletion();
        }

        /// <summary>
        /// Requests the dongle's L2CAP limits. A valid limits response is parsed in this callback
        /// and passed to cb; otherwise the result carries only err, tag data and request state.
        /// </summary>
        public void L2CapCbfcGetL2CapLimits<Ttag>(object sender, BelmeRixCmdCbfcGetL2CapLimits info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            BelmeRixCbfcGetL2CapLimitsRequest<Ttag> request = new BelmeRixCbfcGetL2CapLimitsRequest<Ttag>
                (
                    info,
                    sender,
                    (IBelmeRixTransportChannel)Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // IsValueValid decides between parsing and the error-only path. Only the
                        // parsing path can give cb a BelmeRixEvtCbfcGetL2CapLimitsRsp instance.
                        if (result.IsValueValid)
                        {
                            // Parsing starts at the first byte of ParamsPayload. The offset is
                            // passed by ref, but its value after Create is not used here.
                            int offset = 0;
                            BelmeRixEvtCbfcGetL2CapLimitsRsp rsp;
                            // Create's bool return is the only signal that the payload had a
                            // usable layout. rsp is read only when that return is true.
                            bool status = BelmeRixEvtCbfcGetL2CapLimitsRsp.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            if (status)
                            {
                                // On success the result carries rsp, and the original err is still
                                // passed as the second callback argument rather than being
                                // cleared.
                                cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // On a parse failure, cb gets whatever result
                                // ReportInvalidResponseFormatError builds from the raw result. No
                                // limits object is delivered.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // No valid value, so cb gets an error-only result with the incoming
                            // err.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData,
                    sync
                );

            ChannelMgr.QueueRequest(request);

            // Blocks the caller only when sync is true, after the request is already queued.
            if (sync)
                request.WaitForCompletion();
        }

        /// <summary>
        /// Convenience form: forwards to the overload that takes a trailing bool, passing false.
        /// Most of the short members below follow the same pattern with the same argument order.
        /// </summary>
        public void InitializeBleStack<Ttag>(object sender, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            InitializeBleStack(sender, cb, tagData, false);
        }

        /// <summary>
        /// Forwards to the bool-taking overload with false, like InitializeBleStack.
        /// </summary>
        public void ResetBleStack<Ttag>(object sender, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            ResetBleStack(sender, cb, tagData, false);
        }

        /// <summary>
        /// Queues a host timeout notification with no sync flag and no wait, so this method returns
        /// as soon as the request is queued. cb is required non-null because the lambda calls it
        /// directly.
        /// </summary>
        public void HostTimedoutNotification<Ttag>(object sender, BelmeRixCmdHostTimedoutNotification info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // Unlike most requests in this file, this one takes sender before info and passes
            // Channel without the IBelmeRixTransportChannel cast. The argument order must follow this
            // request type's own constructor.
            BelmeRixHostTimedoutNotification<Ttag> request = new BelmeRixHostTimedoutNotification<Ttag>
                (
                    sender,
                    info,
                    Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // The callback type is object and the payload is ignored, so cb learns
                        // only err, tag data and request state.
                        cb(new BelmeRixCommandIoResult<object, Ttag>(err, result.TagData, result.RequestState), err);
                    },
                    tagData
                );

            // No WaitForCompletion follows this call, so completion is seen only through cb.
            ChannelMgr.QueueRequest(request);
        }

        public void GetBleStackVersion<Ttag>(object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData)
        {
            GetBleStackVersion(sender, info, cb, tagData, false);
        }

        public void GetRssi<Ttag>(object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData)
        {
            GetRssi(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Registers for miscellaneous event notifications. Each reply is parsed into a
        /// BelmeRixEvtMiscNotification before the callback runs. This is the only handler here that
        /// checks cb for null, so a null callback is tolerated for this registration alone.
        /// </summary>
        public void RegisterForMiscEventNotification<Ttag>(object sender, BelmeRixCmdRegisterForMiscEventNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb, Ttag tagData)
        {
            BelmeRixRegisterMiscEventNotificationRequest<Ttag> request = new BelmeRixRegisterMiscEventNotificationRequest<Ttag>
                (
                    info,
                    sender,
                    Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // Same decision as the other parsing handlers. Both branches skip the
                        // callback when cb is null.
                        if (result.IsValueValid)
                        {
                            int offset = 0;
                            BelmeRixEvtMiscNotification rsp;
                            bool status = BelmeRixEvtMiscNotification.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            // Logging happens before status is checked, so a failed parse still
                            // logs whatever Create left in rsp, together with the raw response
                            // bytes.
                            CmdLogger.Log(rsp);
                            CmdLogger.LogRawBytes(result.Value.Value);

                            if (status)
                            {
                                // Delivers the parsed notification only when a callback was
                                // supplied. A null cb makes a valid notification go only to the
                                // log.
                                if (cb != null)
                                    cb(new BelmeRixCommandIoResult<BelmeRixEvtMiscNotification, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // Parse failures are handed to ReportInvalidResponseFormatError
                                // with cb as given. This branch has no null check of its own.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtMiscNotification, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // Error-only delivery, again guarded against a null cb.
                            if (cb != null)
                                cb(new BelmeRixCommandIoResult<BelmeRixEvtMiscNotification, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData);

            // Queued without any wait. This registration has no sync path.
            ChannelMgr.QueueRequest(request);
        }

        public void SetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetDeviceIoCapabilities(sender, info, cb, tagData, false);
        }

        public void GetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData)
        {
            GetDeviceIoCapabilities(sender, cb, tagData, false);
        }

        /// <summary>
        /// Takes info before sender, unlike its neighbours, and forwards in that same order to the
        /// bool-taking overload with false. Callers must match this parameter order.
        /// </summary>
        public void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info,object sender,  BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData)
        {
            GetLocalBDAddress(info, sender , cb, tagData, false);
        }

        /// <summary>
        /// Back to sender-first order. Forwards with false.
        /// </summary>
        public void SetLocalBDAddress<Ttag>(object sender,BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetLocalBDAddress(sender, info, cb, tagData, false);
        }

        public void GetPeerBDAddress<Ttag>(object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData)
        {
            GetPeerBDAddress(sender, info, cb, tagData, false);
        }

        public void GetPeerDeviceHandle<Ttag>(object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData)
        {
            GetPeerDeviceHandle(sender, info, cb, tagData, false);
        }

        public void GetLocalDeviceName<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceNameRsp, Ttag> cb, Ttag tagData)
        {
            GetLocalDeviceName(sender, cb, tagData, false);
        }

        public void SetLocalDeviceName<Ttag>(object sender, BelmeRixCmdSetLocalDeviceName info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetLocalDeviceName(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Getters without an info argument, like this one, pass only sender, cb and tagData to the
        /// overload, plus false.
        /// </summary>
        public void GetConnectionParameters<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData)
        {
            GetConnectionParameters(sender, cb, tagData, false);
        }

        public void SetConnectionParameters<Ttag>(object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetConnectionParameters(sender, info, cb, tagData, false);
        }

        public void GetScanParameters<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData)
        {
            GetScanParameters(sender, cb, tagData, false);
        }

        public void SetScanParameters<Ttag>(object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetScanParameters(sender, info, cb, tagData, false);
        }

        public void GetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData)
        {
            GetLocalDeviceSecurity(sender, cb, tagData, false);
        }

        public void SetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetLocalDeviceSecurity(sender, info, cb, tagData, false);
        }

        public void GetPeerDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData)
        {
            GetPeerDeviceSecurity(sender, info, cb, tagData, false);
        }

        public void GetBondedDevicesList<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData)
        {
            GetBondedDevicesList(sender, cb, tagData, false);
        }

        public void GetWhiteList<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb, Ttag tagData)
        {
            GetWhiteList(sender, cb, tagData, false);
        }

        public void AddDeviceToWhiteList<Ttag>(object sender, BelmeRixCmdAddDeviceToWhiteList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            AddDeviceToWhiteList(sender, info, cb, tagData, false);
        }

        public void RemoveDeviceFromWhiteList<Ttag>(object sender, BelmeRixCmdRemoveDeviceFromWhiteList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            RemoveDeviceFromWhiteList(sender, info, cb, tagData, false);
        }

        public void ClearWhiteList<Ttag>(object sender, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            ClearWhiteList(sender, cb, tagData, false);
        }
        
        
        
        /// <summary>
        /// cb is typed for scan progress results, so it receives progress reports rather than a
        /// single get-style response. Forwards with false.
        /// </summary>
        public void StartScan<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanProgressResult, Ttag> cb, Ttag tagData)
        {
            StartScan(sender, cb, tagData, false);
        }

        /// <summary>
        /// The stop callback uses the same scan-stopped notification type as
        /// RegisterForScanStoppedNotification below.
        /// </summary>
        public void StopScan<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData)
        {
            StopScan(sender, cb, tagData, false);
        }

        /// <summary>
        /// Takes no command info. The request is built from sender and the cast Channel only, and
        /// passes false explicitly as its last constructor argument. The method never waits.
        /// </summary>
        public void RegisterForScanStoppedNotification<Ttag>(object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData)
        {
            BelmeRixRegisterForScanStoppedNotificationRequest<Ttag> request = new BelmeRixRegisterForScanStoppedNotificationRequest<Ttag>
                (
                    sender,
                    (IBelmeRixTransportChannel)Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        // A valid value is parsed as a scan-stopped notification. Otherwise cb
                        // gets only err.
                        if (result.IsValueValid)
                        {
                            int offset = 0;
                            BelmeRixEvtScanStoppedNotification rsp;
                            bool status = BelmeRixEvtScanStoppedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            // As in the misc-event handler, logging precedes the status check, so
                            // a failed parse is still logged.
                            CmdLogger.Log(rsp);
                            CmdLogger.LogRawBytes(result.Value.Value);

                            if (status)
                            {
                                // Unlike the misc-event registration, cb is not null-checked here,
                                // so a callback must be supplied.
                                cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // A malformed notification payload is reported through
                                // ReportInvalidResponseFormatError instead of reaching cb as a
                                // value.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtScanStoppedNotification, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // Error-only result when the response has no valid value.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtScanStoppedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData,
                    false
				);

            // Queued with no wait. Completion is seen only through cb.
            ChannelMgr.QueueRequest(request);
        }

        public void GetAdvertisementData<Ttag>(object sender, BelmeRixCmdGetAdvertisementData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetAdvertisementDataRsp, Ttag> cb, Ttag tagData)
        {
            GetAdvertisementData(sender, info, cb, tagData, false);
        }

        public void GetScanResponseData<Ttag>(object sender, BelmeRixCmdGetScanResponseData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanResponseDataRsp, Ttag> cb, Ttag tagData)
        {
            GetScanResponseData(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards with false. cb is typed for an establish-connection response.
        /// </summary>
        public void EstablishConnection<Ttag>(object sender, BelmeRixCmdEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtEstablishConnectionRsp, Ttag> cb, Ttag tagData)
        {
            EstablishConnection(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// cb is typed for a connection-terminated notification, the same type delivered by
        /// RegisterForDisconnectNotification.
        /// </summary>
        public void TerminateConnection<Ttag>(object sender, BelmeRixCmdTerminateConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData)
        {
            TerminateConnection(sender, info, cb, tagData, false);
        }

        public void RegisterForDisconnectNotification<Ttag>(object sender, BelmeRixCmdRegisterForDisconnectNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData)
        {
            // Passes Channel without the IBelmeRixTransportChannel cast and takes no sync
            // argument. Each valid reply is parsed into
            // BelmeRixEvtConnectionTerminatedNotification.
            BelmeRixRegisterForDisconnectNotificationRequest<Ttag> request = new BelmeRixRegisterForDisconnectNotificationRequest<Ttag>
                (
                    info,
                    sender,
                    Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        if (result.IsValueValid)
                        {
                            int offset = 0;
                            BelmeRixEvtConnectionTerminatedNotification rsp;
                            bool status = BelmeRixEvtConnectionTerminatedNotification.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            // Logs the parsed object and raw bytes before checking status, so
                            // failed parses are logged too.
                            CmdLogger.Log(rsp);
                            CmdLogger.LogRawBytes(result.Value.Value);

                            if (status)
                            {
                                // cb is called without a null check. A registration with a null cb
                                // throws when a valid notification arrives.
                                cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // A payload that Create rejects goes through the shared
                                // invalid-format reporter.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtConnectionTerminatedNotification, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // No valid value, so cb gets err with the tag data and request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtConnectionTerminatedNotification, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData);

            // Queued only. This method never blocks.
            ChannelMgr.QueueRequest(request);
        }

        /// <summary>
        /// Registers for pairing requests received from a peer. Unlike the disconnect registration,
        /// it logs only after a successful parse.
        /// </summary>
        public void RegisterForPairingRequestReceivedNotification<Ttag>(object sender, BelmeRixCmdRegisterForPairingRequestNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb, Ttag tagData)
        {
            BelmeRixRegisterForPairingRequestNotificationRequest<Ttag> request = new BelmeRixRegisterForPairingRequestNotificationRequest<Ttag>
                (
                    info,
                    sender,
                    Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        if (result.IsValueValid)
                        {
                            int offset = 0;
                            BelmeRixEvtPairingRequestReceivedNotificaion rsp;
                            // The type name is spelled as declared and must be used as is.
                            bool status = BelmeRixEvtPairingRequestReceivedNotificaion.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            if (status)
                            {
                                // Logging sits inside the success branch here, so a malformed
                                // pairing request produces no log entry from this handler.
                                CmdLogger.Log(rsp);
                                CmdLogger.LogRawBytes(result.Value.Value);

                                cb(new BelmeRixCommandIoResult<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // Parse failure goes to the shared invalid-format reporter with
                                // the raw result.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // Error-only callback when the response has no valid value.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData);

            ChannelMgr.QueueRequest(request);
        }

        /// <summary>
        /// Besides the completion cb, takes separate callbacks for passkey entry and passkey
        /// display requests, all sharing one tagData. All three are forwarded unchanged with false.
        /// </summary>
        public void InitiatePairingRequest<Ttag>(object sender, BelmeRixCmdInitiatePairingRequest info, BelmeRixCommandRequestCallback<object, Ttag> cb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyEntryRequest, Ttag> passkeyEntryCb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyDisplayRequest, Ttag> passkeyDisplayCb, Ttag tagData)
        {
            InitiatePairingRequest(sender, info, cb, passkeyEntryCb, passkeyDisplayCb, tagData, false);
        }

        public void TerminatePairingRequest<Ttag>(object sender, BelmeRixCmdTerminatePairingRequest info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            TerminatePairingRequest(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Forwards a passkey response command with false.
        /// </summary>
        public void PairingPasskeyResponse<Ttag>(object sender, BelmeRixCmdPairingPasskeyResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            PairingPasskeyResponse(sender, info, cb, tagData, false);
        }

        public void UpdateConnectionParameters<Ttag>(object sender, BelmeRixCmdUpdateConnectionParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            UpdateConnectionParameters(sender, info, cb, tagData, false);
        }

        public void CancelConnection<Ttag>(object sender, BelmeRixCmdCancelConnection info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            CancelConnection(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// cb is typed for the generated-address response. Forwards with false.
        /// </summary>
        public void GenerateBdAddr<Ttag>(object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData)
        {
            GenerateBdAddr(sender, info, cb, tagData, false);
        }

        public void SetOOBData<Ttag>(object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetOOBData(sender, info, cb, tagData, false);
        }

        /// <summary>
        /// Takes a BelmeRixCmdGenerateKeys command and returns BelmeRixEvtGenerateKeysRsp through
        /// cb. Forwards with false.
        /// </summary>
        public void GenerateAuthenticationKeys<Ttag>(object sender, BelmeRixCmdGenerateKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData)
        {
            GenerateAuthenticationKeys(sender, info, cb, tagData, false);
        }

        public void SetAuthenticationKeys<Ttag>(object sender, BelmeRixCmdSetAuthenticationKeys info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            SetAuthenticationKeys(sender, info, cb, tagData, false);
        }

        public void RegisterForUpdateConnectionParametersNotification<Ttag>(object sender, BelmeRixCmdRegisterForUpdateConnectionParametersNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb, Ttag tagData)
        {
            // Built like the other notification registrations, with uncast Channel and no sync
            // argument, and the request type inferred with var.
            var request = new BelmeRixRegisterForUpdateConnectionParametersNotificationRequest<Ttag>
                (
                    info,
                    sender,
                    Channel,
                    (BelmeRixCommandIoResult<BelmeRixResponseData, Ttag> result, CyErr err) =>
                    {
                        if (result.IsValueValid)
                        {
                            // Payload decoding starts at offset 0 of ParamsPayload, and the
                            // advanced offset is unused.
                            int offset = 0;
                            BelmeRixEvtUpdateConnectionParametersNotification rsp;
                            bool status = BelmeRixEvtUpdateConnectionParametersNotification.Create(result.Value.Value.ParamsPayload, ref offset, out rsp);

                            if (status)
                            {
                                // As in the pairing handler, logging happens only after Create
                                // succeeds.
                                CmdLogger.Log(rsp);
                                CmdLogger.LogRawBytes(result.Value.Value);

                                // Delivers the parsed update-parameters notification together with
                                // the original err. cb is not null-checked.
                                cb(new BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(rsp, result.TagData, result.RequestState), err);
                            }
                            else
                            {
                                // A rejected payload goes through ReportInvalidResponseFormatError
                                // and never reaches cb as a parsed value.
                                BelmeRixDongleTransportChannel.ReportInvalidResponseFormatError<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(cb, result);
                            }
                        }
                        else
                        {
                            // Error-only result carrying err, tag data and request state.
                            cb(new BelmeRixCommandIoResult<BelmeRixEvtUpdateConnectionParametersNotification, Ttag>(err, result.TagData, result.RequestState), err);
                        }
                    },
                    tagData);

            // Queued and left to complete asynchronously. There is no wait.
            ChannelMgr.QueueRequest(request);
        }

        /// <summary>
        /// Sends the reply to a connection-parameter update by forwarding to the bool-taking
        /// overload with false.
        /// </summary>
        public void UpdateConnectionParametersResponse<Ttag>(object sender, BelmeRixCmdUpdateConnectionParametersRsp info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            UpdateConnectionParametersResponse(sender, info, cb, tagData, false);
        }

        #endregion
    }
}
