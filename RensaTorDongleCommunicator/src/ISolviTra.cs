/*
 * Declares the contract for driving a Bluetooth LE dongle. A caller starts a session with a client
 * and a channel, then issues each operation (device information, GAP, GATT, L2CAP credit-based
 * channels) as a typed request object with a callback and a tag. Most requests also take a sync
 * flag. Every operation returns void, so results reach the caller only through the callback. The
 * callback's first type argument names the response event, or is object where no typed result is
 * declared. Ttag types both tagData and the callback, so one call site fixes both at compile time.
 * The interface extends IDisposable, so whoever holds an implementation must dispose it.
 */
using System;
using RensaTor.Common.Hardware;


namespace RensaTor.DongleCommunicator
{
    /// <summary>
    /// Session control and disposal are separate members here: StopSession ends a session and
    /// Dispose releases the implementation. The contract states no order between them, so an owner
    /// that wants both should call both rather than expect one to imply the other.
    /// </summary>
    public interface ISolviTra : IDisposable
    {
        #region SESSION RELATED
        /// <summary>
        /// Lets a caller check for a live session before issuing requests. The contract does not
        /// say what a request does when no session is active, so callers should check this rather
        /// than rely on an error.
        /// </summary>
        bool IsSessionActive { get; }
        /// <summary>
        /// Takes both collaborators from the caller: the client and the dongle channel. Every
        /// request method below runs in the context these two set up, so this call must come before
        /// any of them.
        /// </summary>
        void StartSession (ISolviTraClient client, IBelmeRixDongleChannel channel);
        /// <summary>
        /// Takes no arguments, so it ends whatever session StartSession last set up. Call
        /// IsSessionActive afterwards to confirm the state instead of assuming it.
        /// </summary>
        void StopSession ();
        #endregion //SESSION RELATED

        #region SYNC REQUESTS
        /// <summary>
        /// Shows the signature most request methods share: sender is typed object, info is the
        /// typed request, cb's first type argument is the response type, tagData is a Ttag, and
        /// sync picks the call mode. Example: GetDeviceID&lt;int&gt;(this, cmd, handler, 7, true)
        /// compiles only if handler is a
        /// BelmeRixCommandRequestCallback&lt;BelmeRixEvtGetDeviceIdRsp, int&gt;.
        /// </summary>
        void GetDeviceID<Ttag> (
            object                                            sender,
            BelmeRixCmdGetDeviceId                               info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIdRsp, Ttag> cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Each query in this block pairs its own request type with its own response type. A
        /// handler written for one query therefore cannot be passed to another without a compile
        /// error.
        /// </summary>
        void GetSupportedToolVersions<Ttag> (
            object                                                  sender,
            BelmeRixCmdGetSupportedToolVersion                         info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedToolVersionRsp, Ttag> cb,
            Ttag                                                    tagData,
            bool                                                    sync);
        /// <summary>
        /// The hardware version and the firmware version below are separate requests with separate
        /// response types, so reading both takes two calls and two callbacks.
        /// </summary>
        void GetHardwareVersion<Ttag> (
            object                                                sender,
            BelmeRixCmdGetHardwareVersion                            info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetHardwareVersionRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        void GetFirmwareVersion<Ttag> (
            object                                                sender,
            BelmeRixCmdGetFirmwareVersion                            info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetFirmwareVersionRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The supported-roles query and the current-role query below use different response types.
        /// To compare what the device can do with what it is doing, a caller must keep both
        /// responses, for example through a shared tag.
        /// </summary>
        void GetSupportedGapRoles<Ttag> (
            object                                                sender,
            BelmeRixCmdGetSupportedGapRoles                          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGapRolesRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        void GetCurrentGapRole<Ttag> (
            object                                                sender,
            BelmeRixCmdGetCurrentGapRole                             info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGapRoleRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Mirrors the GAP role pair above, but for GATT roles. Its types are distinct from the GAP
        /// ones, so handlers cannot be shared across the two pairs.
        /// </summary>
        void GetSupportedGattRoles<Ttag> (
            object                                                sender,
            BelmeRixCmdGetSupportedGattRoles                         info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGattRolesRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        void GetCurrentGattRole<Ttag> (
            object                                                sender,
            BelmeRixCmdGetCurrentGattRole                            info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGattRoleRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The response type is specific to this query, so its callback cannot be reused for the
        /// version or role queries above.
        /// </summary>
        void GetDeviceDescription<Ttag> (
            object                                                sender,
            BelmeRixCmdGetDeviceDescription                          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceDescriptionRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Unlike every other method in this region, this one takes no sync flag. Its callback's
        /// response type is object, so a handler gets no typed payload and must not cast it to a
        /// specific response type.
        /// </summary>
        void CancelPendingRequestSync<Ttag>(
            object                                                sender,
            BelmeRixCancelRequestInfo                                info,
            BelmeRixCommandRequestCallback<object, Ttag>             cb,
            Ttag                                                  tagData);
        #endregion

        #region SYNC GAP FUNCTIONS
        /// <summary>
        /// Uses an object-typed callback, the form this interface takes for commands with no typed
        /// result. Success or failure is all a handler can act on.
        /// </summary>
        void InitializeBleStack<Ttag>(
            object                              sender,
            BelmeRixCmdInitBleStack                info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                tagData,
            bool                                sync);
        /// <summary>
        /// Returns a typed response through the callback, unlike InitializeBleStack just above. The
        /// version can therefore be read without a stack initialization result.
        /// </summary>
        void GetBleStackVersion<Ttag>(
            object                                                sender,
            BelmeRixCmdGetBleStackVersion                            info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// RSSI is the received signal strength measure defined by Bluetooth. The value arrives
        /// only in the typed response, since the method returns void.
        /// </summary>
        void GetRssi<Ttag>(
            object                                                sender,
            BelmeRixCmdGetRssi                                       info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Reads transmit power with a typed response. SetTxPower's callback is object-typed, so
        /// reading back an applied setting needs a call to this method.
        /// </summary>
        void GetTxPower<Ttag>(
            object                                                sender,
            BelmeRixCmdGetTxPower                                    info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetTxPowerRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The callback carries object, so success reports no value. Pair it with GetTxPower to
        /// confirm the setting.
        /// </summary>
        void SetTxPower<Ttag>(
            object                              sender,
            BelmeRixCmdSetTxPower                  info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                tagData,
            bool                                sync);
        /// <summary>
        /// The sender parameter's odd indentation does not change its position: sender, info, cb,
        /// tagData and sync keep the order shared with the other methods.
        /// </summary>
        void SetHostChannelClassification<Ttag>(
                                                                      object sender,
            BelmeRixCmdSetHostChannelClassification info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The set and get IO capability methods use different request types. Only the getter
        /// returns a typed response describing the capabilities.
        /// </summary>
        void SetDeviceIoCapabilities<Ttag>(
            object sender,
            BelmeRixCmdSetDeviceIoCapabilities info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Reads back what SetDeviceIoCapabilities applies, through a typed response.
        /// </summary>
        void GetDeviceIoCapabilities<Ttag>(
            object sender,
            BelmeRixCmdGetDeviceIoCapabilities info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Takes the request before the sender, the reverse of every other method here. Positional
        /// calls must put info first; named arguments avoid mixing the two up.
        /// </summary>
        void GetLocalBDAddress<Ttag>(
            BelmeRixCmdGetLocalBDAddr info,
            object sender,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Uses the usual order, sender before info, unlike its getter GetLocalBDAddress just
        /// above. Code that calls both should not copy argument order from one to the other.
        /// </summary>
        void SetLocalBDAddress<Ttag>(
            object sender,
            BelmeRixCmdSetLocalBDAddr info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Reads the peer's address with its own response type, separate from the peer device
        /// handle query below.
        /// </summary>
        void GetPeerBDAddress<Ttag>(
            object sender,
            BelmeRixCmdGetPeerBDAddr info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Returns the peer device handle in a typed response. The interface does not say which
        /// later requests consume it, so callers keep it themselves.
        /// </summary>
        void GetPeerDeviceHandle<Ttag>(
            object sender,
            BelmeRixCmdGetPeerDeviceHandle info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Reads connection parameters. SetConnectionParameters and UpdateConnectionParameters
        /// below both use object callbacks, so this is the only typed way here to read the values.
        /// </summary>
        void GetConnectionParameters<Ttag>(
            object sender,
            BelmeRixCmdGetConnectionParameters info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Its callback is object-typed, so no parameters come back. Use GetConnectionParameters to
        /// verify the change.
        /// </summary>
        void SetConnectionParameters<Ttag>(
            object                                        sender,
            BelmeRixCmdSetConnectionParameters               info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// Typed read of the scan parameters that SetScanParameters configures.
        /// </summary>
        void GetScanParameters<Ttag>(
            object                                                sender,
            BelmeRixCmdGetScanParameters                             info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Callers that set scan parameters should do so before StartScan if the scan is to use
        /// them. The interface itself does not enforce that order.
        /// </summary>
        void SetScanParameters<Ttag>(
            object                                        sender,
            BelmeRixCmdSetScanParameters                     info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// The local and peer security queries use different response types, so a single handler
        /// cannot serve both.
        /// </summary>
        void GetLocalDeviceSecurity<Ttag>(
            object                                                sender,
            BelmeRixCmdGetLocalDeviceSecurity                        info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The setter reports no typed result. Read the state back with GetLocalDeviceSecurity.
        /// </summary>
        void SetLocalDeviceSecurity<Ttag>(
            object                                        sender,
            BelmeRixCmdSetLocalDeviceSecurity                info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// Peer security state has its own response type, separate from the peer security keys
        /// query further below.
        /// </summary>
        void GetPeerDeviceSecurity<Ttag>(
            object                                                sender,
            BelmeRixCmdGetPeerDeviceSecurity                         info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Returns the bonded devices in a typed response. RemoveDeviceFromBondList and
        /// ClearBondList below change the same list.
        /// </summary>
        void GetBondedDevicesList<Ttag>(
            object                                                sender,
            BelmeRixCmdGetBondedDevicesList                          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// In Bluetooth, the white list filters which devices the controller accepts. This query
        /// returns its contents, and the three methods below change it.
        /// </summary>
        void GetWhiteList<Ttag>(
            object                                                sender,
            BelmeRixCmdGetWhiteList                                  info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Add, remove and clear all report through object callbacks. Use GetWhiteList to see the
        /// resulting contents.
        /// </summary>
        void AddDeviceToWhiteList<Ttag>(
            object                                        sender,
            BelmeRixCmdAddDeviceToWhiteList                  info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// Takes its own request type, distinct from the add request, so the device to remove is
        /// given through BelmeRixCmdRemoveDeviceFromWhiteList.
        /// </summary>
        void RemoveDeviceFromWhiteList<Ttag>(
            object                                        sender,
            BelmeRixCmdRemoveDeviceFromWhiteList             info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// Takes a request object like the other list commands, so callers must build one even for
        /// a clear.
        /// </summary>
        void ClearWhiteList<Ttag>(
            object                                        sender,
            BelmeRixCmdClearWhiteList                        info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// The scan callback's response type is BelmeRixScanProgressResultRsp rather than an Evt
        /// type. Handlers are written against that type.
        /// </summary>
        void StartScan<Ttag>(
            object                                                sender,
            BelmeRixCmdStartScan                                     info,
            BelmeRixCommandRequestCallback<BelmeRixScanProgressResultRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Reports through an object callback. RegisterForScanStoppedNotification gives a typed
        /// event for a stopped scan.
        /// </summary>
        void StopScan<Ttag>(
            object                                        sender,
            BelmeRixCmdStopScan                              info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                          tagData,
            bool                                          sync);
        /// <summary>
        /// Its callback's response type is BelmeRixConnectionCompleteRsp.
        /// RegisterForEnhancedConnectionNotification subscribes to a different connection-complete
        /// type, BelmeRixEvtEnhancedConnectionComplete.
        /// </summary>
        void EstablishConnection<Ttag>(
            object                                                sender,
            BelmeRixCmdEstablishConnection                           info,
            BelmeRixCommandRequestCallback<BelmeRixConnectionCompleteRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Its response type, BelmeRixEvtConnectionTerminatedNotification, is also what
        /// RegisterForDisconnectNotification delivers, so one handler can serve both.
        /// </summary>
        void TerminateConnection<Ttag>(
            object                                                sender,
            BelmeRixCmdTerminateConnection                           info,
            BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The only method here with two callbacks. cb takes the negotiated pairing parameters, and
        /// pairingProcedureReqCb takes pairing procedure requests. Both share Ttag and are given
        /// the same tagData.
        /// </summary>
        void InitiatePairingRequest<Ttag>(
            object                                                             sender,
            BelmeRixCmdInitiatePairingRequest                                     info,
            BelmeRixCommandRequestCallback<BelmeRixEvtNegotiatedPairingParameters, Ttag> cb,
            BelmeRixCommandRequestCallback<BelmeRixPairingProcedureRequest, Ttag>        pairingProcedureReqCb,
            Ttag                                                               tagData,
            bool                                                               sync);
        /// <summary>
        /// The object callback reports only the outcome of sending the passkey, not the result of
        /// pairing.
        /// </summary>
        void PairingPasskeyResponse<Ttag>(
            object                              sender,
            BelmeRixCmdPairingPasskeyResponse      info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                tagData,
            bool                                sync);
        /// <summary>
        /// Reports through an object callback. Typed updates come from
        /// RegisterForUpdateConnectionParametersNotification and
        /// RegisterForCurrentConnectionParametersNotification.
        /// </summary>
        void UpdateConnectionParameters<Ttag>(
            object                              sender,
            BelmeRixCmdUpdateConnectionParameters  info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                tagData,
            bool                                sync);
        /// <summary>
        /// Separate from TerminateConnection above: its callback is object-typed rather than
        /// carrying the terminated notification.
        /// </summary>
        void CancelConnection<Ttag>(
            object                        sender,
            BelmeRixCmdCancelConnection      info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                          tagData,
            bool                          sync);
        /// <summary>
        /// The generated address arrives only in BelmeRixEvtGenerateBdAddrRsp. SetLocalBDAddress is
        /// a separate call.
        /// </summary>
        void GenerateBdAddr<Ttag>(
            object                                                sender,
            BelmeRixCmdGenerateBdAddr                                info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Sets out-of-band pairing data with an object callback. GenerateSecureConnectionOobData
        /// below yields typed data.
        /// </summary>
        void SetOOBData<Ttag>(
            object                              sender,
            BelmeRixCmdSetOOBData                  info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag                                tagData,
            bool                                sync);
        /// <summary>
        /// Named GenerateAuthenticationKeys but takes BelmeRixCmdGenerateKeys and returns
        /// BelmeRixEvtGenerateKeysRsp. Look it up by those type names.
        /// </summary>
        void GenerateAuthenticationKeys<Ttag>(
            object                                                sender,
            BelmeRixCmdGenerateKeys                                  info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Takes keys through its request object and reports no typed result.
        /// </summary>
        void SetAuthenticationKeys<Ttag>(
            object                                                sender,
            BelmeRixCmdSetAuthenticationKeys                         info,
            BelmeRixCommandRequestCallback<object, Ttag>             cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Takes a request typed ...Rsp even though the caller sends it. It must not be mistaken
        /// for the UpdateConnectionParameters request above.
        /// </summary>
        void UpdateConnectionParametersResponse<Ttag>(
            object sender,
            BelmeRixCmdUpdateConnectionParametersRsp info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Peer security keys use their own response type, distinct from GetPeerDeviceSecurity and
        /// from the local keys query below.
        /// </summary>
        void GetPeerDeviceSecurityKeys<Ttag>(
            object sender,
            BelmeRixCmdGetPeerDeviceSecurityKeys info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Has a typed response, so the result of resolving the peer address reaches the caller
        /// only through the callback.
        /// </summary>
        void ResolveAndSetPeerDeviceBdAddr<Ttag>(
            object sender,
            BelmeRixCmdResolveAndSetPeerBdAddr info,
            BelmeRixCommandRequestCallback<BelmeRixEvtResolveAndSetPeerBdAddrRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The local counterpart of GetPeerDeviceSecurityKeys, with a separate response type.
        /// </summary>
        void GetLocalDeviceSecurityKeys<Ttag>(
            object                                                sender,
            BelmeRixCmdGetLocalDeviceSecurityKeys                    info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityKeysRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Sets the data length for a connection. SetDefaultDataLength below sets the default, so
        /// the two requests are not interchangeable.
        /// </summary>
        void SetConnectionDataLength<Ttag>(
            object                                                sender,
            BelmeRixCmdSetConnectionDataLength                       info,
            BelmeRixCommandRequestCallback<object, Ttag>             cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// The response type is BelmeRixEvtGetDataLengthRsp, without "Default", so a handler typed
        /// for it reads the default data length here.
        /// </summary>
        void GetDefaultDataLength<Ttag>(
            object                                                sender,
            BelmeRixCmdGetDefaultDataLength                          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetDataLengthRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Its object callback returns nothing. GetDefaultDataLength reads the value back.
        /// </summary>
        void SetDefaultDataLength<Ttag>(
            object                                                sender,
            BelmeRixCmdSetDefaultDataLength                          info,
            BelmeRixCommandRequestCallback<object, Ttag>             cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Converts through the device and returns the result asynchronously in
        /// BelmeRixEvtConvertOctetToTimeRsp. It is not a local computation.
        /// </summary>
        void ConvertOctetToTime<Ttag>(
            object                                                sender,
            BelmeRixCmdConvertOctetToTime                            info,
            BelmeRixCommandRequestCallback<BelmeRixEvtConvertOctetToTimeRsp, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);
        /// <summary>
        /// Unlike the other Register methods, this one takes a sync flag, so the common helper
        /// shape without one does not fit it.
        /// </summary>
        void RegisterForDataLengthChangedNotification<Ttag>(
            object                                                sender,
            BelmeRixCmdRegisterForDataLengthChangedNotification     info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDataLengthChangedNotification, Ttag> cb,
            Ttag                                                  tagData,
            bool                                                  sync);

        /// <summary>
        /// Takes no sync flag and is named Notification, yet its request type is
        /// BelmeRixCmdRegisterForEnhancedNotification. Callers need that exact type name.
        /// </summary>
        void RegisterForEnhancedConnectionNotification<Ttag>(
            object                                                sender,
            BelmeRixCmdRegisterForEnhancedNotification               info,
            BelmeRixCommandRequestCallback<BelmeRixEvtEnhancedConnectionComplete, Ttag> cb,
            Ttag                                                  tagData);

        /// <summary>
        /// In Bluetooth, the resolving list holds identity keys used to resolve private addresses.
        /// This query returns it, and the methods below edit it.
        /// </summary>
        void GetResolvingList<Ttag>(
            object                                            sender,
            BelmeRixCmdGetResolvingList                          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvingListRsp, Ttag> cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Add, remove and clear report through object callbacks. Use GetResolvingList to see the
        /// resulting contents.
        /// </summary>
        void AddDeviceToResolvingList<Ttag>(
            object                                            sender,
            BelmeRixCmdAddDeviceToResolvingList                  info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        void RemoveDeviceFromResolvingList<Ttag>(
            object                                            sender,
            BelmeRixCmdRemoveDeviceFromResolvingList             info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Like ClearWhiteList, it still requires a request object.
        /// </summary>
        void ClearResolvingList<Ttag>(
            object                                            sender,
            BelmeRixCmdClearResolvingList                        info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Removes one bonded device. GetBondedDevicesList shows the result.
        /// </summary>
        void RemoveDeviceFromBondList<Ttag>(
            object                                            sender,
            BelmeRixCmdRemoveDeviceFromBondList                  info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Clears the list that GetBondedDevicesList returns.
        /// </summary>
        void ClearBondList<Ttag>(
            object                                            sender,
            BelmeRixCmdClearBondList                             info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Shares BelmeRixEvtGetResolvableAddrRsp with GetLocalResolvableAddress. A shared handler
        /// must use the tag to tell a peer result from a local one.
        /// </summary>
        void GetPeerResolvableAddress<Ttag>(
            object                                            sender,
            BelmeRixCmdGetPeerResolvableAddress                  info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Its response type is the same as GetPeerResolvableAddress. Pass a distinct tagData when
        /// both are pending.
        /// </summary>
        void GetLocalResolvableAddress<Ttag>(
            object                                            sender,
            BelmeRixCmdGetLocalResolvableAddress                 info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Configures the resolvable address timeout with no typed result.
        /// </summary>
        void SetResolvableAddressTimeout<Ttag>(
            object                                            sender,
            BelmeRixCmdSetResolvableAddressTimeout               info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Reports through an object callback. Its effect shows only through later address queries.
        /// </summary>
        void AddressResolutionControl<Ttag>(
            object                                            sender,
            BelmeRixCmdAddressResolutionControl                  info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// The request type name is spelled BelmeRixCmdSetIdentitiyAddress. References must use that
        /// spelling as it stands.
        /// </summary>
        void SetIdentityAddress<Ttag>(
            object                                            sender,
            BelmeRixCmdSetIdentitiyAddress                       info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// The request type names a P256 public key, but the callback is object-typed, so no key
        /// comes back through this call.
        /// </summary>
        void GenerateLocalP256Key<Ttag>(
            object                                            sender,
            BelmeRixCmdGenerateLocalP256PublicKey                info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// The request type is BelmeRixCmdSendSecuredConnectionKeyPress ("Secured"), while the
        /// method name says "Secure".
        /// </summary>
        void SendSecureConnectionKeyPress<Ttag>(
            object                                            sender,
            BelmeRixCmdSendSecuredConnectionKeyPress             info,
            BelmeRixCommandRequestCallback<object, Ttag>         cb,
            Ttag                                              tagData,
            bool                                              sync);
        /// <summary>
        /// Unlike SetOOBData, this returns typed data,
        /// BelmeRixEvtGenerateSecuredConnectionOobDataRsp.
        /// </summary>
        void GenerateSecureConnectionOobData<Ttag>(
            object                                            sender,
            BelmeRixCmdGenerateSecuredConnectionOobData          info,
            BelmeRixCommandRequestCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag> cb,
            Ttag                                              tagData,
            bool                                              sync);
        #endregion //SYNC GAP FUNCTIONS

        #region SYNC GATT FUNCTIONS
        /// <summary>
        /// Each discovery method in this block has a response type ending in ResultProgress, one
        /// per procedure, so its handler is bound to that procedure only.
        /// </summary>
        void DiscoverAllPrimaryServices<Ttag>(
            object sender,
            BelmeRixCmdDiscoverAllPrimaryServices info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Finds primary services by UUID, with a response type separate from the one used to
        /// discover all services.
        /// </summary>
        void DiscoverPrimaryServicesByUUID<Ttag>(
            object sender,
            BelmeRixCmdDiscoverPrimaryServicesByUUID info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Finds services included within a service, reported through its own ResultProgress type.
        /// </summary>
        void FindIncludedServices<Ttag>(
            object sender,
            BelmeRixCmdFindIncludedServices info,
            BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Characteristic discovery by UUID, just below, uses a separate response type, so the two
        /// cannot share a handler.
        /// </summary>
        void DiscoverAllCharacteristics<Ttag>(
            object sender,
            BelmeRixCmdDiscoverAllCharacteristics info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        void DiscoverCharacteristicsByUUID<Ttag>(
            object sender,
            BelmeRixCmdDiscoverCharacteristicsByUUID info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Discovers descriptors. The read and write descriptor methods below take the results of
        /// this step as their targets.
        /// </summary>
        void DiscoverAllCharacteristicDescriptors<Ttag>(
            object sender,
            BelmeRixCmdDiscoverAllCharacteristicDescriptors info,
            BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The read methods below each return a distinct response type: plain, by UUID, long and
        /// multiple.
        /// </summary>
        void ReadCharacteristicValue<Ttag>(
            object sender,
            BelmeRixCmdReadCharacteristicValue info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Reads through a characteristic UUID instead of a known value handle.
        /// </summary>
        void ReadUsingCharacteristicUUID<Ttag>(
            object sender,
            BelmeRixCmdReadUsingCharacteristicUUID info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The long variant has its own response type, separate from ReadCharacteristicValue.
        /// </summary>
        void ReadLongCharacteristicValue<Ttag>(
            object sender,
            BelmeRixCmdReadLongCharacteristicValue info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The response type reads Characteristics, plural, while the request type says
        /// CharacteristicValues. Match each exactly.
        /// </summary>
        void ReadMultipleCharacteristicValues<Ttag>(
            object sender,
            BelmeRixCmdReadMultipleCharacteristicValues info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Every write method here uses an object callback (written Object, the same type as
        /// object). The write variants differ only in request type.
        /// </summary>
        void WriteCharacteristicValueWithoutResponse<Ttag>(
            object sender,
            BelmeRixCmdWriteCharacteristicValueWithoutResponse info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Acknowledged write. The callback still carries no typed payload.
        /// </summary>
        void WriteCharacteristicValue<Ttag>(
            object sender,
            BelmeRixCmdWriteCharacteristicValue info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Long write, using its own request type.
        /// </summary>
        void WriteLongCharacteristicValue<Ttag>(
            object sender,
            BelmeRixCmdWriteLongCharacteristicValue info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// In GATT, reliable writes queue values that an execute step then commits or cancels.
        /// ExecuteWrite below is that separate call.
        /// </summary>
        void ReliableCharacteristicValueWrites<Ttag>(
            object sender,
            BelmeRixCmdReliableCharacteristicValueWrites info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Takes its own request type and reports only through an object callback.
        /// </summary>
        void ExecuteWrite<Ttag>(
            object sender,
            BelmeRixCmdExecuteWrite info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Descriptor reads mirror the characteristic reads, with plain and long response types.
        /// </summary>
        void ReadCharacteristicDescriptor<Ttag>(
            object sender,
            BelmeRixCmdReadCharacteristicDescriptor info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Long descriptor read, with its own response type.
        /// </summary>
        void ReadLongCharacteristicDescriptor<Ttag>(
            object sender,
            BelmeRixCmdReadLongCharacteristicDescriptor info,
            BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Descriptor writes use object callbacks, like the characteristic writes.
        /// </summary>
        void WriteCharacteristicDescriptor<Ttag>(
            object sender,
            BelmeRixCmdWriteCharacteristicDescriptor info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Long descriptor write, with its own request type.
        /// </summary>
        void WriteLongCharacteristicDescriptor<Ttag>(
            object sender,
            BelmeRixCmdWriteLongCharacteristicDescriptor info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Signed write without response, reported through an object callback.
        /// </summary>
        void SignedCharacteristicValueWriteWithoutResponse<Ttag>(
            object sender,
            BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// MTU exchange returns the result in BelmeRixEvtExchangeGattMtuSizeRsp. It is the only
        /// GATT setup call here with a typed response.
        /// </summary>
        void ExchangeGattMtuSize<Ttag>(
            object sender,
            BelmeRixCmdExchangeGattMtuSize info,
            BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Reports only through an object callback.
        /// </summary>
        void GattStop<Ttag>(
            object sender,
            BelmeRixCmdGattStop info,
            BelmeRixCommandRequestCallback<Object, Ttag> cb,
            Ttag tagData,
            bool sync);
        #endregion //SYNC GATT FUNCTIONS

        #region SYNC GENERIC FUNCTIONS
        /// <summary>
        /// This region takes no sync flag. The host notification methods send to the device, and
        /// the Register methods attach callbacks for event types.
        /// </summary>
        void HostTimedoutNotification<Ttag>(
            object sender,
            BelmeRixCmdHostTimedoutNotification info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// The trailing space after sender has no effect. The parameter order matches
        /// HostTimedoutNotification.
        /// </summary>
        void SendHostDisconnectNotification<Ttag> (
            object sender, 
            BelmeRixCmdHostDisconnectNotification info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData);

        /// <summary>
        /// The callback receives BelmeRixEvtMiscNotification, the only misc event type here.
        /// </summary>
        void RegisterForMiscEventNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForMiscEventNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Gives a typed scan-stopped event, unlike StopScan's object callback.
        /// </summary>
        void RegisterForScanStoppedNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForScanStoppedNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// The response type is spelled BelmeRixEvtPairingRequestReceivedNotificaion. References must
        /// keep that spelling.
        /// </summary>
        void RegisterForPairingRequestReceivedNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForPairingRequestNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Delivers the same notification type as TerminateConnection's callback.
        /// </summary>
        void RegisterForDisconnectNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForDisconnectNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Receives BelmeRixEvtUpdateConnectionParametersNotification. Current parameters come
        /// through the method below with a separate type.
        /// </summary>
        void RegisterForUpdateConnectionParametersNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForUpdateConnectionParametersNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Its event type is distinct from the update notification above, so registering one does
        /// not deliver the other.
        /// </summary>
        void RegisterForCurrentConnectionParametersNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCurrentConnectionParametersNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Notifications and indications are registered separately, with distinct event types.
        /// </summary>
        void RegisterCharacteristicValueNotification<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Indication events use their own type, BelmeRixEvtCharacteristicValueIndication.
        /// </summary>
        void RegisterCharacteristicValueIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterCharacteristicValueIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication,Ttag> cb,
            Ttag tagData);
        #endregion //SYNC GENERIC FUNCTIONS

        #region SYNC L2CAP FUNCTIONS
        /// <summary>
        /// In L2CAP, a PSM identifies a protocol or service multiplexer. Registering one and
        /// unregistering it below both report through object callbacks.
        /// </summary>
        void L2CapRegisterPSM<Ttag>(
            object sender,
            BelmeRixCmdRegisterPsm info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Counterpart of L2CapRegisterPSM, with its own request type.
        /// </summary>
        void L2CapUnregisterPSM<Ttag>(
            object sender,
            BelmeRixCmdUnregisterPsm info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Opens a credit-based flow control channel. The confirmation arrives typed as
        /// BelmeRixEvtCbfcConnectionConfirmation.
        /// </summary>
        void L2CapCbfcEstablishConnection<Ttag>(
            object sender,
            BelmeRixCmdCbfcEstablishConnection info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Sends a response to an incoming CBFC connection. Connection indications arrive through
        /// L2CapCbfcRegisterForConnectionIndication.
        /// </summary>
        void L2CapCbfcSendConnectionResponse<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendConnectionResponse info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Credit-based flow control limits sending to the credits granted. This call sends credit,
        /// and the Rx/Tx credit indications below report changes.
        /// </summary>
        void L2CapCbfcSendFlowControlCredit<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendFlowControlCredit info,
            BelmeRixCommandRequestCallback<object, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Its callback is typed BelmeRixEvtCbfcDataWriteIndication, not object.
        /// </summary>
        void L2CapCbfcSendData<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendData info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// Locally started disconnects confirm with BelmeRixEvtCbfcDisconnectConfirmation. Remote
        /// ones arrive through the disconnect indication registration.
        /// </summary>
        void L2CapCbfcSendDisconnect<Ttag>(
            object sender,
            BelmeRixCmdCbfcSendDisconnect info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb,
            Ttag tagData,
            bool sync);
        /// <summary>
        /// The L2CAP registrations take no sync flag, matching the generic Register methods.
        /// </summary>
        void L2CapCbfcRegisterForConnectionIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcConnectionIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Receives disconnect indications, a different type from L2CapCbfcSendDisconnect's
        /// confirmation.
        /// </summary>
        void L2CapCbfcRegisterForDisconnectIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDisconnectIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// The method name is spelled ...Notifcation. Its request and event types are spelled
        /// Notification.
        /// </summary>
        void L2CapCbfcRegisterForDataReceivedNotifcation<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcDataReceivedNotification info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Receive and transmit credit indications use separate event types and separate
        /// registrations.
        /// </summary>
        void L2CapCbfcRegisterForRxCreditIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcRxCreditIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb,
            Ttag tagData);
        /// <summary>
        /// Counterpart of the Rx registration above, with its own request and event types.
        /// </summary>
        void L2CapCbfcRegisterForTxCreditIndication<Ttag>(
            object sender,
            BelmeRixCmdRegisterForCbfcTxCreditIndication info,
            BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb,
            Ttag tagData);
        #endregion //SYNC L2CAP FUNCTIONS
    }
}
