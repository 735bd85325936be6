/*
 * Wraps an ISolviTra dongle communicator. Each command goes to the inner communicator with the
 * same arguments, except that its result callback is replaced by a lambda that feeds the private
 * Callback method. Callback and LogRequest split each callback pass into two kinds. A pass whose
 * RequestState is Executing logs the request and may raise a progress message, then returns
 * without calling the caller. Every other pass logs the decoded response or status event plus the
 * raw packet, clears the progress bar on the completed pass if the command carried a message, and
 * then invokes the caller's callback. All commands share the logger and framework, and Dispose
 * clears the bar before disposing the communicator.
 */
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;
using RensaTor.Framework;
using System;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Decorator over the real dongle communicator. Every command is forwarded unchanged, and its
    /// result callback is routed through Callback so the request, response, status events and raw
    /// packets are logged. It also shows and clears the framework progress bar for commands given a
    /// progress message.
    /// </summary>
    class SolviTraWrapper : ISolviTra, IDisposable
    {
        /// <summary>
        /// The wrapper owns this communicator and disposes it in Dispose.
        /// </summary>
        private ISolviTra m_communicator;
        /// <summary>
        /// All commands write to this one logger: outgoing requests, decoded response values,
        /// dongle status events and raw packets. Dispose sets it to null, so any logging call after
        /// that throws.
        /// </summary>
        private IBelmeRixCommandLogger m_logger;
        /// <summary>
        /// The framework is used only to show and clear the progress bar. It is not released on
        /// Dispose, because clearing the bar there still needs it.
        /// </summary>
        private JalriDex m_framework;

        /// <summary>
        /// All three dependencies are stored as given. Each is dereferenced later without a null
        /// check, so a null argument fails only when first used.
        /// </summary>
        internal SolviTraWrapper(ISolviTra communicator, IBelmeRixCommandLogger logger, JalriDex framework)
        {
            // Only references are stored here. Building the wrapper sends nothing to the dongle
            // and touches neither the logger nor the progress bar.
            m_communicator = communicator;
            m_logger = logger;
            m_framework = framework;
        }

        /// <summary>
        /// Session state and session start and stop are passed through untouched. They produce no
        /// log entries and no progress updates.
        /// </summary>
        public bool IsSessionActive { get { return m_communicator.IsSessionActive; } }

        /// <summary>
        /// The client and channel go straight to the inner communicator with nothing wrapped.
        /// Anything the session reports through the client therefore never passes through this
        /// wrapper's Callback.
        /// </summary>
        public void StartSession(ISolviTraClient client, IBelmeRixDongleChannel channel)
        {
            m_communicator.StartSession(client, channel);
        }

        /// <summary>
        /// Stopping the session does not clear the progress bar. A message raised by a pending
        /// command stays visible until some command that carries a message completes,
        /// CancelPendingRequestSync runs, or the wrapper is disposed.
        /// </summary>
        public void StopSession()
        {
            m_communicator.StopSession();
        }

        #region Radio notifications
        /// <summary>
        /// Notification registrations take no sync flag. Their callbacks may fire many times, each
        /// pass going through Callback.
        /// </summary>
        public void HostTimedoutNotification<Ttag>(object sender, BelmeRixCmdHostTimedoutNotification info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // The response type is object, so the lambda resolves to the Callback overload that
            // has no Value. Every non-request pass of this notification logs only the status event
            // and the raw packet before reaching cb.
            m_communicator.HostTimedoutNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void SendHostDisconnectNotification<Ttag>(object sender, BelmeRixCmdHostDisconnectNotification info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // This callback is also typed object. The lambda captures info, so every pass refers
            // to the same request object, and a pass in the Executing state logs that object as
            // the request.
            m_communicator.SendHostDisconnectNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForMiscEventNotification<Ttag>(object sender, BelmeRixCmdRegisterForMiscEventNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb, Ttag tagData)
        {
            // The typed response sends passes through the typed Callback overload. A valid Value
            // is logged as the event itself, and the attached status event is looked up only when
            // IsValueValid is false.
            m_communicator.RegisterForMiscEventNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForScanStoppedNotification<Ttag>(object sender, BelmeRixCmdRegisterForScanStoppedNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData)
        {
            // No progress message is supplied, so even the completed pass of this registration
            // leaves a scan message from StartScan on screen. That message goes only when some
            // command carrying a message completes, or on cancel or dispose.
            m_communicator.RegisterForScanStoppedNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForPairingRequestReceivedNotification<Ttag>(object sender, BelmeRixCmdRegisterForPairingRequestNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb, Ttag tagData)
        {
            // Pairing request events go to the logger as response.Value, and the same response
            // object is then handed to cb. The logged object and the one the caller receives are
            // therefore identical.
            m_communicator.RegisterForPairingRequestReceivedNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForDisconnectNotification<Ttag>(object sender, BelmeRixCmdRegisterForDisconnectNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData)
        {
            // Each disconnect event is logged before cb is invoked. The log entry for a terminated
            // link therefore always comes before whatever the caller does in reaction to it.
            m_communicator.RegisterForDisconnectNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForUpdateConnectionParametersNotification<Ttag>(object sender, BelmeRixCmdRegisterForUpdateConnectionParametersNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb, Ttag tagData)
        {
            // Each update notification pass is logged in a fixed order: the decoded value, then
            // its raw packet, then the call to cb. The same order holds for every typed
            // registration in this region.
            m_communicator.RegisterForUpdateConnectionParametersNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterForCurrentConnectionParametersNotification<Ttag>(object sender, BelmeRixCmdRegisterForCurrentConnectionParametersNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb, Ttag tagData)
        {
            // If a pass carries neither a valid Value nor a packet, nothing is logged for it,
            // because LogStatusOrComplete returns on a null packet and LogRawBytes skips it. cb is
            // still called.
            m_communicator.RegisterForCurrentConnectionParametersNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterCharacteristicValueNotification<Ttag>(object sender, BelmeRixCmdRegisterCharacteristicValueNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb, Ttag tagData)
        {
            // Each characteristic value notification produces one logger entry for the decoded
            // value and, when a packet is present, one more for its raw bytes.
            m_communicator.RegisterCharacteristicValueNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void RegisterCharacteristicValueIndication<Ttag>(object sender, BelmeRixCmdRegisterCharacteristicValueIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> cb, Ttag tagData)
        {
            // Indications are handled exactly like notifications here. The wrapper sends nothing
            // back to the dongle when one arrives; it only logs and forwards.
            m_communicator.RegisterCharacteristicValueIndication(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void L2CapCbfcRegisterForConnectionIndication<Ttag>(object sender, BelmeRixCmdRegisterForCbfcConnectionIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb, Ttag tagData)
        {
            // The CBFC connection indication is typed, so decoded indications are logged by value.
            // A pass without a valid value falls back to the exact-type status event check in
            // LogStatusOrComplete.
            m_communicator.L2CapCbfcRegisterForConnectionIndication(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void L2CapCbfcRegisterForDisconnectIndication<Ttag>(object sender, BelmeRixCmdRegisterForCbfcDisconnectIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb, Ttag tagData)
        {
            // No progress message is passed, so a disconnect indication does not clear the message
            // shown by L2CapCbfcSendDisconnect or L2CapCbfcEstablishConnection.
            m_communicator.L2CapCbfcRegisterForDisconnectIndication(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void L2CapCbfcRegisterForDataReceivedNotifcation<Ttag>(object sender, BelmeRixCmdRegisterForCbfcDataReceivedNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb, Ttag tagData)
        {
            // Received CBFC data is logged twice per pass, once as the decoded notification and
            // once as the raw packet. Busy channels therefore add two log entries per received
            // packet.
            m_communicator.L2CapCbfcRegisterForDataReceivedNotifcation(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void L2CapCbfcRegisterForRxCreditIndication<Ttag>(object sender, BelmeRixCmdRegisterForCbfcRxCreditIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb, Ttag tagData)
        {
            // Rx and Tx credit indications use separate registrations and separate callbacks.
            // Neither shows progress, and both follow the typed overload's order of value first,
            // packet second.
            m_communicator.L2CapCbfcRegisterForRxCreditIndication(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void L2CapCbfcRegisterForTxCreditIndication<Ttag>(object sender, BelmeRixCmdRegisterForCbfcTxCreditIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb, Ttag tagData)
        {
            m_communicator.L2CapCbfcRegisterForTxCreditIndication(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }
        #endregion
        #region Device commands
        /// <summary>
        /// The sync flag is forwarded as is. Logging and progress handling in Callback are the same
        /// whether the call is synchronous or not.
        /// </summary>
        public void GetDeviceID<Ttag>(object sender, BelmeRixCmdGetDeviceId info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIdRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The wrapper adds no waiting and no threading of its own. Whatever thread the inner
            // communicator uses to run the lambda is the thread that logs and calls cb.
            m_communicator.GetDeviceID(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetSupportedToolVersions<Ttag>(object sender, BelmeRixCmdGetSupportedToolVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedToolVersionRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A valid tool version Value is logged in place of the status event. The status event
            // is logged only for passes whose Value is invalid.
            m_communicator.GetSupportedToolVersions(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetHardwareVersion<Ttag>(object sender, BelmeRixCmdGetHardwareVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetHardwareVersionRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Version queries carry no progress message. They never touch the progress bar, even
            // while another command's message is on screen.
            m_communicator.GetHardwareVersion(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetFirmwareVersion<Ttag>(object sender, BelmeRixCmdGetFirmwareVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetFirmwareVersionRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The firmware version reply follows the same path as the hardware version reply:
            // request on the Executing pass, then value or status, then packet, then cb.
            m_communicator.GetFirmwareVersion(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetSupportedGapRoles<Ttag>(object sender, BelmeRixCmdGetSupportedGapRoles info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGapRolesRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The GAP and GATT role queries here behave alike. None raises or clears a message, so
            // they can run during a long operation without disturbing its progress display.
            m_communicator.GetSupportedGapRoles(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetCurrentGapRole<Ttag>(object sender, BelmeRixCmdGetCurrentGapRole info, BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGapRoleRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The current role reply is logged as its decoded Value. A pass whose Value is invalid
            // is logged through the status-event lookup instead.
            m_communicator.GetCurrentGapRole(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetSupportedGattRoles<Ttag>(object sender, BelmeRixCmdGetSupportedGattRoles info, BelmeRixCommandRequestCallback<BelmeRixEvtGetSupportedGattRolesRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Like every query without a message, a completed pass here goes straight from logging
            // to cb, with no progress bar call in between.
            m_communicator.GetSupportedGattRoles(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetCurrentGattRole<Ttag>(object sender, BelmeRixCmdGetCurrentGattRole info, BelmeRixCommandRequestCallback<BelmeRixEvtGetCurrentGattRoleRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The sync flag is passed on untouched, so whether this call blocks is decided
            // entirely by the inner communicator.
            m_communicator.GetCurrentGattRole(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetDeviceDescription<Ttag>(object sender, BelmeRixCmdGetDeviceDescription info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceDescriptionRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // If cb is null the query is still sent and fully logged. Callback only skips invoking
            // the missing delegate.
            m_communicator.GetDeviceDescription(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void CancelPendingRequestSync<Ttag>(object sender, BelmeRixCancelRequestInfo info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData)
        {
            // The cancel request passes the caller's callback straight through, without the
            // logging wrapper, so neither the cancel request nor its response is logged.
            m_communicator.CancelPendingRequestSync(sender, info, cb, tagData);
            // Cancelling may abort an operation that had raised a progress message and will never
            // reach its completed pass. The bar is therefore cleared unconditionally after the
            // cancel call returns.
            ClearProgressBar();
        }
        #endregion

        #region Dongle SDK
        /// <summary>
        /// The callback is typed object, so no Value is ever logged for stack initialisation. Its
        /// completion shows up in the log only as a status or complete event and the raw packet.
        /// </summary>
        public void InitializeBleStack<Ttag>(object sender, BelmeRixCmdInitBleStack info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Stack initialisation can take a while, so it shows a progress message that is
            // cleared when the request completes.
            m_communicator.InitializeBleStack(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.InitializeStack); }, tagData, sync);
        }

        public void GetBleStackVersion<Ttag>(object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The decoded stack version is what appears in the log. The wrapper enforces no
            // ordering between commands, so nothing here makes this wait for InitializeBleStack.
            m_communicator.GetBleStackVersion(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetRssi<Ttag>(object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // RSSI reads show no progress message. Repeated polling therefore logs request, value
            // and packets each time without updating the progress bar.
            m_communicator.GetRssi(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetTxPower<Ttag>(object sender, BelmeRixCmdGetTxPower info, BelmeRixCommandRequestCallback<BelmeRixEvtGetTxPowerRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // GetTxPower logs a decoded value. SetTxPower below, typed object, logs only the
            // status or complete event and its packet.
            m_communicator.GetTxPower(sender, info, (result, err) => { Callback(info, result, err, cb);  }, tagData, sync);
        }

        public void SetTxPower<Ttag>(object sender, BelmeRixCmdSetTxPower info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // A successful set is visible in the log only through its status or complete event,
            // since object-typed responses have no Value to record.
            m_communicator.SetTxPower(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetHostChannelClassification<Ttag>(object sender, BelmeRixCmdSetHostChannelClassification info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // If AdditionalData holds any type other than the five matched in LogStatusOrComplete,
            // this setter's pass logs only the raw packet.
            m_communicator.SetHostChannelClassification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Nothing about IO capabilities is cached in the wrapper. Each set is forwarded and
            // logged on its own.
            m_communicator.SetDeviceIoCapabilities(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetDeviceIoCapabilities<Ttag>(object sender, BelmeRixCmdGetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The getter is typed, so a valid capability reply is logged by value and its status
            // event is not logged.
            m_communicator.GetDeviceIoCapabilities(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        /// <summary>
        /// Unlike the other commands, this one takes info before sender, matching the order of the
        /// wrapped communicator's method.
        /// </summary>
        public void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info, object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The communicator receives the arguments in the same info-then-sender order. The
            // lambda still passes info as the request, so logging matches every other command.
            m_communicator.GetLocalBDAddress(info, sender, (result, err) => { Callback(info, result, err, cb);  }, tagData, sync);
        }

        public void SetLocalBDAddress<Ttag>(object sender, BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Object-typed response: a successful address change appears in the log only as a
            // status or complete event plus the packet.
            m_communicator.SetLocalBDAddress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetPeerBDAddress<Ttag>(object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Peer address and handle queries are typed and carry no message. They can be issued
            // while a connection message is shown without clearing it.
            m_communicator.GetPeerBDAddress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetPeerDeviceHandle<Ttag>(object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The handle reply is logged as its decoded Value before cb sees it.
            m_communicator.GetPeerDeviceHandle(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetConnectionParameters<Ttag>(object sender, BelmeRixCmdGetConnectionParameters info, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Reading connection parameters logs the decoded parameters, not just a status,
            // because the response type is typed.
            m_communicator.GetConnectionParameters(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetConnectionParameters<Ttag>(object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting connection parameters uses the object overload and shows no message. An
            // EstablishConnection message on screen is left as is.
            m_communicator.SetConnectionParameters(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetScanParameters<Ttag>(object sender, BelmeRixCmdGetScanParameters info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Scan parameter get and set show no message. Only StartScan and StopScan raise the
            // scan-related messages.
            m_communicator.GetScanParameters(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetScanParameters<Ttag>(object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The setter is typed object, so on each non-request pass its status or complete event
            // is logged.
            m_communicator.SetScanParameters(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Local security settings come back as a typed Value and are logged as that value.
            m_communicator.GetLocalDeviceSecurity(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetLocalDeviceSecurity<Ttag>(object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Changing local security is forwarded with the sync flag untouched and logged through
            // the object overload.
            m_communicator.SetLocalDeviceSecurity(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetPeerDeviceSecurity<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Peer security replies are typed and carry no progress message.
            m_communicator.GetPeerDeviceSecurity(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        /// <summary>
        /// Worked trace: the Executing pass shows GetBondList, logs the request and packet, and
        /// returns. The completed pass with a valid list logs the list and its packet, clears the
        /// bar, then calls cb.
        /// </summary>
        public void GetBondedDevicesList<Ttag>(object sender, BelmeRixCmdGetBondedDevicesList info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Commands given a resource string show that text as a progress message from the
            // moment the request is logged until their completed response arrives.
            m_communicator.GetBondedDevicesList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GetBondList); }, tagData, sync);
        }

        public void GetWhiteList<Ttag>(object sender, BelmeRixCmdGetWhiteList info, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Reading the white list shows ReadWhitelistText. The typed reply is logged as a
            // single Value entry on its response pass.
            m_communicator.GetWhiteList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ReadWhitelistText); }, tagData, sync);
        }

        public void AddDeviceToWhiteList<Ttag>(object sender, BelmeRixCmdAddDeviceToWhiteList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Adding to the white list is typed object. Its completed pass clears the bar, and the
            // log holds only status or complete events and packets.
            m_communicator.AddDeviceToWhiteList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.AddDeviceToWhitelistText);  }, tagData, sync);
        }

        public void RemoveDeviceFromWhiteList<Ttag>(object sender, BelmeRixCmdRemoveDeviceFromWhiteList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Removal shows its own message and, like every command with one, clears the whole bar
            // on completion, not just its own message.
            m_communicator.RemoveDeviceFromWhiteList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.RemoveDeviceFromWhitelistText); }, tagData, sync);
        }

        public void ClearWhiteList<Ttag>(object sender, BelmeRixCmdClearWhiteList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Clearing the white list follows the same object-typed path with ClearWhitelistText
            // as the message.
            m_communicator.ClearWhiteList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ClearWhitelistText); }, tagData, sync);
        }

        /// <summary>
        /// Scan results arrive as repeated progress responses. The scan message stays up until the
        /// pass marked IsRequestCompleted.
        /// </summary>
        public void StartScan<Ttag>(object sender, BelmeRixCmdStartScan info, BelmeRixCommandRequestCallback<BelmeRixScanProgressResultRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Trace with three results: pass one is Executing, shows the message and skips cb. The
            // next passes each log a scan result and packet and call cb. The pass with
            // IsRequestCompleted clears the bar before cb runs.
            m_communicator.StartScan(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ScanForBleDevices); }, tagData, sync);
        }

        public void StopScan<Ttag>(object sender, BelmeRixCmdStopScan info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // StopScan carries its own message and clears the bar on its completed pass. Since
            // clearing is not per command, this also removes the scan message if StartScan has not
            // delivered its completed pass.
            m_communicator.StopScan(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.StopScanText); }, tagData, sync);
        }

        public void EstablishConnection<Ttag>(object sender, BelmeRixCmdEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixConnectionCompleteRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The connection message is cleared only by a completed response. An aborted attempt
            // relies on CancelConnection or CancelPendingRequestSync to clear it.
            m_communicator.EstablishConnection(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.EstablishConnectionText);}  , tagData, sync);
        }

        public void TerminateConnection<Ttag>(object sender, BelmeRixCmdTerminateConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData, bool sync)
        {
            // The response type is the same terminated-notification type that
            // RegisterForDisconnectNotification uses, so both paths log a link loss in the same
            // form.
            m_communicator.TerminateConnection(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.TerminateConnectionText); }, tagData, sync);
        }

        /// <summary>
        /// The second lambda names its type arguments because a null request gives the compiler
        /// nothing to infer TReq from. That lambda passes no progress message, so pairing procedure
        /// requests never touch the bar.
        /// </summary>
        public void InitiatePairingRequest<Ttag>(object sender, BelmeRixCmdInitiatePairingRequest info, BelmeRixCommandRequestCallback<BelmeRixEvtNegotiatedPairingParameters, Ttag> cb, BelmeRixCommandRequestCallback<BelmeRixPairingProcedureRequest, Ttag> pairingProcedureReqCb, Ttag tagData, bool sync)
        {
            // The pairing request has two callbacks. The first handles the negotiated parameters
            // and owns the progress message. The second handles pairing procedure requests from
            // the dongle during pairing.
            m_communicator.InitiatePairingRequest(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.PairingInProgressText); },
                                                                (result, err) => { Callback<BelmeRixCmdInitiatePairingRequest, BelmeRixPairingProcedureRequest, Ttag>(null, result, err, pairingProcedureReqCb); }, tagData, sync);
        }

        public void PairingPasskeyResponse<Ttag>(object sender, BelmeRixCmdPairingPasskeyResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // No message here, so sending the passkey does not clear the pairing message. That
            // message stays until InitiatePairingRequest's completed pass or another clear.
            m_communicator.PairingPasskeyResponse(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void UpdateConnectionParameters<Ttag>(object sender, BelmeRixCmdUpdateConnectionParameters info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The connection update request is object-typed and shows no message. Its completion
            // is logged as a status or complete event.
            m_communicator.UpdateConnectionParameters(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void CancelConnection<Ttag>(object sender, BelmeRixCmdCancelConnection info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // CancelConnection shows its own message, and its completed pass clears the whole bar.
            // This also removes an EstablishConnection message still shown.
            m_communicator.CancelConnection(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.CancelConnectionText); }, tagData, sync);
        }

        public void GenerateBdAddr<Ttag>(object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The generated address comes back typed, so it is logged as a Value.
            // GenerateBdAddrText stays shown until the completed pass.
            m_communicator.GenerateBdAddr(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GenerateBdAddrText); }, tagData, sync);
        }

        public void SetOOBData<Ttag>(object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting OOB data is object-typed but still raises and clears SetOOBDataText.
            m_communicator.SetOOBData(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.SetOOBDataText); }, tagData, sync);
        }

        public void GenerateAuthenticationKeys<Ttag>(object sender, BelmeRixCmdGenerateKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Key generation shows its message while pending. The typed reply is logged by value
            // on response passes.
            m_communicator.GenerateAuthenticationKeys(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GenerateAuthenticationKeys); }, tagData, sync);
        }

        public void SetAuthenticationKeys<Ttag>(object sender, BelmeRixCmdSetAuthenticationKeys info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting keys is object-typed, so the log shows the request on the Executing pass and
            // later only status or complete events and packets.
            m_communicator.SetAuthenticationKeys(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.SetAuthenticationKeys); }, tagData, sync);
        }

        public void UpdateConnectionParametersResponse<Ttag>(object sender, BelmeRixCmdUpdateConnectionParametersRsp info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The reply to a peer's parameter request is itself sent as a command, logged as a
            // request, and completed without progress handling.
            m_communicator.UpdateConnectionParametersResponse(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetPeerDeviceSecurityKeys<Ttag>(object sender, BelmeRixCmdGetPeerDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The typed reply is logged by value. No message is shown, so the bar is untouched.
            m_communicator.GetPeerDeviceSecurityKeys(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ResolveAndSetPeerDeviceBdAddr<Ttag>(object sender, BelmeRixCmdResolveAndSetPeerBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtResolveAndSetPeerBdAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Resolving and setting the peer address logs its typed result and leaves the progress
            // bar alone.
            m_communicator.ResolveAndSetPeerDeviceBdAddr(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetLocalDeviceSecurityKeys<Ttag>(object sender, BelmeRixCmdGetLocalDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Local key queries mirror the peer query: typed value logging, no progress message.
            m_communicator.GetLocalDeviceSecurityKeys(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetConnectionDataLength<Ttag>(object sender, BelmeRixCmdSetConnectionDataLength info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting a connection data length is object-typed and shows no message.
            m_communicator.SetConnectionDataLength(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetDefaultDataLength<Ttag>(object sender, BelmeRixCmdGetDefaultDataLength info, BelmeRixCommandRequestCallback<BelmeRixEvtGetDataLengthRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The default data length reply is logged as a typed Value.
            m_communicator.GetDefaultDataLength(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetDefaultDataLength<Ttag>(object sender, BelmeRixCmdSetDefaultDataLength info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting the default length follows the object path with no progress handling.
            m_communicator.SetDefaultDataLength(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ConvertOctetToTime<Ttag>(object sender, BelmeRixCmdConvertOctetToTime info, BelmeRixCommandRequestCallback<BelmeRixEvtConvertOctetToTimeRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The conversion runs through the dongle like any other command, so it is logged as a
            // request and a response, not computed locally.
            m_communicator.ConvertOctetToTime(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void RegisterForDataLengthChangedNotification<Ttag>(object sender, BelmeRixCmdRegisterForDataLengthChangedNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtDataLengthChangedNotification, Ttag> cb, Ttag tagData, bool sync)
        {
            // Unlike the radio notification registrations, this one takes a sync flag and forwards
            // it.
            m_communicator.RegisterForDataLengthChangedNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void RegisterForEnhancedConnectionNotification<Ttag>(object sender, BelmeRixCmdRegisterForEnhancedNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtEnhancedConnectionComplete, Ttag> cb, Ttag tagData)
        {
            // This registration takes no sync flag even though it sits among the SDK commands. Its
            // passes are handled like the other typed registrations.
            m_communicator.RegisterForEnhancedConnectionNotification(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData);
        }

        public void GetResolvingList<Ttag>(object sender, BelmeRixCmdGetResolvingList info, BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvingListRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Reading the resolving list shows GetResolvingList until the completed pass, and logs
            // the list by value.
            m_communicator.GetResolvingList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GetResolvingList); }, tagData, sync);
        }

        public void AddDeviceToResolvingList<Ttag>(object sender, BelmeRixCmdAddDeviceToResolvingList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Adding to the resolving list is object-typed with a message. Its completion clears
            // whatever message is on screen.
            m_communicator.AddDeviceToResolvingList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.AddDeviceToResolvingList); }, tagData, sync);
        }

        public void RemoveDeviceFromResolvingList<Ttag>(object sender, BelmeRixCmdRemoveDeviceFromResolvingList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Removal from the resolving list follows the same path with its own message.
            m_communicator.RemoveDeviceFromResolvingList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.RemoveDeviceFromResolvingList); }, tagData, sync);
        }

        public void ClearResolvingList<Ttag>(object sender, BelmeRixCmdClearResolvingList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Clearing the resolving list raises ClearResolvingList and clears the bar on
            // completion.
            m_communicator.ClearResolvingList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ClearResolvingList); }, tagData, sync);
        }

        public void RemoveDeviceFromBondList<Ttag>(object sender, BelmeRixCmdRemoveDeviceFromBondList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Bond list removal shows a message and is object-typed, so only status events and
            // packets are logged.
            m_communicator.RemoveDeviceFromBondList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.RemoveDeviceFromBondList); }, tagData, sync);
        }

        public void ClearBondList<Ttag>(object sender, BelmeRixCmdClearBondList info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Clearing the bond list follows the same object path with ClearBondList as the
            // message.
            m_communicator.ClearBondList(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ClearBondList); }, tagData, sync);
        }

        public void GetPeerResolvableAddress<Ttag>(object sender, BelmeRixCmdGetPeerResolvableAddress info, BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Peer and local resolvable address queries share BelmeRixEvtGetResolvableAddrRsp.
            // Their value entries look alike and are told apart by the logged request that
            // precedes them.
            m_communicator.GetPeerResolvableAddress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GetLocalResolvableAddress<Ttag>(object sender, BelmeRixCmdGetLocalResolvableAddress info, BelmeRixCommandRequestCallback<BelmeRixEvtGetResolvableAddrRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The local query uses the same typed path and shows no message.
            m_communicator.GetLocalResolvableAddress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetResolvableAddressTimeout<Ttag>(object sender, BelmeRixCmdSetResolvableAddressTimeout info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Setting the timeout is object-typed and leaves the progress bar alone.
            m_communicator.SetResolvableAddressTimeout(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void AddressResolutionControl<Ttag>(object sender, BelmeRixCmdAddressResolutionControl info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Address resolution control is forwarded with its sync flag and logged through the
            // object overload.
            m_communicator.AddressResolutionControl(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SetIdentityAddress<Ttag>(object sender, BelmeRixCmdSetIdentitiyAddress info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The identity address is set through the object path, with no message and no Value
            // logged.
            m_communicator.SetIdentityAddress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GenerateLocalP256Key<Ttag>(object sender, BelmeRixCmdGenerateLocalP256PublicKey info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The callback is typed object, so no Value is logged even though a key generation
            // message is shown. The log holds only the status or complete event and raw packet.
            m_communicator.GenerateLocalP256Key(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GenerateECDHKeys); }, tagData, sync);
        }

        public void SendSecureConnectionKeyPress<Ttag>(object sender, BelmeRixCmdSendSecuredConnectionKeyPress info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Key press notifications are sent without a message, so they leave a pairing message
            // on screen.
            m_communicator.SendSecureConnectionKeyPress(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void GenerateSecureConnectionOobData<Ttag>(object sender, BelmeRixCmdGenerateSecuredConnectionOobData info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateSecuredConnectionOobDataRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The generated OOB data comes back typed and is logged by value while
            // GenerateSecureConnectionOOBData is shown.
            m_communicator.GenerateSecureConnectionOobData(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.GenerateSecureConnectionOOBData); }, tagData, sync);
        }

        #endregion

        #region GATT
        /// <summary>
        /// GATT discovery results stream in as progress passes. No progress message is set, so the
        /// progress bar is left alone.
        /// </summary>
        public void DiscoverAllPrimaryServices<Ttag>(object sender, BelmeRixCmdDiscoverAllPrimaryServices info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // A discovery pass whose Value is invalid, for instance one carrying only an event in
            // AdditionalData, falls back to logging that event when its type matches.
            m_communicator.DiscoverAllPrimaryServices(sender, info, (result, err) => { Callback(info, result, err, cb);}, tagData, sync);
        }

        public void DiscoverPrimaryServicesByUUID<Ttag>(object sender, BelmeRixCmdDiscoverPrimaryServicesByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Discovery by UUID follows the same typed, message-free path as discovering all
            // services.
            m_communicator.DiscoverPrimaryServicesByUUID(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void FindIncludedServices<Ttag>(object sender, BelmeRixCmdFindIncludedServices info, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Included-service results are logged pass by pass and reach cb in arrival order.
            m_communicator.FindIncludedServices(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void DiscoverAllCharacteristics<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristics info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Each characteristic discovery pass is logged and forwarded. No pass clears the bar.
            m_communicator.DiscoverAllCharacteristics(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void DiscoverCharacteristicsByUUID<Ttag>(object sender, BelmeRixCmdDiscoverCharacteristicsByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Discovery by UUID repeats the typed path with its own progress result type.
            m_communicator.DiscoverCharacteristicsByUUID(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void DiscoverAllCharacteristicDescriptors<Ttag>(object sender, BelmeRixCmdDiscoverAllCharacteristicDescriptors info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tagData, bool sync)
        {
            // Descriptor discovery streams results like the other discovery commands, with no
            // message.
            m_communicator.DiscoverAllCharacteristicDescriptors(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // A read reply is logged as its decoded Value before cb receives it.
            m_communicator.ReadCharacteristicValue(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadUsingCharacteristicUUID<Ttag>(object sender, BelmeRixCmdReadUsingCharacteristicUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Reading by UUID uses its own typed response but is otherwise logged like a plain
            // read.
            m_communicator.ReadUsingCharacteristicUUID(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Long reads are logged per pass delivered. The wrapper does not join the parts.
            m_communicator.ReadLongCharacteristicValue(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadMultipleCharacteristicValues<Ttag>(object sender, BelmeRixCmdReadMultipleCharacteristicValues info, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Multiple-value reads log the single decoded reply as one Value entry.
            m_communicator.ReadMultipleCharacteristicValues(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void WriteCharacteristicValueWithoutResponse<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValueWithoutResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The wrapper logs whatever passes the inner communicator delivers for this write, as
            // status or complete events and raw packets.
            m_communicator.WriteCharacteristicValueWithoutResponse(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void WriteCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // A plain write is object-typed, so its outcome appears only as status or complete
            // events in the log.
            m_communicator.WriteCharacteristicValue(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void WriteLongCharacteristicValue<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicValue info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Long writes use the same object path. No progress message is shown for them.
            m_communicator.WriteLongCharacteristicValue(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReliableCharacteristicValueWrites<Ttag>(object sender, BelmeRixCmdReliableCharacteristicValueWrites info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Reliable writes are forwarded and logged like other writes. The wrapper keeps no
            // queue of prepared values.
            m_communicator.ReliableCharacteristicValueWrites(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ExecuteWrite<Ttag>(object sender, BelmeRixCmdExecuteWrite info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // ExecuteWrite is logged as its own request. Nothing links it to earlier writes in the
            // log except order.
            m_communicator.ExecuteWrite(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Descriptor reads are typed and logged by value.
            m_communicator.ReadCharacteristicDescriptor(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ReadLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdReadLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // Long descriptor reads log each delivered pass separately.
            m_communicator.ReadLongCharacteristicDescriptor(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void WriteCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Descriptor writes are object-typed with no message.
            m_communicator.WriteCharacteristicDescriptor(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void WriteLongCharacteristicDescriptor<Ttag>(object sender, BelmeRixCmdWriteLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Long descriptor writes follow the same object path.
            m_communicator.WriteLongCharacteristicDescriptor(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void SignedCharacteristicValueWriteWithoutResponse<Ttag>(object sender, BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Signed writes without response are object-typed and logged like the unsigned
            // variant.
            m_communicator.SignedCharacteristicValueWriteWithoutResponse(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void ExchangeGattMtuSize<Ttag>(object sender, BelmeRixCmdExchangeGattMtuSize info, BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, Ttag tagData, bool sync)
        {
            // The MTU exchange is the only GATT command here that shows a progress message.
            m_communicator.ExchangeGattMtuSize(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.ExchangeGattMtu); }, tagData, sync);
        }

        public void GattStop<Ttag>(object sender, BelmeRixCmdGattStop info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // GattStop carries no message, so it does not clear a message such as the MTU
            // exchange's.
            m_communicator.GattStop(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        #endregion

        #region L2CAP

        public void L2CapRegisterPSM<Ttag>(object sender, BelmeRixCmdRegisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // PSM registration is object-typed and shows no progress message.
            m_communicator.L2CapRegisterPSM(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void L2CapUnregisterPSM<Ttag>(object sender, BelmeRixCmdUnregisterPsm info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Unregistering follows the same path, with request and status logging only.
            m_communicator.L2CapUnregisterPSM(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void L2CapCbfcEstablishConnection<Ttag>(object sender, BelmeRixCmdCbfcEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb, Ttag tagData, bool sync)
        {
            // Only CBFC connect and disconnect show progress messages. Data, credit and response
            // commands complete without touching the bar.
            m_communicator.L2CapCbfcEstablishConnection(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.EstablishL2CapCbfcConnectionText); }, tagData, sync);
        }

        public void L2CapCbfcSendConnectionResponse<Ttag>(object sender, BelmeRixCmdCbfcSendConnectionResponse info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // The connection response is object-typed, so only its status or complete events and
            // packets are logged.
            m_communicator.L2CapCbfcSendConnectionResponse(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void L2CapCbfcSendFlowControlCredit<Ttag>(object sender, BelmeRixCmdCbfcSendFlowControlCredit info, BelmeRixCommandRequestCallback<object, Ttag> cb, Ttag tagData, bool sync)
        {
            // Credit sends leave the progress bar alone, so they can run while a CBFC connect
            // message is shown.
            m_communicator.L2CapCbfcSendFlowControlCredit(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void L2CapCbfcSendData<Ttag>(object sender, BelmeRixCmdCbfcSendData info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb, Ttag tagData, bool sync)
        {
            // Each send logs its request. The write indication reply is logged by value when
            // valid.
            m_communicator.L2CapCbfcSendData(sender, info, (result, err) => { Callback(info, result, err, cb); }, tagData, sync);
        }

        public void L2CapCbfcSendDisconnect<Ttag>(object sender, BelmeRixCmdCbfcSendDisconnect info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb, Ttag tagData, bool sync)
        {
            // The disconnect shows DisconnectL2CapCbfcConnectionText and clears the bar on its
            // completed pass, which also removes any other message still shown.
            m_communicator.L2CapCbfcSendDisconnect(sender, info, (result, err) => { Callback(info, result, err, cb, LanneRioResource.DisconnectL2CapCbfcConnectionText); }, tagData, sync);
        }

        #endregion

        /// <summary>
        /// This method handles calling the callback method from the hardware manager
        /// library (that handles async dongle calls).  All dongle responses will pass
        /// through this method, it will check for commands that we want to log and
        /// will forced the dongle transports to log if the request is valid.
        /// </summary>
        private void Callback<TReq, TRsp, Ttag>(TReq request, BelmeRixCommandIoResult<TRsp, Ttag> response, CyErr err, BelmeRixCommandRequestCallback<TRsp, Ttag> cb, string progressMsg = null) where TReq : BelmeRixProtocolCmdBase where TRsp : BelmeRixProtocolCmdBase
        {
            // The first invocation for a request whose RequestState is Executing only logs the
            // outgoing request, shows the progress message and returns here. The caller's callback
            // is not invoked for that pass, so it only ever sees the later response passes.
            if (LogRequest(request, response, progressMsg))
                return;

            // Log the responses (which will either be an error or a specific response packet)
            if (response.IsValueValid)
                m_logger.Log(response.Value);
            else
                LogStatusOrComplete(response);
            // Raw bytes are logged after the decoded form, so the log shows the parsed entry first
            // and its packet second.
            LogRawBytes(response.Packet);

            // Only commands given a progress message own the progress bar. Others must not clear
            // it, or they could hide a message raised by a long operation still running.
            bool updateProgress = !string.IsNullOrEmpty(progressMsg);
            // Intermediate passes, such as scan or discovery progress results, keep the message
            // visible. It is cleared only on the final completed pass.
            if (response.IsRequestCompleted && updateProgress)
                ClearProgressBar();

            // The callback is optional. A null cb still gets full logging and progress handling.
            if (cb != null)
                cb(response, err);
        }

        /// <summary>
        /// This overload handles commands with no typed response payload (TRsp is object). There is
        /// no Value to log, so only the status or completion event and the raw packet are recorded.
        /// </summary>
        private void Callback<TReq, Ttag>(TReq request, BelmeRixCommandIoResult<object, Ttag> response, CyErr err, BelmeRixCommandRequestCallback<object, Ttag> cb, string progressMsg = null) where TReq : BelmeRixProtocolCmdBase
        {
            // Same early return as the typed overload. The request pass is logged and the caller's
            // callback is skipped for it.
            if (LogRequest(request, response, progressMsg))
                return;

            // Object responses carry no Value, so the status event is looked up on every response
            // pass. The typed overload does this only when its Value is invalid.
            LogStatusOrComplete(response);
            // The packet is logged after the event, in the same order as the typed overload, so
            // each event in the log is followed by its bytes.
            LogRawBytes(response.Packet);

            // Example: InitializeBleStack passes InitializeStack, so updateProgress is true.
            // SetTxPower passes no message, so it is false and the bar is left as it is.
            bool updateProgress = !string.IsNullOrEmpty(progressMsg);
            // Only IsRequestCompleted is tested, not err, so a completed pass that reports an
            // error still clears the bar.
            if (response.IsRequestCompleted && updateProgress)
                ClearProgressBar();

            // cb runs after the clear, so anything the caller puts on the progress bar from inside
            // cb is not wiped by this clear.
            if (cb != null)
                cb(response, err);
        }

        /// <summary>
        /// Returns true when this pass was the request being sent and was fully handled here.
        /// Callback must then stop without logging a response or invoking the caller's callback.
        /// </summary>
        private bool LogRequest<TReq, TRsp, Ttag>(TReq request, BelmeRixCommandIoResult<TRsp, Ttag> response, string progressMsg) where TReq : BelmeRixProtocolCmdBase
        {
            // Starts false, so a null request or any RequestState other than Executing sends the
            // pass on to response handling.
            bool requestResponseLogging = false;
            // A null request is how a caller opts out of request logging. The pairing procedure
            // callback passes null, so its passes always fall through to response logging and
            // reach its callback. The RequestState check lets only the pass carrying the sent
            // request be logged as a request.
            if (request != null && response.RequestState == BelmeRixCommandRequestState.Executing)
            {
                // The progress message is raised here, when the request is logged, and cleared in
                // Callback once IsRequestCompleted is true. A command without a message neither
                // shows nor clears the progress bar.
                if (!string.IsNullOrEmpty(progressMsg))
                    UpdateProgressBar(progressMsg);

                // The logged request is the info captured by the wrapper's lambda, the same object
                // handed to the inner communicator.
                m_logger.Log(request);
                // The raw packet of the request pass is logged here because the early return in
                // Callback skips its LogRawBytes call.
                LogRawBytes(response.Packet);
                // The flag is set last, so the progress update and both log entries are done
                // before Callback takes its early return.
                requestResponseLogging = true;
            }

            return requestResponseLogging;
        }

        /// <summary>
        /// Logs the dongle status event attached to a response. This covers command status, command
        /// complete, GATT error, GATT timeout or authentication error, whichever AdditionalData
        /// holds.
        /// </summary>
        private void LogStatusOrComplete<TRsp, Ttag>(BelmeRixCommandIoResult<TRsp, Ttag> response)
        {
            // With no packet there is no dongle event to report, so AdditionalData is ignored even
            // if set.
            if (response.Packet == null)
                return;

            // A null AdditionalData skips the type comparison, which would otherwise call GetType
            // on null.
            if (response.AdditionalData != null)
            {
                // Matching uses exact runtime types, not "is". A subclass of any of these event
                // types is not logged. Types outside this list, including a null AdditionalData,
                // are dropped silently.
                Type respType = response.AdditionalData.GetType();
                // Example: an AdditionalData of type BelmeRixEvtCmdComplete fails the first
                // comparison, matches the second and is logged once. The as cast cannot give null
                // there, because the exact type has just been checked.
                if (respType == typeof(BelmeRixEvtCmdStatus))
                    m_logger.Log(response.AdditionalData as BelmeRixEvtCmdStatus);
                else if (respType == typeof(BelmeRixEvtCmdComplete))
                    m_logger.Log(response.AdditionalData as BelmeRixEvtCmdComplete);
                else if (respType == typeof(BelmeRixEvtGattErrorNotification))
                    m_logger.Log(response.AdditionalData as BelmeRixEvtGattErrorNotification);
                else if (respType == typeof(BelmeRixEvtGattTimeoutNotification))
                    m_logger.Log(response.AdditionalData as BelmeRixEvtGattTimeoutNotification);
                else if (respType == typeof(BelmeRixEvtAuthenticationErrorNotificaion))
                    m_logger.Log(response.AdditionalData as BelmeRixEvtAuthenticationErrorNotificaion);
            }
        }

        /// <summary>
        /// A null packet is skipped, so callers can pass response.Packet without checking it.
        /// </summary>
        private void LogRawBytes(BelmeRixDonglePacket packet)
        {
            // Request passes call this from LogRequest and response passes from Callback, so each
            // pass with a packet produces exactly one raw entry.
            if (packet != null)
                m_logger.LogRawBytes(packet);
        }

        /// <summary>
        /// An empty or null message is ignored rather than shown as a blank progress entry.
        /// </summary>
        private void UpdateProgressBar(string progressMsg)
        {
            // LogRequest, the only caller, already checks the message, so this test always passes
            // for the current caller.
            if (!string.IsNullOrEmpty(progressMsg))
                m_framework.UpdateProgressbar(new BelmeRixReportProgressInfo(progressMsg, true));
        }

        /// <summary>
        /// Clears the bar regardless of which command raised the message. Any message currently
        /// shown is removed.
        /// </summary>
        private void ClearProgressBar()
        {
            // Every clear in this class goes through here, from Callback, CancelPendingRequestSync
            // and Dispose, and all of them use the shared CLEAR_PROGRESS value.
            m_framework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
        }

        #region IDispose
        /// <summary>
        /// The progress bar is cleared first, so no message is left on screen from an operation
        /// that will never complete. This has to happen before the communicator is disposed.
        /// </summary>
        public void Dispose()
        {
            ClearProgressBar();
            // The communicator is disposed before the fields are nulled, so if its Dispose throws,
            // both references are still set.
            m_communicator.Dispose();
            // The communicator and logger are nulled so the instance cannot reach them again. Any
            // later command or callback through this wrapper then throws a NullReferenceException
            // instead of using a disposed communicator.
            m_communicator = null;
            // The framework reference is kept. A second Dispose call clears the bar again and then
            // throws NullReferenceException at the communicator's Dispose.
            m_logger = null;
        }
        #endregion
    }
}
