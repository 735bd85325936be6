/*
 * Manages credit-based L2CAP channels to one peer device. It turns API calls into commands sent
 * through the communicator, and it passes each asynchronous outcome to the one registered
 * callback. A channel becomes active in one of two ways: a locally started EstablishChannel
 * succeeds, or an incoming request reported at construction is accepted through
 * RespondToChannelRequest. Both paths end in ChannelEstablished, which stores the channel and
 * subscribes to four per-channel notifications. A confirmed local disconnect or a remote
 * disconnect indication removes the channel and disposes it. The callback and the channel
 * dictionary are guarded by the same lock.
 */
using System.Collections.Generic;

using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Implements ICyL2CapMgr for a single peer connection. Every command goes through the
    /// Communicator inherited from ZalbeVoBase, which is built from the communicator passed to the
    /// constructor.
    /// </summary>
    internal class BelmeRixL2capMgr : ZalbeVoBase, ICyL2CapMgr
    {
        /// <summary>
        /// Read only in the constructor to take the connection handle; cleared on dispose.
        /// </summary>
        private IBelmeRixDevice m_peerDevice;
        /// <summary>
        /// Built once from the peer's handle and placed in most commands. The disconnect, credit
        /// and connection-response commands carry only the channel ID.
        /// </summary>
        private readonly BelmeRixWord m_connectionHandle;
        private CyL2CapMgrCallback m_cb;
        /// <summary>
        /// Each get and set takes m_lock, so the callback can be replaced or cleared while
        /// notifications arrive on other threads.
        /// </summary>
        private CyL2CapMgrCallback Callback
        {
            get
            {
                lock (m_lock)
                {
                    return m_cb;
                }// lock
            }
            set
            {
                lock (m_lock)
                {
                    m_cb = value;
                }// lock
            }
        }
        /// <summary>
        /// Guards both m_cb and m_channels.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Active channels keyed by channel ID. An entry is added only by ChannelEstablished and
        /// removed only by ChannelDisconnected or Dispose.
        /// </summary>
        private Dictionary<ushort, CyL2CapChannel> m_channels;


        internal BelmeRixL2capMgr(IBelmeRixDevice peerDevice, ISolviTra communicator) : base(communicator)
        {
            m_peerDevice = peerDevice;

            // The handle must be set before the registration below, because the registration
            // command is built from it.
            m_connectionHandle = new BelmeRixWord(m_peerDevice.Handle);

            m_channels = new Dictionary<ushort, CyL2CapChannel>();

            // Registering at construction means a connection indication can arrive before
            // RegisterL2CapCallback. Such an indication is dropped, because the handler passes it
            // on only when a callback is set.
            RegisterForL2CapChannelConnectionIndication();
        }// BelmeRixL2capMgr(...)


        #region Implementation of ICyL2CapMgr

        /// <summary>
        /// Replaces any earlier callback. Passing null clears it, and every later notification is
        /// then dropped without error.
        /// </summary>
        public ZalbeVoErr RegisterL2CapCallback(CyL2CapMgrCallback cb)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                Callback = cb;
            });
            return (BelmeRixApiUtils.ConvertToApiError(err));
        }// RegisterL2CapCallback(...)

        /// <summary>
        /// The returned error describes only the issuing of the request. The outcome arrives later
        /// through OnChannelEstablished, with a channel on success or null and a failure status.
        /// </summary>
        public ZalbeVoErr EstablishChannel(CyEstablishL2CapChannelInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                // These locals are captured by the response handler. The handler checks the value
                // and the completion separately, so the parsed code is kept here until the
                // completion pass reads it.
                CyL2CapChannel channel = null;
                // Defaults to a refusal. If the request completes without error but no valid
                // confirmation ever arrived, the failure branch reports
                // BLE_ERROR_L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED.
                CyL2CapConnectionResponseCode responseCode = CyL2CapConnectionResponseCode.CONNECTION_REFUSED_PSM_NOT_SUPPORTED;

                Communicator.L2CapCbfcEstablishConnection(this,
                    new BelmeRixCmdCbfcEstablishConnection(m_connectionHandle, new BelmeRixWord(info.RemotePSM),
                            new BelmeRixWord(info.LocalPSM), new BelmeRixWord(info.MTU), new BelmeRixWord(info.MPS),
                            new BelmeRixWord(info.InitialCredits)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    responseCode = ParseL2CapChannelConnectionResponse(info, result.Value, out channel);
                }// IF

                if (result.IsRequestCompleted)
                {
                    CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                    // A transport error is checked first, then a refusal code from the peer. Only
                    // a completed, error-free request with CONNECTION_SUCCESSFUL builds a channel.
                    if (_err.IsNotOK)
                    {
                        FailedToEstablishChannel(status);
                    }// IF NOT
                    else if (responseCode != CyL2CapConnectionResponseCode.CONNECTION_SUCCESSFUL)
                    {
                        // For example, a confirmation carrying
                        // CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION becomes
                        // BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION and is
                        // reported with a null channel.
                        status = GetStatusFromL2CapConnectionResponseCode(responseCode);
                        FailedToEstablishChannel(status);
                    }// else IF
                    else
                    {
                        ChannelEstablished(channel);
                    }// ELSE
                }// IF
            }), null, false);
            });
            return (BelmeRixApiUtils.ConvertToApiError(err));
        }// EstablishChannel(...)

        /// <summary>
        /// Sends a disconnect for the channel's ID. The result comes back through
        /// OnDisconnectChannel, together with a confirmation that holds the local channel ID and
        /// the converted result code.
        /// </summary>
        public ZalbeVoErr DisconnectChannel(ICyL2CapChannel channel)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                CyL2CapDisconnectConfirmation confirmation = null;

                Communicator.L2CapCbfcSendDisconnect(this,
                    new BelmeRixCmdCbfcSendDisconnect(new BelmeRixWord(channel.ChannelID)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    // The confirmation is built only from a valid, error-free event. The success
                    // branch below reads it.
                    confirmation = new CyL2CapDisconnectConfirmation(result.Value.LocalCID.Value,
                            ConvertToResultCode(result.Value.Result.Value));
                }// IF

                if ((result.IsRequestCompleted) && (Callback != null))
                {
                    CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                    if (_err.IsNotOK)
                    {
                        // On error no confirmation is passed, and the channel stays in the active
                        // list.
                        Callback.OnDisconnectChannel(null, status);
                    }// IF NOT
                    else
                    {
                        // Removes and disposes the channel named by the confirmed ID, not the
                        // argument, before the callback is told.
                        ChannelDisconnected(confirmation.LocalChannelID);
                        Callback.OnDisconnectChannel(confirmation, status);
                    }// ELSE
                }// IF
            }), null, false);
            });
            return (BelmeRixApiUtils.ConvertToApiError(err));
        }// DisconnectChannel(...)

        /// <summary>
        /// Answers a connection indication that was delivered through
        /// OnChannelConnectionIndication. Whether a channel is created depends on the response code
        /// that is sent.
        /// </summary>
        public ZalbeVoErr RespondToChannelRequest(CyL2CapConnectionResponseInfo response)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                SendConnectionIndicationResponse(response);
            });
            return (BelmeRixApiUtils.ConvertToApiError(err));
        }// RespondToChannelRequest(...)

        /// <summary>
        /// The command is sent with the channel as its owner, not this manager. The result is
        /// reported through OnSendData.
        /// </summary>
        public ZalbeVoErr SendData(CyL2CapSendDataInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                // Captured so the completion pass can read the event's channel ID and result code.
                BelmeRixEvtCbfcDataWriteIndication response = null;

                Communicator.L2CapCbfcSendData(info.Channel,
                    new BelmeRixCmdCbfcSendData(m_connectionHandle, new BelmeRixWord(info.Channel.ChannelID),
                        new BelmeRixData<ushort>(info.Data)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    response = result.Value;
                }// IF

                if ((result.IsRequestCompleted) && (Callback != null))
                {
                    CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                    if (_err.IsNotOK)
                    {
                        // On a transport error the ID comes from the requested channel, since no
                        // event value is available.
                        Callback.OnSendData(info.Channel.ChannelID, status);
                    }// IF NOT
                    else
                    {
                        // A request that completes without error can still report a failure,
                        // because the status comes from the event's result code. For example,
                        // NOT_ENOUGH_CREDITS maps to BLE_ERROR_L2CAP_NOT_ENOUGH_CREDITS.
                        CyL2CapResultCode resultCode = ConvertToResultCode(response.Result.Value);
                        status = GetStatusFromL2CapResultCode(resultCode);
                        // On success the reported ID is the one echoed in the event, not the
                        // requested one.
                        Callback.OnSendData(response.LocalCID.Value, status);
                    }// ELSE
                }// IF
            }), null, false);
            });
            return(BelmeRixApiUtils.ConvertToApiError(err));
        }// SendData(...)

        /// <summary>
        /// Grants the given number of credits on the channel. The command has no response payload,
        /// so only the completion status is reported through OnSendCredits.
        /// </summary>
        public ZalbeVoErr SendCredits(CyL2CapSendCreditsInfo info)
        {
            CyErr err = BelmeRixApiUtils.SafeCall(() =>
            {
                Communicator.L2CapCbfcSendFlowControlCredit(info.Channel,
                    new BelmeRixCmdCbfcSendFlowControlCredit(new BelmeRixWord(info.Channel.ChannelID),
                        new BelmeRixWord(info.Credits)),
                    new BelmeRixCommandRequestCallback<object, object>((result, _err) =>
            {
                if ((result.IsRequestCompleted) && (Callback != null))
                {
                    CyStatus status = BelmeRixApiUtils.GetStatus(_err);
                    Callback.OnSendCredits(info.Channel.ChannelID, status);
                }// IF
            }), null, false);
            });
            return (BelmeRixApiUtils.ConvertToApiError(err));
        }// SendCredits(...)

        #endregion


        /// <summary>
        /// Subscribes once per manager, under the connection handle, to incoming channel requests
        /// from the peer. Each valid indication carries the local channel ID, PSM, MTU, MPS and
        /// credit, and is passed to the callback to be answered with RespondToChannelRequest.
        /// </summary>
        private void RegisterForL2CapChannelConnectionIndication()
        {
            Communicator.L2CapCbfcRegisterForConnectionIndication(this,
                    new BelmeRixCmdRegisterForCbfcConnectionIndication(m_connectionHandle),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    CyL2CapConnectionResponseInfo connection = new CyL2CapConnectionResponseInfo(
                            result.Value.LocalCID.Value, result.Value.LocalPSM.Value, 
                            result.Value.MTU.Value, result.Value.MPS.Value, result.Value.Credit.Value);

                    if (Callback != null)
                    {
                        Callback.OnChannelConnectionIndication(connection);
                    }// IF
                }// IF
            }), /* args */ null);
        }// RegisterForL2CapChannelConnectionIndication(...)

        /// <summary>
        /// Per-channel subscription owned by the channel. A remote disconnect for it goes through
        /// IndicateChannelDisconnect, which cleans up before notifying.
        /// </summary>
        private void RegisterForDisconnectionIndication(ICyL2CapChannel channel)
        {
            Communicator.L2CapCbfcRegisterForDisconnectIndication(channel,
                    new BelmeRixCmdRegisterForCbfcDisconnectIndication(m_connectionHandle,
                            new BelmeRixWord(channel.ChannelID)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    CyL2CapDisconnectIndicationInfo info = new CyL2CapDisconnectIndicationInfo(
                            result.Value.LocalCID.Value);

                    IndicateChannelDisconnect(info);
                }// IF
            }), /* args */ null);
        }// RegisterForDisconnectionIndication(...)

        /// <summary>
        /// Per-channel subscription that passes each received payload to OnDataReceived, with its
        /// channel ID and converted result code.
        /// </summary>
        private void RegisterToReceiveData(ICyL2CapChannel channel)
        {
            Communicator.L2CapCbfcRegisterForDataReceivedNotifcation(channel,
                    new BelmeRixCmdRegisterForCbfcDataReceivedNotification(m_connectionHandle,
                            new BelmeRixWord(channel.ChannelID)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    CyL2CapDataReceivedInfo info = new CyL2CapDataReceivedInfo(
                        result.Value.LocalCID.Value,
                        ConvertToResultCode(result.Value.Result.Value), result.Value.Data.Data);

                    if (Callback != null)
                    {
                        Callback.OnDataReceived(info);
                    }// IF
                }// IF
            }), /* args */ null);
        }// RegisterToReceiveData(...)

        /// <summary>
        /// Per-channel subscription that reports the peer's credit value through
        /// OnReceiveCreditLowIndication.
        /// </summary>
        private void RegisterForReceiveCreditLowIndication(ICyL2CapChannel channel)
        {
            Communicator.L2CapCbfcRegisterForRxCreditIndication(channel,
                    new BelmeRixCmdRegisterForCbfcRxCreditIndication(m_connectionHandle,
                        new BelmeRixWord(channel.ChannelID)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    CyL2CapReceiveCreditLowInfo info = new CyL2CapReceiveCreditLowInfo(result.Value.LocalCID.Value,
                        result.Value.Credit.Value);

                    if (Callback != null)
                    {
                        Callback.OnReceiveCreditLowIndication(info);
                    }// IF
                }// IF
            }), /* args */ null);
        }// RegisterForReceiveCreditLowIndication(...)

        /// <summary>
        /// Per-channel subscription that reports credit updates from the peer, with a converted
        /// result code, through OnTransmitCreditIndication.
        /// </summary>
        private void RegisterForTransmitCreditIndication(ICyL2CapChannel channel)
        {
            Communicator.L2CapCbfcRegisterForTxCreditIndication(channel,
                    new BelmeRixCmdRegisterForCbfcTxCreditIndication(m_connectionHandle,
                        new BelmeRixWord(channel.ChannelID)),
                    new BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, object>((result, _err) =>
            {
                if ((_err.IsOK) && (result.IsValueValid))
                {
                    CyL2CapTransmitCreditInfo info = new CyL2CapTransmitCreditInfo(
                        result.Value.LocalCID.Value,  result.Value.Credit.Value,
                        ConvertToResultCode(result.Value.Result.Value));

                    if (Callback != null)
                    {
                        Callback.OnTransmitCreditIndication(info);
                    }// IF
                }// IF
            }), /* args */ null);
        }// RegisterForTransmitCreditIndication(...)

        /// <summary>
        /// Turns the raw response code into the enum and builds a channel only on
        /// CONNECTION_SUCCESSFUL. The channel ID comes from the confirmation. The local PSM, MTU,
        /// MPS and initial credits come from the request, and the remote MTU, MPS and credit come
        /// from the confirmation.
        /// </summary>
        private CyL2CapConnectionResponseCode ParseL2CapChannelConnectionResponse(CyEstablishL2CapChannelInfo info,
                BelmeRixEvtCbfcConnectionConfirmation response, out CyL2CapChannel channel)
        {
            channel = null;
            CyL2CapConnectionResponseCode responseCode = 
                    MelreLinBaseUtils.ConvertValueToEnum<CyL2CapConnectionResponseCode, ushort>(response.ResponseCode.Value);

            if (responseCode == CyL2CapConnectionResponseCode.CONNECTION_SUCCESSFUL)
            {
                channel = new CyL2CapChannel(Communicator, response.LocalCID.Value, info.LocalPSM, info.MTU, info.MPS,
                    info.InitialCredits, response.MTU.Value, response.MPS.Value, response.Credit.Value);
            }// IF

            return (responseCode);
        }// ParseL2CapChannelConnectionResponse(...)

        /// <summary>
        /// Maps the five listed refusal codes to their matching status and success to
        /// BLE_STATUS_OK. Any other code is reported as BLE_ERROR_MAX.
        /// </summary>
        private CyStatus GetStatusFromL2CapConnectionResponseCode(CyL2CapConnectionResponseCode responseCode)
        {
            CyStatus status = CyStatus.BLE_ERROR_MAX;

            switch (responseCode)
            {
            case CyL2CapConnectionResponseCode.CONNECTION_REFUSED_INSUFFICIENT_AUTHENTICATION:
                status = CyStatus.BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_AUTHENTICATION;
                break;
            case CyL2CapConnectionResponseCode.CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION:
                status = CyStatus.BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_AUTHORIZATION;
                break;
            case CyL2CapConnectionResponseCode.CONNECTION_REFUSED_INSUFFICIENT_ENCRYPTION_KEY_SIZE:
                status = CyStatus.BLE_ERROR_L2CAP_CONNECTION_REFUSED_INSUFFICIENT_ENCRYPTION_KEY_SIZE;
                break;
            case CyL2CapConnectionResponseCode.CONNECTION_REFUSED_NO_RESOURCE:
                status = CyStatus.BLE_ERROR_L2CAP_CONNECTION_REFUSED_NO_RESOURCE;
                break;
            case CyL2CapConnectionResponseCode.CONNECTION_REFUSED_PSM_NOT_SUPPORTED:
                status = CyStatus.BLE_ERROR_L2CAP_CONNECTION_REFUSED_PSM_NOT_SUPPORTED;
                break;
            case CyL2CapConnectionResponseCode.CONNECTION_SUCCESSFUL:
                status = CyStatus.BLE_STATUS_OK;
                break;
            }// SWITCH

            return status;
        }// GetStatusFromL2CapConnectionResponseCode(...)

        /// <summary>
        /// Maps each listed result code to its status and SUCCESS to BLE_STATUS_OK. Any code not
        /// listed falls through to BLE_ERROR_MAX.
        /// </summary>
        private CyStatus GetStatusFromL2CapResultCode(CyL2CapResultCode resultCode)
        {
            CyStatus status = CyStatus.BLE_ERROR_MAX;

            switch (resultCode)
            {
            case CyL2CapResultCode.COMMAND_TIMEOUT:
                status = CyStatus.BLE_ERROR_L2CAP_COMMAND_TIMEOUT;
                break;
            case CyL2CapResultCode.CREDIT_OVERFLOW:
                status = CyStatus.BLE_ERROR_L2CAP_CREDIT_OVERFLOW;
                break;
            case CyL2CapResultCode.INCORRECT_SDU_LENGTH:
                status = CyStatus.BLE_ERROR_L2CAP_INCORRECT_SDU_LENGTH;
                break;
            case CyL2CapResultCode.NOT_ENOUGH_CREDITS:
                status = CyStatus.BLE_ERROR_L2CAP_NOT_ENOUGH_CREDITS;
                break;
            case CyL2CapResultCode.SUCCESS:
                status = CyStatus.BLE_STATUS_OK;
                break;
            case CyL2CapResultCode.UNACCEPTABLE_CREDIT_VALUE:
                status = CyStatus.BLE_ERROR_L2CAP_UNACCEPTABLE_CREDIT_VALUE;
                break;
            }// SWITCH

            return (status);
        }// GetStatusFromL2CapResultCode(...)

        /// <summary>
        /// Converts the raw result value from the device to the enum. All handlers that carry a
        /// result code use this one conversion.
        /// </summary>
        private CyL2CapResultCode ConvertToResultCode(ushort resultCode)
        {
            return MelreLinBaseUtils.ConvertValueToEnum<CyL2CapResultCode, ushort>(resultCode);
        }// ConvertToResultCode(...)

        /// <summary>
        /// Sends the application's answer to a connection indication. The response enum is cast to
        /// its ushort value for the command.
        /// </summary>
        private void SendConnectionIndicationResponse(CyL2CapConnectionResponseInfo response)
        {
            Communicator.L2CapCbfcSendConnectionResponse(this,
                new BelmeRixCmdCbfcSendConnectionResponse(new BelmeRixWord(response.LocalChannelID),
                    new BelmeRixWord((ushort) response.Response), new BelmeRixWord(response.LocalMTU),
                    new BelmeRixWord(response.LocalMPS), new BelmeRixWord(response.InitialCreditsToRemoteDevice)),
                    new BelmeRixCommandRequestCallback<object, object>((result, _err) =>
            {
                // A channel is created only when all of these hold: the request completed, there
                // was no error, the sent response was CONNECTION_SUCCESSFUL, and a callback is
                // registered.
                if ((result.IsRequestCompleted) && (Callback != null) &&
                     ((_err.IsOK) && (response.Response == CyL2CapConnectionResponseCode.CONNECTION_SUCCESSFUL)))
                {
                    // The arguments follow the same order as in
                    // ParseL2CapChannelConnectionResponse. Local ID, PSM, MTU, MPS and the credits
                    // granted to the peer come first, then the remote MTU, remote MPS and the
                    // credits granted to this side.
                    ChannelEstablished(new CyL2CapChannel(Communicator, response.LocalChannelID, response.LocalPSM,
                        response.LocalMTU, response.LocalMPS, response.InitialCreditsToRemoteDevice,
                        response.RemoteMTU, response.RemoteMPS, response.InitialCreditsForLocalDevice));
                }// IF
            }), /* args */ null, false);
        }// SendConnectionIndicationResponse(...)

        /// <summary>
        /// Handles a disconnect started by the peer.
        /// </summary>
        private void IndicateChannelDisconnect(CyL2CapDisconnectIndicationInfo info)
        {
            // Cleanup happens before the callback, so the channel is already gone from the active
            // list when the application is notified.
            ChannelDisconnected(info.LocalChannelID);

            if (Callback != null)
            {
                Callback.OnChannelDisconnectIndication(info);
            }// IF
        }// IndicateChannelDisconnect(...)

        /// <summary>
        /// Shared by both the locally started and the remotely started paths.
        /// </summary>
        private void ChannelEstablished(CyL2CapChannel channel)
        {
            // Adding before the registrations means the channel is listed before any of its
            // notifications can arrive. Dictionary.Add throws on a duplicate channel ID, and the
            // registrations and callback are then skipped.
            AddToActiveChannelList(channel);

            RegisterForDisconnectionIndication(channel);
            RegisterForReceiveCreditLowIndication(channel);
            RegisterForTransmitCreditIndication(channel);
            RegisterToReceiveData(channel);

            if (Callback != null)
            {
                // Success is reported with the status derived from CyErr.OK.
                Callback.OnChannelEstablished(channel, BelmeRixApiUtils.GetStatus(CyErr.OK));
            }// IF
        }// ChannelEstablished(...)

        /// <summary>
        /// Reports a failed establishment with a null channel and the given status.
        /// </summary>
        private void FailedToEstablishChannel(CyStatus reason)
        {
            if (Callback != null)
            {
                Callback.OnChannelEstablished(null, reason);
            }// IF
        }// FailedToEstablishChannel(...)

        /// <summary>
        /// An unknown ID yields null, which DisposeChannel ignores. A second disconnect for the
        /// same ID therefore has no effect.
        /// </summary>
        private void ChannelDisconnected(ushort channelID)
        {
            CyL2CapChannel channel = RemoveFromActiveChannelList(channelID);
            DisposeChannel(channel);
        }// ChannelDisconnected(...)

        private void DisposeChannel(CyL2CapChannel channel)
        {
            if (channel != null)
            {
                channel.Dispose();
            }// IF
        }// DisposeChannel(...)


        private void AddToActiveChannelList(CyL2CapChannel channel)
        {
            lock (m_lock)
            {
                m_channels.Add(channel.ChannelID, channel);
            }// lock
        }// AddToActiveChannelList(...)

        /// <summary>
        /// Looks up and removes the channel under the lock, so the check and the removal happen
        /// together. Returns the removed channel, or null if the ID was not listed.
        /// </summary>
        private CyL2CapChannel RemoveFromActiveChannelList(ushort channelID)
        {
            CyL2CapChannel channel = null;
            lock (m_lock)
            {
                if (m_channels.TryGetValue(channelID, out channel))
                {
                    m_channels.Remove(channelID);
                }// IF
            }// lock

            return (channel);
        }// RemoveFromActiveChannelList(...)

        /// <summary>
        /// Clearing the callback first stops notifications that arrive during teardown from
        /// reaching the application. Every tracked channel is then disposed, and the dictionary is
        /// released. The base class is disposed in both cases.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                Callback = null;

                foreach (CyL2CapChannel channel in m_channels.Values)
                {
                    DisposeChannel(channel);
                }// FOREACH
                m_channels.Clear();
                m_channels = null;

                m_peerDevice = null;
            }// IF
            base.Dispose(wasUser);
        }// Dispose(...)

    }// BelmeRixL2capMgr
}
