/*
 * Builds the command logger's pairing of message types with the routines that turn each message
 * into log text. It does this through one call to RegisterLogHandlerHelper per pairing, giving the
 * message class as the generic argument and a Log routine as a method group. The calls are grouped
 * by area: device information, GATT client, GAP and security, then credit-based channels, with
 * commands before the events that answer or follow them. Getting one more message type into the
 * log takes one more line here, naming its class and its routine.
 */
using System;
using RensaTor.Common.Hardware;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Methods
        /// <summary>
        /// Pairs each message type with the routine that formats it for the command log. The type
        /// argument selects the message, so each handler must accept the type named beside it. A
        /// message type not listed here gets no routine from this method.
        /// </summary>
        private void RegisterLogHandlers()
        {
            // Device information commands come first, followed by the matching responses further
            // down. The order of the calls does not change which routine handles which type.
            RegisterLogHandlerHelper<BelmeRixCmdGetDeviceId>(LogCmdGetDeviceId);
            // The routine says "Versions" in the plural while the type is singular. Its response
            // further down uses the singular in both the type and the routine.
            RegisterLogHandlerHelper<BelmeRixCmdGetSupportedToolVersion>(LogCmdGetSupportedToolVersions);
            // The compiler resolves each routine name against the helper's parameter for the given
            // type argument. A routine whose signature does not fit that parameter is rejected
            // when the code is built, not when a message arrives.
            RegisterLogHandlerHelper<BelmeRixCmdGetHardwareVersion>(LogCmdGetHardwareVersion);
            RegisterLogHandlerHelper<BelmeRixCmdGetFirmwareVersion>(LogCmdGetFirmwareVersion);
            // GAP and GATT roles each have two queries: one for the roles supported and one for
            // the role in use. All four are matched by a response registered in the event block
            // below.
            RegisterLogHandlerHelper<BelmeRixCmdGetSupportedGapRoles>(LogCmdGetSupportedGapRoles);
            RegisterLogHandlerHelper<BelmeRixCmdGetCurrentGapRole>(LogCmdGetCurrentGapRole);
            RegisterLogHandlerHelper<BelmeRixCmdGetSupportedGattRoles>(LogCmdGetSupportedGattRoles);
            RegisterLogHandlerHelper<BelmeRixCmdGetCurrentGattRole>(LogCmdGetCurrentGattRole);
            // No response type for stack initialisation appears in this method. Any reply is
            // logged only if it comes as one of the general status or completion events registered
            // below.
            RegisterLogHandlerHelper<BelmeRixCmdInitBleStack>(LogCmdInitBleStack);
            // Although the name ends in "Notification", the Cmd prefix marks this as a command
            // type, so it sits with the commands rather than the events.
            RegisterLogHandlerHelper<BelmeRixCmdHostTimedoutNotification>(LogCmdHostTimedoutNotification);
            // The type and routine names differ here. The pairing comes from the type argument,
            // not from the names.
            RegisterLogHandlerHelper<BelmeRixCmdGetDeviceDescription>(LogCmdGetDeviceUsbDescriptorInfo);
            // This is likewise a command type whose name ends in "Notification". No event with the
            // same stem is registered here.
            RegisterLogHandlerHelper<BelmeRixCmdHostDisconnectNotification>(LogCmdHostDisconnectNotification);
            // The stack version, RSSI and transmit power queries each have a matching Rsp type,
            // registered in the same order near the end of the response block.
            RegisterLogHandlerHelper<BelmeRixCmdGetBleStackVersion>(LogCmdGetBleStackVersion);
            RegisterLogHandlerHelper<BelmeRixCmdGetRssi>(LogCmdGetRssi);
            RegisterLogHandlerHelper<BelmeRixCmdGetTxPower>(LogCmdGetTxPower);
            // Setting transmit power has no response type in this list; only the Get query is
            // answered by a dedicated Rsp.
            RegisterLogHandlerHelper<BelmeRixCmdSetTxPower>(LogCmdSetTxPower);
            // Channel classification is only set here. The related query, GetHostChannelMap, is
            // registered in the security group with its own response.
            RegisterLogHandlerHelper<BelmeRixCmdSetHostChannelClassification>(LogCmdSetHostChannelClassification);
            // The routine adds an "s" that the type lacks. The event type
            // BelmeRixEvtMiscNotification is registered a few lines down with a routine that adds
            // the word "Event".
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForMiscEventNotification>(LogCmdRegisterForMiscEventNotifications);
            // These two general events are listed before the specific responses because many
            // commands are answered with a status or completion event rather than a dedicated
            // response.
            RegisterLogHandlerHelper<BelmeRixEvtCmdStatus>(LogEvtCmdStatus);
            RegisterLogHandlerHelper<BelmeRixEvtCmdComplete>(LogEvtCmdComplete);
            // From here each Rsp type answers one of the device information queries above, apart
            // from the miscellaneous notification mixed in among them.
            RegisterLogHandlerHelper<BelmeRixEvtGetDeviceIdRsp>(LogEvtGetDeviceIdRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetSupportedToolVersionRsp>(LogEvtGetSupportedToolVersionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetHardwareVersionRsp>(LogEvtGetHardwareVersionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetFirmwareVersionRsp>(LogEvtGetFirmwareVersionRsp);
            // Unlike its neighbours, this entry is a notification and not a query response, and
            // its routine name inserts "Event" where the type has none.
            RegisterLogHandlerHelper<BelmeRixEvtMiscNotification>(LogEvtMiscEventNotification);
            RegisterLogHandlerHelper<BelmeRixEvtGetSupportedGapRolesRsp>(LogEvtGetSupportedGapRolesRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetCurrentGapRoleRsp>(LogEvtGetCurrentGapRoleRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetSupportedGattRolesRsp>(LogEvtGetSupportedGattRolesRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetCurrentGattRoleRsp>(LogEvtGetCurrentGattRoleRsp);
            // This response answers the description command registered earlier with
            // LogCmdGetDeviceUsbDescriptorInfo. Here the routine and type names do agree.
            RegisterLogHandlerHelper<BelmeRixEvtGetDeviceDescriptionRsp>(LogEvtGetDeviceDescriptionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetBleStackVersionRsp>(LogEvtGetBleStackVersionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetRssiRsp>(LogEvtGetRssiRsp);
            // The response block ends with transmit power. Nothing is registered for a set-power
            // reply.
            RegisterLogHandlerHelper<BelmeRixEvtGetTxPowerRsp>(LogEvtGetTxPowerRsp);
            // GATT client commands. Each discovery and read command has a matching result or
            // response event registered below.
            RegisterLogHandlerHelper<BelmeRixCmdDiscoverAllPrimaryServices>(LogCmdDiscoverAllPrimaryServices);
            // The six discovery commands starting here map one to one onto the six ResultProgress
            // event types registered after the GATT commands, in the same order.
            RegisterLogHandlerHelper<BelmeRixCmdDiscoverPrimaryServicesByUUID>(LogCmdDiscoverPrimaryServicesByUUID);
            RegisterLogHandlerHelper<BelmeRixCmdFindIncludedServices>(LogCmdFindIncludedServices);
            RegisterLogHandlerHelper<BelmeRixCmdDiscoverAllCharacteristics>(LogCmdDiscoverAllCharacteristics);
            RegisterLogHandlerHelper<BelmeRixCmdDiscoverCharacteristicsByUUID>(LogCmdDiscoverCharacteristicsByUUID);
            RegisterLogHandlerHelper<BelmeRixCmdDiscoverAllCharacteristicDescriptors>(LogCmdDiscoverAllCharacteristicDescriptors);
            // Read commands begin here. Their responses appear after the progress events in the
            // same order: value, by UUID, long value, multiple values, descriptor and long
            // descriptor.
            RegisterLogHandlerHelper<BelmeRixCmdReadCharacteristicValue>(LogCmdReadCharacteristicValue);
            RegisterLogHandlerHelper<BelmeRixCmdReadUsingCharacteristicUUID>(LogCmdReadUsingCharacteristicUUID);
            RegisterLogHandlerHelper<BelmeRixCmdReadLongCharacteristicValue>(LogCmdReadLongCharacteristicValue);
            // The routine says "CharacteristicValues"; the matching response type says
            // "CharacteristicsValue". Neither spelling affects the pairing.
            RegisterLogHandlerHelper<BelmeRixCmdReadMultipleCharacteristicValues>(LogCmdReadMultipleCharacteristicValues);
            // None of the write commands in this group has a dedicated response type registered,
            // so for writes only the outgoing command has its own routine.
            RegisterLogHandlerHelper<BelmeRixCmdWriteCharacteristicValueWithoutResponse>(LogCmdWriteCharacteristicValueWithoutResponse);
            // The word order differs from the plain write above ("SignedCharacteristicValueWrite"
            // against "WriteCharacteristicValue"). Both are distinct types with separate routines.
            RegisterLogHandlerHelper<BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse>(LogCmdSignedCharacteristicValueWriteWithoutResponse);
            RegisterLogHandlerHelper<BelmeRixCmdWriteCharacteristicValue>(LogCmdWriteCharacteristicValue);
            RegisterLogHandlerHelper<BelmeRixCmdWriteLongCharacteristicValue>(LogCmdWriteLongCharacteristicValue);
            // Reliable writes and the execute-write at the end of this group are separate message
            // types. Each must be registered on its own to be logged.
            RegisterLogHandlerHelper<BelmeRixCmdReliableCharacteristicValueWrites>(LogCmdReliableCharacteristicValueWrites);
            RegisterLogHandlerHelper<BelmeRixCmdReadCharacteristicDescriptor>(LogCmdReadCharacteristicDescriptor);
            RegisterLogHandlerHelper<BelmeRixCmdReadLongCharacteristicDescriptor>(LogCmdReadLongCharacteristicDescriptor);
            RegisterLogHandlerHelper<BelmeRixCmdWriteCharacteristicDescriptor>(LogCmdWriteCharacteristicDescriptor);
            RegisterLogHandlerHelper<BelmeRixCmdWriteLongCharacteristicDescriptor>(LogCmdWriteLongCharacteristicDescriptor);
            // The value notification and value indication events tied to these two registrations
            // are registered among the GATT events below.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterCharacteristicValueNotification>(LogCmdRegisterCharacteristicValueNotification);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterCharacteristicValueIndication>(LogCmdRegisterCharacteristicValueIndication);
            // The MTU exchange is answered by BelmeRixEvtExchangeGattMtuSizeRsp, registered below
            // among the GATT notifications.
            RegisterLogHandlerHelper<BelmeRixCmdExchangeGattMtuSize>(LogCmdExchangeGattMtuSize);
            // Stopping GATT is paired on the event side with BelmeRixEvtGattStopNotification
            // rather than a Rsp type.
            RegisterLogHandlerHelper<BelmeRixCmdGattStop>(LogCmdGattStop);
            // This is the last GATT command. Discovery progress events follow.
            RegisterLogHandlerHelper<BelmeRixCmdExecuteWrite>(LogCmdExecuteWrite);
            // Discovery may answer with several progress events for one command. Each event is
            // logged on its own as it arrives.
            RegisterLogHandlerHelper<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress>(LogEvtDiscoverAllPrimaryServicesResultProgress);
            // Each progress type here shares its stem with a discovery command above, so adding a
            // discovery command needs two lines: one for the command and one for its progress
            // event.
            RegisterLogHandlerHelper<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress>(LogEvtDiscoverPrimaryServicesByUUIDResultProgress);
            RegisterLogHandlerHelper<BelmeRixEvtFindIncludedServicesResultProgress>(LogEvtFindIncludedServicesResultProgress);
            RegisterLogHandlerHelper<BelmeRixEvtDiscoverAllCharacteristicsResultProgress>(LogEvtDiscoverAllCharacteristicsResultProgress);
            RegisterLogHandlerHelper<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress>(LogEvtDiscoverCharacteristicsByUUIDResultProgress);
            RegisterLogHandlerHelper<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress>(LogEvtDiscoverAllCharacteristicDescriptorsResultProgress);
            // The read responses start here, one for each read command registered above.
            RegisterLogHandlerHelper<BelmeRixEvtReadCharacteristicValueRsp>(LogEvtReadCharacteristicValueRsp);
            RegisterLogHandlerHelper<BelmeRixEvtReadUsingCharacteristicUUIDRsp>(LogEvtReadUsingCharacteristicUUIDRsp);
            RegisterLogHandlerHelper<BelmeRixEvtReadLongCharacteristicValueRsp>(LogEvtReadLongCharacteristicValueRsp);
            // The routine name follows the command's spelling ("CharacteristicValues"), not the
            // type's spelling ("CharacteristicsValue").
            RegisterLogHandlerHelper<BelmeRixEvtReadMultipleCharacteristicsValueRsp>(LogEvtReadMultipleCharacteristicValuesRsp);
            RegisterLogHandlerHelper<BelmeRixEvtReadCharacteristicDescriptorRsp>(LogEvtReadCharacteristicDescriptorRsp);
            RegisterLogHandlerHelper<BelmeRixEvtReadLongCharacteristicDescriptorRsp>(LogEvtReadLongCharacteristicDescriptorRsp);
            // Notifications and indications can arrive without a preceding command. They are
            // registered so that unsolicited traffic from the peer also appears in the log.
            RegisterLogHandlerHelper<BelmeRixEvtCharacteristicValueNotification>(LogEvtCharacteristicValueNotification);
            RegisterLogHandlerHelper<BelmeRixEvtCharacteristicValueIndication>(LogEvtCharacteristicValueIndication);
            // No command in this list shares a stem with the error or timeout notifications. These
            // two are logged only as events.
            RegisterLogHandlerHelper<BelmeRixEvtGattErrorNotification>(LogEvtGattErrorNotification);
            // The response to the MTU exchange sits among the notifications rather than with the
            // read responses.
            RegisterLogHandlerHelper<BelmeRixEvtExchangeGattMtuSizeRsp>(LogEvtExchangeGattMtuSizeRsp);
            // This notification is the event counterpart of the GattStop command.
            RegisterLogHandlerHelper<BelmeRixEvtGattStopNotification>(LogEvtGattStopNotification);
            // This is the last GATT event. The GAP and security commands come next.
            RegisterLogHandlerHelper<BelmeRixEvtGattTimeoutNotification>(LogEvtGattTimeoutNotification);
            // GAP, connection, whitelist, bonding and security commands.
            RegisterLogHandlerHelper<BelmeRixCmdSetDeviceIoCapabilities>(LogCmdSetDeviceIoCapabilities);
            // Every Get command in this group has a response type in the response block below, and
            // no Set command in it has one.
            RegisterLogHandlerHelper<BelmeRixCmdGetDeviceIoCapabilities>(LogCmdGetDeviceIoCapabilities);
            RegisterLogHandlerHelper<BelmeRixCmdGetLocalBDAddr>(LogCmdGetLocalBDAddr);
            // Setting the local address has no response registered, while the Get query just above
            // is answered by BelmeRixEvtGetLocalBDAddrRsp.
            RegisterLogHandlerHelper<BelmeRixCmdSetLocalBDAddr>(LogCmdSetLocalBDAddr);
            RegisterLogHandlerHelper<BelmeRixCmdGetPeerBDAddr>(LogCmdGetPeerBDAddr);
            RegisterLogHandlerHelper<BelmeRixCmdGetPeerDeviceHandle>(LogCmdGetPeerDeviceHandle);
            RegisterLogHandlerHelper<BelmeRixCmdGetConnectionParameters>(LogCmdGetConnectionParameters);
            RegisterLogHandlerHelper<BelmeRixCmdSetConnectionParameters>(LogCmdSetConnectionParameters);
            RegisterLogHandlerHelper<BelmeRixCmdGetScanParameters>(LogCmdGetScanParameters);
            RegisterLogHandlerHelper<BelmeRixCmdSetScanParameters>(LogCmdSetScanParameters);
            RegisterLogHandlerHelper<BelmeRixCmdGetLocalDeviceSecurity>(LogCmdGetLocalDeviceSecurity);
            RegisterLogHandlerHelper<BelmeRixCmdSetLocalDeviceSecurity>(LogCmdSetLocalDeviceSecurity);
            RegisterLogHandlerHelper<BelmeRixCmdGetPeerDeviceSecurity>(LogCmdGetPeerDeviceSecurity);
            RegisterLogHandlerHelper<BelmeRixCmdGetBondedDevicesList>(LogCmdGetBondedDevicesList);
            // The types spell "WhiteList" with a capital L, while the routines spell "Whitelist".
            // The four whitelist commands and their response routine follow that pattern.
            RegisterLogHandlerHelper<BelmeRixCmdGetWhiteList>(LogCmdGetWhitelist);
            RegisterLogHandlerHelper<BelmeRixCmdAddDeviceToWhiteList>(LogCmdAddDeviceToWhitelist);
            RegisterLogHandlerHelper<BelmeRixCmdRemoveDeviceFromWhiteList>(LogCmdRemoveDeviceFromWhitelist);
            RegisterLogHandlerHelper<BelmeRixCmdClearWhiteList>(LogCmdClearWhitelist);
            // Scan results are logged through three separate types below: scan progress, directed
            // advertising scan progress, and a scan progress type without the Evt prefix. Each is
            // registered on its own.
            RegisterLogHandlerHelper<BelmeRixCmdStartScan>(LogCmdStartScan);
            RegisterLogHandlerHelper<BelmeRixCmdStopScan>(LogCmdStopScan);
            // The stop notification covered by this registration is logged through
            // BelmeRixEvtScanStoppedNotification in the response block.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForScanStoppedNotification>(LogCmdRegisterForScanStoppedNotification);
            // A connection attempt can be followed by an establish response, an enhanced
            // connection complete event, or the prefix-less connection complete type, all
            // registered below.
            RegisterLogHandlerHelper<BelmeRixCmdEstablishConnection>(LogCmdEstablishConnection);
            // Terminating a connection is paired on the event side with
            // BelmeRixEvtConnectionTerminatedNotification.
            RegisterLogHandlerHelper<BelmeRixCmdTerminateConnection>(LogCmdTerminateConnection);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForDisconnectNotification>(LogCmdRegisterForDisconnectNotification);
            // The routine name adds "Received", which the type lacks. The related event type
            // BelmeRixEvtPairingRequestReceivedNotificaion is spelled differently again.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForPairingRequestNotification>(LogCmdRegisterForPairingRequestReceivedNotification);
            RegisterLogHandlerHelper<BelmeRixCmdInitiatePairingRequest>(LogCmdInitiatePairingRequest);
            // Despite "Response" in its name, this is a command type. The passkey entry and
            // display requests it relates to are event types registered below.
            RegisterLogHandlerHelper<BelmeRixCmdPairingPasskeyResponse>(LogCmdPairingPasskeyResponse);
            RegisterLogHandlerHelper<BelmeRixCmdUpdateConnectionParameters>(LogCmdUpdateConnectionParameters);
            // Cancelling a connection is matched by BelmeRixEvtConnectionCancelledNotification
            // among the events.
            RegisterLogHandlerHelper<BelmeRixCmdCancelConnection>(LogCmdCancelConnection);
            // Address generation has a matching BelmeRixEvtGenerateBdAddrRsp registered in the
            // response block.
            RegisterLogHandlerHelper<BelmeRixCmdGenerateBdAddr>(LogCmdGenerateBdAddr);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForUpdateConnectionParametersNotification>(LogCmdRegisterForUpdateConnectionParametersNotification);
            // This type carries the Cmd prefix, so it is a command whose name reads like a
            // response. It is distinct from BelmeRixEvtUpdateConnectionParametersNotification,
            // registered with the events.
            RegisterLogHandlerHelper<BelmeRixCmdUpdateConnectionParametersRsp>(LogCmdUpdateConnectionParametersRsp);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCurrentConnectionParametersNotification>(LogCmdRegisterForCurrentConnectionParametersNotification);
            // Peer and local security keys are queried separately, and each query has its own Rsp
            // type below.
            RegisterLogHandlerHelper<BelmeRixCmdGetPeerDeviceSecurityKeys>(LogCmdGetPeerDeviceSecurityKeys);
            // The type says "Bd" while the routine says "DeviceBdAddr". The type argument is what
            // ties them together.
            RegisterLogHandlerHelper<BelmeRixCmdResolveAndSetPeerBdAddr>(LogCmdResolveAndSetPeerDeviceBdAddr);
            RegisterLogHandlerHelper<BelmeRixCmdGetLocalDeviceSecurityKeys>(LogCmdGetLocalDeviceSecurityKeys);
            RegisterLogHandlerHelper<BelmeRixCmdGetHostChannelMap>(LogCmdGetHostChannelMap);
            RegisterLogHandlerHelper<BelmeRixCmdRemoveDeviceFromBondList>(LogCmdRemoveDeviceFromBondList);
            RegisterLogHandlerHelper<BelmeRixCmdClearBondList>(LogCmdClearBondList);
            // Data length commands follow. Only the default data length query has an answer,
            // through the general BelmeRixEvtGetDataLengthRsp type.
            RegisterLogHandlerHelper<BelmeRixCmdSetConnectionDataLength>(LogCmdSetConnectionDataLength);
            RegisterLogHandlerHelper<BelmeRixCmdGetDefaultDataLength>(LogCmdGetDefaultDataLength);
            RegisterLogHandlerHelper<BelmeRixCmdSetDefaultDataLength>(LogCmdSetDefaultDataLength);
            // Octet-to-time conversion is answered by BelmeRixEvtConvertOctetToTimeRsp in the
            // response block.
            RegisterLogHandlerHelper<BelmeRixCmdConvertOctetToTime>(LogCmdConvertOctetToTime);
            // The data length changed event tied to this registration is logged by
            // LogEvtDataLengthChangedNotification.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForDataLengthChangedNotification>(LogCmdRegisterForDataLengthChangedNotification);
            // Of the resolving list commands, only the Get query has a response type registered
            // below. Adding, removing and clearing do not.
            RegisterLogHandlerHelper<BelmeRixCmdGetResolvingList>(LogCmdGetResolvingList);
            RegisterLogHandlerHelper<BelmeRixCmdAddDeviceToResolvingList>(LogCmdAddDeviceToResolvingList);
            RegisterLogHandlerHelper<BelmeRixCmdRemoveDeviceFromResolvingList>(LogCmdRemoveDeviceFromResolvingList);
            RegisterLogHandlerHelper<BelmeRixCmdClearResolvingList>(LogCmdClearResolvingList);
            RegisterLogHandlerHelper<BelmeRixCmdGetPeerResolvableAddress>(LogCmdGetPeerResolvableAddress);
            RegisterLogHandlerHelper<BelmeRixCmdGetLocalResolvableAddress>(LogCmdGetLocalResolvableAddress);
            // Address resolution control has no matching response type in this list.
            RegisterLogHandlerHelper<BelmeRixCmdAddressResolutionControl>(LogCmdAddressResolutionControl);
            // The routine name speaks of an RPA timeout interval while the type speaks of a
            // resolvable address timeout. Both refer to the same message, which is fixed by the
            // type argument.
            RegisterLogHandlerHelper<BelmeRixCmdSetResolvableAddressTimeout>(LogCmdSetRpaTimeoutInterval);
            // The type name refers to a local P256 public key, while the routine is named for ECDH
            // keys.
            RegisterLogHandlerHelper<BelmeRixCmdGenerateLocalP256PublicKey>(LogCmdGenerateECDHKeys);
            // The type says "Secured" and "KeyPress", while the routine says "Secure" and adds
            // "Notification".
            RegisterLogHandlerHelper<BelmeRixCmdSendSecuredConnectionKeyPress>(LogCmdSendSecureConnectionKeyPressNotification);
            // The OOB data generation response keeps the type's "Secured" spelling in its routine
            // name.
            RegisterLogHandlerHelper<BelmeRixCmdGenerateSecuredConnectionOobData>(LogCmdGenerateSecureConnectionOOBData);
            RegisterLogHandlerHelper<BelmeRixCmdSetOOBData>(LogCmdSetOOBData);
            // The response to this command is registered with a routine named for security keys,
            // LogEvtGenerateSecurityKeysRsp.
            RegisterLogHandlerHelper<BelmeRixCmdGenerateKeys>(LogCmdGenerateKeys);
            // The type name is spelled "Identitiy". It is used as it stands, so renaming either
            // side means changing this line to match.
            RegisterLogHandlerHelper<BelmeRixCmdSetIdentitiyAddress>(LogCmdSetIdAddr);
            // Responses and events for the GAP and security commands above.
            RegisterLogHandlerHelper<BelmeRixEvtGetDeviceIoCapabilitiesRsp>(LogEvtGetDeviceIoCapabilitiesRsp);
            // The responses from here to the host channel map follow the order of the Get commands
            // above.
            RegisterLogHandlerHelper<BelmeRixEvtGetLocalBDAddrRsp>(LogEvtGetLocalBDAddrRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetPeerBDAddrRsp>(LogEvtGetPeerBDAddrRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetPeerDeviceHandleRsp>(LogEvtGetPeerDeviceHandleRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetConnectionParametersRsp>(LogEvtGetConnectionParametersRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetScanParametersRsp>(LogEvtGetScanParametersRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetLocalDeviceSecurityRsp>(LogEvtGetLocalDeviceSecurityRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetPeerDeviceSecurityRsp>(LogEvtGetPeerDeviceSecurityRsp);
            // The routine spells "Deviceslist" with a lowercase l, unlike the type's
            // "DevicesList".
            RegisterLogHandlerHelper<BelmeRixEvtGetBondedDevicesListRsp>(LogEvtGetBondedDeviceslistRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetWhiteListRsp>(LogEvtGetWhitelistRsp);
            // The first of three scan result types; this one has the Evt prefix and a routine of
            // the same stem.
            RegisterLogHandlerHelper<BelmeRixEvtScanProgressResult>(LogEvtScanProgressResult);
            RegisterLogHandlerHelper<BelmeRixEvtPasskeyEntryRequest>(LogEvtPasskeyEntryRequest);
            RegisterLogHandlerHelper<BelmeRixEvtPasskeyDisplayRequest>(LogEvtPasskeyDisplayRequest);
            // This is the dedicated answer to the establish connection command. The enhanced and
            // prefix-less completion types are registered separately.
            RegisterLogHandlerHelper<BelmeRixEvtEstablishConnectionRsp>(LogEvtEstablishConnectionRsp);
            RegisterLogHandlerHelper<BelmeRixEvtConnectionTerminatedNotification>(LogEvtConnectionTerminatedNotification);
            RegisterLogHandlerHelper<BelmeRixEvtScanStoppedNotification>(LogEvtScanStoppedNotification);
            // The type names "Notificaion" on this line and on the pairing request line are
            // spelled as declared and must match the declarations exactly.
            RegisterLogHandlerHelper<BelmeRixEvtAuthenticationErrorNotificaion>(LogEvtAuthenticationErrorNotificaion);
            // The event is a notification, but the routine name ends in "Rsp". The type argument,
            // not the name, decides the pairing.
            RegisterLogHandlerHelper<BelmeRixEvtCurrentConnectionParametersNotification>(LogEvtCurrentConnectionParametersRsp);
            RegisterLogHandlerHelper<BelmeRixEvtConnectionCancelledNotification>(LogEvtConnectionCancelledNotification);
            // The routine spells "Notification" in full; only the type keeps the shorter spelling.
            RegisterLogHandlerHelper<BelmeRixEvtPairingRequestReceivedNotificaion>(LogEvtPairingRequestReceivedNotification);
            RegisterLogHandlerHelper<BelmeRixEvtGenerateBdAddrRsp>(LogEvtGenerateBdAddrRsp);
            RegisterLogHandlerHelper<BelmeRixEvtUpdateConnectionParametersNotification>(LogEvtUpdateConnectionParametersNotification);
            RegisterLogHandlerHelper<BelmeRixEvtGetPeerDeviceSecurityKeysRsp>(LogEvtGetPeerDeviceSecurityKeysRsp);
            // The routine inserts "Device" before "BdAddr", as the command routine does.
            RegisterLogHandlerHelper<BelmeRixEvtResolveAndSetPeerBdAddrRsp>(LogEvtResolveAndSetPeerDeviceBdAddrRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetLocalDeviceSecurityKeysRsp>(LogEvtGetLocalDeviceSecurityKeysRsp);
            // This response answers GetHostChannelMap. The channel classification setter earlier
            // has none.
            RegisterLogHandlerHelper<BelmeRixEvtGetHostChannelMapRsp>(LogEvtGetHostChannelMapRsp);
            // The type is a general data length response, while the routine name says "Default".
            // The same response type is logged through this one routine.
            RegisterLogHandlerHelper<BelmeRixEvtGetDataLengthRsp>(LogEvtGetDefaultDataLengthRsp);
            RegisterLogHandlerHelper<BelmeRixEvtConvertOctetToTimeRsp>(LogEvtConvertOctetToTimeRsp);
            RegisterLogHandlerHelper<BelmeRixEvtDataLengthChangedNotification>(LogEvtDataLengthChangedNotification);
            // A single response type covers both the peer and the local resolvable address queries
            // registered above.
            RegisterLogHandlerHelper<BelmeRixEvtGetResolvableAddrRsp>(LogEvtGetResolvableAddressRsp);
            RegisterLogHandlerHelper<BelmeRixEvtGetResolvingListRsp>(LogEvtGetResolvingListRsp);
            // The enhanced completion event is registered apart from the establish response, so
            // each is logged by its own routine.
            RegisterLogHandlerHelper<BelmeRixEvtEnhancedConnectionComplete>(LogEvtEnhancedConnectionComplete);
            RegisterLogHandlerHelper<BelmeRixEvtDirectAdvScanProgressResult>(LogEvtDirectAdvScanProgressResult);
            RegisterLogHandlerHelper<BelmeRixEvtGenerateSecuredConnectionOobDataRsp>(LogEvtGenerateSecuredConnectionOobDataRsp);
            // The type says "GenerateKeys" while the routine says "GenerateSecurityKeys".
            RegisterLogHandlerHelper<BelmeRixEvtGenerateKeysRsp>(LogEvtGenerateSecurityKeysRsp);
            RegisterLogHandlerHelper<BelmeRixEvtNumericComparisonRequest>(LogEvtNumericComparisonRequest);
            // Negotiated pairing parameters are logged as their own event type, separate from the
            // passkey and numeric comparison requests.
            RegisterLogHandlerHelper<BelmeRixEvtNegotiatedPairingParameters>(LogEvtNegotiatedPairingParameters);
            // These three types have no "Cmd" or "Evt" prefix but are registered the same way as
            // the others.
            RegisterLogHandlerHelper<BelmeRixConnectionCompleteRsp>(LogConnectionCompleteRsp);
            // Because the type argument selects the message, the missing prefix makes no
            // difference to how these are registered.
            RegisterLogHandlerHelper<BelmeRixScanProgressResultRsp>(LogScanProgressResultRsp);
            RegisterLogHandlerHelper<BelmeRixPairingProcedureRequest>(LogPairingProcedureRequest);
            // Commands for credit-based flow control channels, starting with registering and
            // unregistering a PSM.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterPsm>(LogCmdRegisterPsm);
            // The PSM commands have no response types registered in this method.
            RegisterLogHandlerHelper<BelmeRixCmdUnregisterPsm>(LogCmdUnregisterPsm);
            // Connection and disconnection on a credit-based channel each appear as both an
            // Indication and a Confirmation event type below.
            RegisterLogHandlerHelper<BelmeRixCmdCbfcEstablishConnection>(LogCmdCbfcEstablishConnection);
            RegisterLogHandlerHelper<BelmeRixCmdCbfcSendConnectionResponse>(LogCmdCbfcSendConnectionResponse);
            RegisterLogHandlerHelper<BelmeRixCmdCbfcSendFlowControlCredit>(LogCmdCbfcSendFlowControlCredit);
            // Outgoing data is logged through this command. Incoming data is logged through the
            // data received and data write events registered below.
            RegisterLogHandlerHelper<BelmeRixCmdCbfcSendData>(LogCmdCbfcSendData);
            RegisterLogHandlerHelper<BelmeRixCmdCbfcSendDisconnect>(LogCmdCbfcSendDisconnect);
            // The registration commands only subscribe to channel events. The events they enable
            // are registered separately below.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCbfcConnectionIndication>(LogCmdRegisterForCbfcConnectionIndication);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCbfcDisconnectIndication>(LogCmdRegisterForCbfcDisconnectIndication);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCbfcDataReceivedNotification>(LogCmdRegisterForCbfcDataReceivedNotification);
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCbfcRxCreditIndication>(LogCmdRegisterForCbfcRxCreditIndication);
            // Receive and transmit credits are subscribed separately, and each direction has its
            // own indication event below.
            RegisterLogHandlerHelper<BelmeRixCmdRegisterForCbfcTxCreditIndication>(LogCmdRegisterForCbfcTxCreditIndication);
            // Events for the credit-based channels, covering connection, disconnection, data and
            // the credit counts in each direction.
            RegisterLogHandlerHelper<BelmeRixEvtCbfcConnectionIndication>(LogEvtCbfcConnectionIndication);
            // No RegisterFor command in this list mentions the Confirmation events. They are
            // registered here all the same.
            RegisterLogHandlerHelper<BelmeRixEvtCbfcConnectionConfirmation>(LogEvtCbfcConnectionConfirmation);
            RegisterLogHandlerHelper<BelmeRixEvtCbfcDisconnectIndication>(LogEvtCbfcDisconnectIndication);
            RegisterLogHandlerHelper<BelmeRixEvtCbfcDisconnectConfirmation>(LogEvtCbfcDisconnectConfirmation);
            RegisterLogHandlerHelper<BelmeRixEvtCbfcDataReceivedNotification>(LogEvtCbfcDataReceivedNotification);
            RegisterLogHandlerHelper<BelmeRixEvtCbfcRxCreditIndication>(LogEvtCbfcRxCreditIndication);
            RegisterLogHandlerHelper<BelmeRixEvtCbfcTxCreditIndication>(LogEvtCbfcTxCreditIndication);
            // No registration command above names the data write indication. It is the final
            // pairing the method adds.
            RegisterLogHandlerHelper<BelmeRixEvtCbfcDataWriteIndication>(LogEvtCbfcDataWriteIndication);
        }
        #endregion
    }
}
