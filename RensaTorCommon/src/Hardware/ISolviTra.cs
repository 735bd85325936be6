//*****************************************************************************
// Summary:
//    Interface to BelmeRix Host Stack Communication dll library.
// Description:
//    This provides interface to communicate with BLE Target or Dongle
//*****************************************************************************
using System;
using System.Collections.Generic;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Declares the requests a caller can send to a BLE stack target, one method per command. Each
    /// takes a sender, usually a command object named info, a callback and a tag value. The
    /// callback is generic over a result event type and over Ttag, and tagData is declared with
    /// that same Ttag, so the callback the caller passes fixes the tag's type. Requests with no
    /// typed reply use Object as the result type. A second block repeats most requests with a
    /// trailing bool sync, but the notification and indication registrations,
    /// HostTimedoutNotification and CancelPendingRequestSync are declared once.
    /// </summary>
    public interface ISolviTra : IBelmeRixTargetCommunicator
    {
        /// <summary>
        /// InitializeBleStack takes no command object and its callback is typed on Object. A call
        /// that leaves out the trailing bool binds to this overload rather than to the sync one
        /// declared further down.
        /// </summary>
        void InitializeBleStack<Ttag>(Object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// HostTimedoutNotification takes a BelmeRixCmdHostTimedoutNotification and its callback is
        /// typed on Object. Unlike most requests it has no overload with a bool sync parameter, so
        /// it can be called only in this form.
        /// </summary>
        void HostTimedoutNotification<Ttag>(Object sender, BelmeRixCmdHostTimedoutNotification info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The callback's first type argument, BelmeRixEvtGetBleStackVersionRsp, is the event type
        /// this request reports. The same pattern holds for every Get request that names a Rsp
        /// type.
        /// </summary>
        void GetBleStackVersion<Ttag>(Object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetRssi pairs a BelmeRixCmdGetRssi command with a callback typed on
        /// BelmeRixEvtGetRssiRsp. It is also redeclared with a sync flag below.
        /// </summary>
        void GetRssi<Ttag>(Object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers a listener typed on BelmeRixEvtMiscNotification. Like the other
        /// notification registrations, it has no sync overload.
        /// </summary>
        void RegisterForMiscEventNotification<Ttag>(Object sender, BelmeRixCmdRegisterForMiscEventNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtMiscNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The setter carries its settings in BelmeRixCmdSetDeviceIoCapabilities and reports
        /// Object. The getter on the next line takes no command object.
        /// </summary>
        void SetDeviceIoCapabilities<Ttag>(Object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetDeviceIoCapabilities reads the value that SetDeviceIoCapabilities writes, and its
        /// callback is typed on BelmeRixEvtGetDeviceIoCapabilitiesRsp.
        /// </summary>
        void GetDeviceIoCapabilities<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Unlike the methods around it, GetLocalBDAddress takes info first and sender second. Its
        /// sync overload keeps the same order, so positional callers must pass the command object
        /// before the sender.
        /// </summary>
        void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info, Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetLocalBDAddress goes back to the usual sender-then-info order and reports Object.
        /// </summary>
        void SetLocalBDAddress<Ttag>(Object sender, BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Peer queries take a command object of their own type, while GetLocalDeviceName and
        /// GetLocalDeviceSecurity take none.
        /// </summary>
        void GetPeerBDAddress<Ttag>(Object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetPeerDeviceHandle takes a BelmeRixCmdGetPeerDeviceHandle, and its callback is typed on
        /// BelmeRixEvtGetPeerDeviceHandleRsp.
        /// </summary>
        void GetPeerDeviceHandle<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetLocalDeviceName takes no command object. SetLocalDeviceName, on the next line,
        /// carries the new name in BelmeRixCmdSetLocalDeviceName.
        /// </summary>
        void GetLocalDeviceName<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceNameRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The setter reports Object, so its callback is not typed on a name response.
        /// </summary>
        void SetLocalDeviceName<Ttag>(Object sender, BelmeRixCmdSetLocalDeviceName info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetConnectionParameters takes no command object and is typed on
        /// BelmeRixEvtGetConnectionParametersRsp.
        /// </summary>
        void GetConnectionParameters<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetConnectionParameters uses BelmeRixCmdSetConnectionParameters.
        /// UpdateConnectionParameters further down uses a separate command type,
        /// BelmeRixCmdUpdateConnectionParameters.
        /// </summary>
        void SetConnectionParameters<Ttag>(Object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetScanParameters takes no command object and reports BelmeRixEvtGetScanParametersRsp.
        /// </summary>
        void GetScanParameters<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetScanParameters reports Object.
        /// </summary>
        void SetScanParameters<Ttag>(Object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Local security settings are read with no command object and written through
        /// BelmeRixCmdSetLocalDeviceSecurity.
        /// </summary>
        void GetLocalDeviceSecurity<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetLocalDeviceSecurity reports Object.
        /// </summary>
        void SetLocalDeviceSecurity<Ttag>(Object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Peer security is read through a BelmeRixCmdGetPeerDeviceSecurity command.
        /// GetPeerDeviceSecurityKeys further down uses a different command and response type.
        /// </summary>
        void GetPeerDeviceSecurity<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetBondedDevicesList takes no command object and is typed on
        /// BelmeRixEvtGetBondedDevicesListRsp.
        /// </summary>
        void GetBondedDevicesList<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetWhiteList takes no command object and is typed on BelmeRixEvtGetWhiteListRsp. The
        /// three white list changes that follow all report Object.
        /// </summary>
        void GetWhiteList<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Adding to the white list uses BelmeRixCmdAddDeviceToWhiteList.
        /// </summary>
        void AddDeviceToWhiteList<Ttag>(Object sender, BelmeRixCmdAddDeviceToWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Removal uses its own command type, BelmeRixCmdRemoveDeviceFromWhiteList, rather than the
        /// add command.
        /// </summary>
        void RemoveDeviceFromWhiteList<Ttag>(Object sender, BelmeRixCmdRemoveDeviceFromWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// ClearWhiteList takes no command object, so it names no device.
        /// </summary>
        void ClearWhiteList<Ttag>(Object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// StartScan takes no command object; the scan settings come from SetScanParameters. Its
        /// callback is typed on BelmeRixEvtScanProgressResult, so it reports progress results rather
        /// than a single reply.
        /// </summary>
        void StartScan<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanProgressResult, Ttag> cb, Ttag tagData);
        /// <summary>
        /// StopScan reports through the same event type as RegisterForScanStoppedNotification,
        /// BelmeRixEvtScanStoppedNotification, so one handler can serve both an explicit stop and a
        /// notified one.
        /// </summary>
        void StopScan<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This takes no command object and registers a listener for
        /// BelmeRixEvtScanStoppedNotification. It has no sync overload.
        /// </summary>
        void RegisterForScanStoppedNotification<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetAdvertisementData takes a BelmeRixCmdGetAdvertisementData and its callback is typed
        /// on BelmeRixEvtGetAdvertisementDataRsp.
        /// </summary>
        void GetAdvertisementData<Ttag>(Object sender, BelmeRixCmdGetAdvertisementData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetAdvertisementDataRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The scan response counterpart has its own command type and its own response type.
        /// </summary>
        void GetScanResponseData<Ttag>(Object sender, BelmeRixCmdGetScanResponseData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanResponseDataRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// EstablishConnection is typed on BelmeRixEvtEstablishConnectionRsp. CancelConnection and
        /// TerminateConnection are separate requests, each with its own command type.
        /// </summary>
        void EstablishConnection<Ttag>(Object sender, BelmeRixCmdEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtEstablishConnectionRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// TerminateConnection and RegisterForDisconnectNotification both report
        /// BelmeRixEvtConnectionTerminatedNotification, so a handler written for one fits the other.
        /// </summary>
        void TerminateConnection<Ttag>(Object sender, BelmeRixCmdTerminateConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The event type name BelmeRixEvtPairingRequestReceivedNotificaion is spelled as declared,
        /// and callers must use it as written.
        /// </summary>
        void RegisterForPairingRequestReceivedNotification<Ttag>(Object sender, BelmeRixCmdRegisterForPairingRequestNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtPairingRequestReceivedNotificaion, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers a listener for BelmeRixEvtConnectionTerminatedNotification, the same event
        /// type TerminateConnection reports.
        /// </summary>
        void RegisterForDisconnectNotification<Ttag>(Object sender, BelmeRixCmdRegisterForDisconnectNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Pairing has three callbacks. cb carries the final outcome. passkeyEntryCb is typed on
        /// BelmeRixEvtPasskeyEntryRequest and passkeyDisplayCb on BelmeRixEvtPasskeyDisplayRequest, so
        /// each passkey event reaches its own handler. A passkey entry request is answered through
        /// PairingPasskeyResponse.
        /// </summary>
        void InitiatePairingRequest<Ttag>(Object sender, BelmeRixCmdInitiatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyEntryRequest, Ttag> passkeyEntryCb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyDisplayRequest, Ttag> passkeyDisplayCb, Ttag tagData);
        /// <summary>
        /// TerminatePairingRequest takes a BelmeRixCmdTerminatePairingRequest and reports Object.
        /// It has a single callback, unlike InitiatePairingRequest.
        /// </summary>
        void TerminatePairingRequest<Ttag>(Object sender, BelmeRixCmdTerminatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This answers a BelmeRixEvtPasskeyEntryRequest delivered through InitiatePairingRequest.
        /// </summary>
        void PairingPasskeyResponse<Ttag>(Object sender, BelmeRixCmdPairingPasskeyResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// UpdateConnectionParameters reports Object and is declared apart from
        /// SetConnectionParameters, with its own command type.
        /// </summary>
        void UpdateConnectionParameters<Ttag>(Object sender, BelmeRixCmdUpdateConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// CancelConnection reports Object, whereas TerminateConnection is typed on
        /// BelmeRixEvtConnectionTerminatedNotification.
        /// </summary>
        void CancelConnection<Ttag>(Object sender, BelmeRixCmdCancelConnection info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GenerateBdAddr reports a BelmeRixEvtGenerateBdAddrRsp, unlike SetLocalBDAddress, which
        /// reports Object.
        /// </summary>
        void GenerateBdAddr<Ttag>(Object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetOOBData carries its data in BelmeRixCmdSetOOBData and reports Object.
        /// </summary>
        void SetOOBData<Ttag>(Object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This reports the keys through BelmeRixEvtGenerateKeysRsp. SetAuthenticationKeys is the
        /// matching setter.
        /// </summary>
        void GenerateAuthenticationKeys<Ttag>(Object sender, BelmeRixCmdGenerateKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// SetAuthenticationKeys reports Object rather than a key response.
        /// </summary>
        void SetAuthenticationKeys<Ttag>(Object sender, BelmeRixCmdSetAuthenticationKeys info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Callbacks here are typed on BelmeRixEvtUpdateConnectionParametersNotification.
        /// UpdateConnectionParametersResponse is declared to answer it.
        /// </summary>
        void RegisterForUpdateConnectionParametersNotification<Ttag>(Object sender, BelmeRixCmdRegisterForUpdateConnectionParametersNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtUpdateConnectionParametersNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// UpdateConnectionParametersResponse takes a BelmeRixCmdUpdateConnectionParametersRsp and
        /// reports Object.
        /// </summary>
        void UpdateConnectionParametersResponse<Ttag>(Object sender, BelmeRixCmdUpdateConnectionParametersRsp info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers a listener typed on BelmeRixEvtCurrentConnectionParametersNotification.
        /// It has no sync overload.
        /// </summary>
        void RegisterForCurrentConnectionParametersNotification<Ttag>(Object sender, BelmeRixCmdRegisterForCurrentConnectionParametersNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCurrentConnectionParametersNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GetPeerDeviceSecurityKeys takes a BelmeRixCmdGetPeerDeviceSecurityKeys and reports
        /// BelmeRixEvtGetPeerDeviceSecurityKeysRsp.
        /// </summary>
        void GetPeerDeviceSecurityKeys<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Each GATT discovery request types its callback on a ResultProgress event named after the
        /// request, in the same way StartScan types on a progress result.
        /// </summary>
        void DiscoverAllPrimaryServices<Ttag>(Object sender, BelmeRixCmdDiscoverAllPrimaryServices info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Discovery by UUID has its own command and progress event types, separate from
        /// DiscoverAllPrimaryServices.
        /// </summary>
        void DiscoverPrimaryServicesByUUID<Ttag>(Object sender, BelmeRixCmdDiscoverPrimaryServicesByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// FindIncludedServices reports BelmeRixEvtFindIncludedServicesResultProgress.
        /// </summary>
        void FindIncludedServices<Ttag>(Object sender, BelmeRixCmdFindIncludedServices info, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// DiscoverAllCharacteristics reports BelmeRixEvtDiscoverAllCharacteristicsResultProgress.
        /// </summary>
        void DiscoverAllCharacteristics<Ttag>(Object sender, BelmeRixCmdDiscoverAllCharacteristics info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// DiscoverCharacteristicsByUUID reports
        /// BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.
        /// </summary>
        void DiscoverCharacteristicsByUUID<Ttag>(Object sender, BelmeRixCmdDiscoverCharacteristicsByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Descriptor discovery reports
        /// BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.
        /// </summary>
        void DiscoverAllCharacteristicDescriptors<Ttag>(Object sender, BelmeRixCmdDiscoverAllCharacteristicDescriptors info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Each read request is typed on its own Rsp event, and none of them reports Object.
        /// </summary>
        void ReadCharacteristicValue<Ttag>(Object sender, BelmeRixCmdReadCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// A read by UUID reports BelmeRixEvtReadUsingCharacteristicUUIDRsp.
        /// </summary>
        void ReadUsingCharacteristicUUID<Ttag>(Object sender, BelmeRixCmdReadUsingCharacteristicUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// A long read has its own command and response types, distinct from
        /// ReadCharacteristicValue.
        /// </summary>
        void ReadLongCharacteristicValue<Ttag>(Object sender, BelmeRixCmdReadLongCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The response type is named BelmeRixEvtReadMultipleCharacteristicsValueRsp, which differs
        /// in form from the method name, and callers must write it as declared.
        /// </summary>
        void ReadMultipleCharacteristicValues<Ttag>(Object sender, BelmeRixCmdReadMultipleCharacteristicValues info, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Write without response reports Object, the same result type as the acknowledged write on
        /// the next line.
        /// </summary>
        void WriteCharacteristicValueWithoutResponse<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicValueWithoutResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// WriteCharacteristicValue reports Object.
        /// </summary>
        void WriteCharacteristicValue<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicValue info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// WriteLongCharacteristicValue reports Object.
        /// </summary>
        void WriteLongCharacteristicValue<Ttag>(Object sender, BelmeRixCmdWriteLongCharacteristicValue info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// ReliableCharacteristicValueWrites takes a BelmeRixCmdReliableCharacteristicValueWrites
        /// and reports Object.
        /// </summary>
        void ReliableCharacteristicValueWrites<Ttag>(Object sender, BelmeRixCmdReliableCharacteristicValueWrites info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Descriptor reads are typed on Rsp events, while the descriptor writes below report
        /// Object.
        /// </summary>
        void ReadCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdReadCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// ReadLongCharacteristicDescriptor reports BelmeRixEvtReadLongCharacteristicDescriptorRsp.
        /// </summary>
        void ReadLongCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdReadLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// WriteCharacteristicDescriptor reports Object.
        /// </summary>
        void WriteCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicDescriptor info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// WriteLongCharacteristicDescriptor reports Object.
        /// </summary>
        void WriteLongCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdWriteLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Notification and indication registrations use separate event types,
        /// BelmeRixEvtCharacteristicValueNotification and BelmeRixEvtCharacteristicValueIndication.
        /// </summary>
        void RegisterCharacteristicValueNotification<Ttag>(Object sender, BelmeRixCmdRegisterCharacteristicValueNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The indication registration has no sync overload, and neither does the notification
        /// registration above it.
        /// </summary>
        void RegisterCharacteristicValueIndication<Ttag>(Object sender, BelmeRixCmdRegisterCharacteristicValueIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCharacteristicValueIndication, Ttag> cb, Ttag tagData);
        /// <summary>
        /// ExchangeGattMtuSize reports BelmeRixEvtExchangeGattMtuSizeRsp.
        /// </summary>
        void ExchangeGattMtuSize<Ttag>(Object sender, BelmeRixCmdExchangeGattMtuSize info, BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// GattStop takes a BelmeRixCmdGattStop and reports Object.
        /// </summary>
        void GattStop<Ttag>(Object sender, BelmeRixCmdGattStop info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Registering a PSM reports Object. Unlike the Cbfc listener registrations below, this
        /// request also has a sync overload.
        /// </summary>
        void L2CapRegisterPSM<Ttag>(Object sender, BelmeRixCmdRegisterPsm info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// L2CapUnregisterPSM takes its own command type, BelmeRixCmdUnregisterPsm.
        /// </summary>
        void L2CapUnregisterPSM<Ttag>(Object sender, BelmeRixCmdUnregisterPsm info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The L2CAP credit-based methods report through per-operation event types. Establishing a
        /// connection yields BelmeRixEvtCbfcConnectionConfirmation, sending data yields
        /// BelmeRixEvtCbfcDataWriteIndication, and disconnecting yields
        /// BelmeRixEvtCbfcDisconnectConfirmation.
        /// </summary>
        void L2CapCbfcEstablishConnection<Ttag>(Object sender, BelmeRixCmdCbfcEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Sending a connection response reports Object. It is a separate request from
        /// L2CapCbfcEstablishConnection.
        /// </summary>
        void L2CapCbfcSendConnectionResponse<Ttag>(Object sender, BelmeRixCmdCbfcSendConnectionResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Sending flow-control credit reports Object. Credit changes are observed through the Rx
        /// and Tx credit indication registrations below.
        /// </summary>
        void L2CapCbfcSendFlowControlCredit<Ttag>(Object sender, BelmeRixCmdCbfcSendFlowControlCredit info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// Send data reports a BelmeRixEvtCbfcDataWriteIndication rather than an Object result.
        /// </summary>
        void L2CapCbfcSendData<Ttag>(Object sender, BelmeRixCmdCbfcSendData info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb, Ttag tagData);
        void L2CapCbfcSendDisconnect<Ttag>(Object sender, BelmeRixCmdCbfcSendDisconnect info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb, Ttag tagData);
        /// <summary>
        /// L2CapCbfcGetL2CapLimits reports BelmeRixEvtCbfcGetL2CapLimitsRsp.
        /// </summary>
        void L2CapCbfcGetL2CapLimits<Ttag>(Object sender, BelmeRixCmdCbfcGetL2CapLimits info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This and the next four Cbfc registrations each type their callback on a distinct
        /// indication or notification event. None of them has a sync overload.
        /// </summary>
        void L2CapCbfcRegisterForConnectionIndication<Ttag>(Object sender, BelmeRixCmdRegisterForCbfcConnectionIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionIndication, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers for BelmeRixEvtCbfcDisconnectIndication, which is a separate type from
        /// the BelmeRixEvtCbfcDisconnectConfirmation that L2CapCbfcSendDisconnect reports.
        /// </summary>
        void L2CapCbfcRegisterForDisconnectIndication<Ttag>(Object sender, BelmeRixCmdRegisterForCbfcDisconnectIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectIndication, Ttag> cb, Ttag tagData);
        /// <summary>
        /// The method name is spelled RegisterForDataReceivedNotifcation. Implementers and callers
        /// must match that spelling, while its command type is spelled
        /// BelmeRixCmdRegisterForCbfcDataReceivedNotification.
        /// </summary>
        void L2CapCbfcRegisterForDataReceivedNotifcation<Ttag>(Object sender, BelmeRixCmdRegisterForCbfcDataReceivedNotification info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataReceivedNotification, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers for BelmeRixEvtCbfcRxCreditIndication.
        /// </summary>
        void L2CapCbfcRegisterForRxCreditIndication<Ttag>(Object sender, BelmeRixCmdRegisterForCbfcRxCreditIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcRxCreditIndication, Ttag> cb, Ttag tagData);
        /// <summary>
        /// This registers for BelmeRixEvtCbfcTxCreditIndication.
        /// </summary>
        void L2CapCbfcRegisterForTxCreditIndication<Ttag>(Object sender, BelmeRixCmdRegisterForCbfcTxCreditIndication info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcTxCreditIndication, Ttag> cb, Ttag tagData);

        /// <summary>
        /// CancelPendingRequestSync takes a BelmeRixCancelRequestInfo and reports Object. It has no
        /// bool sync parameter and no overload without the Sync suffix.
        /// </summary>
        void CancelPendingRequestSync<Ttag>(Object sender, BelmeRixCancelRequestInfo info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData);
        /// <summary>
        /// From here on, each declaration repeats an earlier request with the same parameter order
        /// and callback type and appends bool sync. Overload resolution picks these only when that
        /// trailing flag is passed.
        /// </summary>
        void InitializeBleStack<Ttag>(Object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetBleStackVersion, with the same command and response
        /// types.
        /// </summary>
        void GetBleStackVersion<Ttag>(Object sender, BelmeRixCmdGetBleStackVersion info, BelmeRixCommandRequestCallback<BelmeRixEvtGetBleStackVersionRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetRssi.
        /// </summary>
        void GetRssi<Ttag>(Object sender, BelmeRixCmdGetRssi info, BelmeRixCommandRequestCallback<BelmeRixEvtGetRssiRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of SetDeviceIoCapabilities, and it reports Object.
        /// </summary>
        void SetDeviceIoCapabilities<Ttag>(Object sender, BelmeRixCmdSetDeviceIoCapabilities info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync GetDeviceIoCapabilities still takes no command object.
        /// </summary>
        void GetDeviceIoCapabilities<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetDeviceIoCapabilitiesRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This sync overload keeps GetLocalBDAddress's info-before-sender order.
        /// </summary>
        void GetLocalBDAddress<Ttag>(BelmeRixCmdGetLocalBDAddr info, Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalBDAddrRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of SetLocalBDAddress, in sender-then-info order.
        /// </summary>
        void SetLocalBDAddress<Ttag>(Object sender, BelmeRixCmdSetLocalBDAddr info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetPeerBDAddress.
        /// </summary>
        void GetPeerBDAddress<Ttag>(Object sender, BelmeRixCmdGetPeerBDAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerBDAddrRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetPeerDeviceHandle.
        /// </summary>
        void GetPeerDeviceHandle<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceHandle info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceHandleRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetLocalDeviceName, with no command object.
        /// </summary>
        void GetLocalDeviceName<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceNameRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetLocalDeviceName<Ttag>(Object sender, BelmeRixCmdSetLocalDeviceName info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetConnectionParameters, with no command object.
        /// </summary>
        void GetConnectionParameters<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetConnectionParametersRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetConnectionParameters<Ttag>(Object sender, BelmeRixCmdSetConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetScanParameters, with no command object.
        /// </summary>
        void GetScanParameters<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanParametersRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetScanParameters<Ttag>(Object sender, BelmeRixCmdSetScanParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of GetLocalDeviceSecurity, with no command object.
        /// </summary>
        void GetLocalDeviceSecurity<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetLocalDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetLocalDeviceSecurity<Ttag>(Object sender, BelmeRixCmdSetLocalDeviceSecurity info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void GetPeerDeviceSecurity<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceSecurity info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The list getters on this line and the next take no command object, even in their sync
        /// form.
        /// </summary>
        void GetBondedDevicesList<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetBondedDevicesListRsp, Ttag> cb, Ttag tagData, bool sync);
        void GetWhiteList<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtGetWhiteListRsp, Ttag> cb, Ttag tagData, bool sync);
        void AddDeviceToWhiteList<Ttag>(Object sender, BelmeRixCmdAddDeviceToWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void RemoveDeviceFromWhiteList<Ttag>(Object sender, BelmeRixCmdRemoveDeviceFromWhiteList info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync ClearWhiteList also takes no command object.
        /// </summary>
        void ClearWhiteList<Ttag>(Object sender, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync StartScan keeps the progress-result callback type of its other overload.
        /// </summary>
        void StartScan<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanProgressResult, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync StopScan keeps BelmeRixEvtScanStoppedNotification as its result type.
        /// RegisterForScanStoppedNotification has no counterpart in this block.
        /// </summary>
        void StopScan<Ttag>(Object sender, BelmeRixCommandRequestCallback<BelmeRixEvtScanStoppedNotification, Ttag> cb, Ttag tagData, bool sync);
        void GetAdvertisementData<Ttag>(Object sender, BelmeRixCmdGetAdvertisementData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetAdvertisementDataRsp, Ttag> cb, Ttag tagData, bool sync);
        void GetScanResponseData<Ttag>(Object sender, BelmeRixCmdGetScanResponseData info, BelmeRixCommandRequestCallback<BelmeRixEvtGetScanResponseDataRsp, Ttag> cb, Ttag tagData, bool sync);
        void EstablishConnection<Ttag>(Object sender, BelmeRixCmdEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtEstablishConnectionRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync TerminateConnection keeps BelmeRixEvtConnectionTerminatedNotification as its result
        /// type.
        /// </summary>
        void TerminateConnection<Ttag>(Object sender, BelmeRixCmdTerminateConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtConnectionTerminatedNotification, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync pairing overload keeps all three callbacks and places tagData before the flag.
        /// </summary>
        void InitiatePairingRequest<Ttag>(Object sender, BelmeRixCmdInitiatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyEntryRequest, Ttag> passkeyEntryCb, BelmeRixCommandRequestCallback<BelmeRixEvtPasskeyDisplayRequest, Ttag> passkeyDisplayCb, Ttag tagData, bool sync);
        void TerminatePairingRequest<Ttag>(Object sender, BelmeRixCmdTerminatePairingRequest info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of PairingPasskeyResponse.
        /// </summary>
        void PairingPasskeyResponse<Ttag>(Object sender, BelmeRixCmdPairingPasskeyResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void UpdateConnectionParameters<Ttag>(Object sender, BelmeRixCmdUpdateConnectionParameters info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void CancelConnection<Ttag>(Object sender, BelmeRixCmdCancelConnection info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync GenerateBdAddr is still typed on BelmeRixEvtGenerateBdAddrRsp.
        /// </summary>
        void GenerateBdAddr<Ttag>(Object sender, BelmeRixCmdGenerateBdAddr info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateBdAddrRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetOOBData<Ttag>(Object sender, BelmeRixCmdSetOOBData info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync key generation keeps BelmeRixEvtGenerateKeysRsp.
        /// </summary>
        void GenerateAuthenticationKeys<Ttag>(Object sender, BelmeRixCmdGenerateKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGenerateKeysRsp, Ttag> cb, Ttag tagData, bool sync);
        void SetAuthenticationKeys<Ttag>(Object sender, BelmeRixCmdSetAuthenticationKeys info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This sync response has no sync registration to pair with, because
        /// RegisterForUpdateConnectionParametersNotification appears only in the first block.
        /// </summary>
        void UpdateConnectionParametersResponse<Ttag>(Object sender, BelmeRixCmdUpdateConnectionParametersRsp info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void GetPeerDeviceSecurityKeys<Ttag>(Object sender, BelmeRixCmdGetPeerDeviceSecurityKeys info, BelmeRixCommandRequestCallback<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync discovery overloads keep their ResultProgress callback types.
        /// </summary>
        void DiscoverAllPrimaryServices<Ttag>(Object sender, BelmeRixCmdDiscoverAllPrimaryServices info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress, Ttag> cb, Ttag tagData, bool sync);
        void DiscoverPrimaryServicesByUUID<Ttag>(Object sender, BelmeRixCmdDiscoverPrimaryServicesByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync);
        void FindIncludedServices<Ttag>(Object sender, BelmeRixCmdFindIncludedServices info, BelmeRixCommandRequestCallback<BelmeRixEvtFindIncludedServicesResultProgress, Ttag> cb, Ttag tagData, bool sync);
        void DiscoverAllCharacteristics<Ttag>(Object sender, BelmeRixCmdDiscoverAllCharacteristics info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicsResultProgress, Ttag> cb, Ttag tagData, bool sync);
        void DiscoverCharacteristicsByUUID<Ttag>(Object sender, BelmeRixCmdDiscoverCharacteristicsByUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress, Ttag> cb, Ttag tagData, bool sync);
        void DiscoverAllCharacteristicDescriptors<Ttag>(Object sender, BelmeRixCmdDiscoverAllCharacteristicDescriptors info, BelmeRixCommandRequestCallback<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync read overloads keep their Rsp callback types.
        /// </summary>
        void ReadCharacteristicValue<Ttag>(Object sender, BelmeRixCmdReadCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync);
        void ReadUsingCharacteristicUUID<Ttag>(Object sender, BelmeRixCmdReadUsingCharacteristicUUID info, BelmeRixCommandRequestCallback<BelmeRixEvtReadUsingCharacteristicUUIDRsp, Ttag> cb, Ttag tagData, bool sync);
        void ReadLongCharacteristicValue<Ttag>(Object sender, BelmeRixCmdReadLongCharacteristicValue info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicValueRsp, Ttag> cb, Ttag tagData, bool sync);
        void ReadMultipleCharacteristicValues<Ttag>(Object sender, BelmeRixCmdReadMultipleCharacteristicValues info, BelmeRixCommandRequestCallback<BelmeRixEvtReadMultipleCharacteristicsValueRsp, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync write overloads report Object, as their other forms do.
        /// </summary>
        void WriteCharacteristicValueWithoutResponse<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicValueWithoutResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void WriteCharacteristicValue<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicValue info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void WriteLongCharacteristicValue<Ttag>(Object sender, BelmeRixCmdWriteLongCharacteristicValue info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void ReliableCharacteristicValueWrites<Ttag>(Object sender, BelmeRixCmdReliableCharacteristicValueWrites info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync descriptor reads keep their Rsp types.
        /// </summary>
        void ReadCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdReadCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync);
        void ReadLongCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdReadLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<BelmeRixEvtReadLongCharacteristicDescriptorRsp, Ttag> cb, Ttag tagData, bool sync);
        void WriteCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdWriteCharacteristicDescriptor info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void WriteLongCharacteristicDescriptor<Ttag>(Object sender, BelmeRixCmdWriteLongCharacteristicDescriptor info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of ExchangeGattMtuSize.
        /// </summary>
        void ExchangeGattMtuSize<Ttag>(Object sender, BelmeRixCmdExchangeGattMtuSize info, BelmeRixCommandRequestCallback<BelmeRixEvtExchangeGattMtuSizeRsp, Ttag> cb, Ttag tagData, bool sync);
        void GattStop<Ttag>(Object sender, BelmeRixCmdGattStop info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The PSM register and unregister requests both have sync overloads.
        /// </summary>
        void L2CapRegisterPSM<Ttag>(Object sender, BelmeRixCmdRegisterPsm info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void L2CapUnregisterPSM<Ttag>(Object sender, BelmeRixCmdUnregisterPsm info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// The sync Cbfc requests follow, but none of the five Cbfc listener registrations is
        /// repeated here.
        /// </summary>
        void L2CapCbfcEstablishConnection<Ttag>(Object sender, BelmeRixCmdCbfcEstablishConnection info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcConnectionConfirmation, Ttag> cb, Ttag tagData, bool sync);
        void L2CapCbfcSendConnectionResponse<Ttag>(Object sender, BelmeRixCmdCbfcSendConnectionResponse info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        void L2CapCbfcSendFlowControlCredit<Ttag>(Object sender, BelmeRixCmdCbfcSendFlowControlCredit info, BelmeRixCommandRequestCallback<Object, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// Sync L2CapCbfcSendData keeps BelmeRixEvtCbfcDataWriteIndication as its result type.
        /// </summary>
        void L2CapCbfcSendData<Ttag>(Object sender, BelmeRixCmdCbfcSendData info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDataWriteIndication, Ttag> cb, Ttag tagData, bool sync);
        void L2CapCbfcSendDisconnect<Ttag>(Object sender, BelmeRixCmdCbfcSendDisconnect info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcDisconnectConfirmation, Ttag> cb, Ttag tagData, bool sync);
        /// <summary>
        /// This is the sync overload of L2CapCbfcGetL2CapLimits and the last declaration in the
        /// interface.
        /// </summary>
        void L2CapCbfcGetL2CapLimits<Ttag>(Object sender, BelmeRixCmdCbfcGetL2CapLimits info, BelmeRixCommandRequestCallback<BelmeRixEvtCbfcGetL2CapLimitsRsp, Ttag> cb, Ttag tagData, bool sync);
    }
}
