/*
 * Turns command and event objects into indented log text, with the amount of detail set by the
 * current log Level. Each handler takes the shared base type BelmeRixProtocolCmdBase and casts it
 * to its concrete command or event type with ConvertToType. It then writes a header line from
 * BelmeRixLogResource, followed by tab-prefixed field lines. Common fields go through the class's
 * shared helpers: LogConnectionHandle, LogDeviceHandle, LogIdAddr and LogBdAddr. Raw byte fields
 * are shown as a joined byte string or mapped to an enum, and some numeric fields are scaled
 * before formatting. Nearly every block needs Level at Normal or above; a few lines need Verbose.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Automation;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Command

        /// <summary>
        /// The command has no payload to show, so at Normal or above only the header line is
        /// written; below Normal nothing is logged.
        /// </summary>
        private void LogCmdClearBondList(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdClearBondList);
            }
        }

        #region DataLength Command

        private void LogCmdSetConnectionDataLength(BelmeRixProtocolCmdBase obj)
        {
            // The cast to the concrete type comes before the level check, so ConvertToType runs
            // even when the level suppresses all output.
            BelmeRixCmdSetConnectionDataLength cmdSetConnectionDataLength = ConvertToType<BelmeRixCmdSetConnectionDataLength>(obj);

            if (Level >= LogLevel.Normal)
            {
                // The header goes first so that the tab-indented field lines after it read as
                // belonging to this command.
                LogAppend(BelmeRixLogResource.LogCmdSetConnectionDataLength);
                // The handle line is written by the class's shared helper, so it looks the same as
                // in every other handler that logs a connection handle.
                LogConnectionHandle(cmdSetConnectionDataLength.ConnectionHandle.Value);
                // The resource string is a format pattern, and the raw Value is passed as its
                // argument. The leading tab indents the line under the header.
                LogAppend("\t" + BelmeRixLogResource.LogMaxTxOctetFormat, cmdSetConnectionDataLength.MaxTxOctects.Value);
                // MaxTxTime is passed through unscaled, unlike the interval fields in the event
                // handlers further down.
                LogAppend("\t" + BelmeRixLogResource.LogMaxTxTimeFormat, cmdSetConnectionDataLength.MaxTxTime.Value);
            }
        }

        private void LogCmdGetDefaultDataLength(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetDefaultDataLength);
            }
        }

        private void LogCmdSetDefaultDataLength(BelmeRixProtocolCmdBase obj)
        {
            // Only the suggested defaults are logged here; no connection handle is involved,
            // unlike the per-connection variant above.
            BelmeRixCmdSetDefaultDataLength cmdSetDefaultDataLength = ConvertToType<BelmeRixCmdSetDefaultDataLength>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetDefaultDataLength);
                LogAppend("\t" + BelmeRixLogResource.LogSuggestedMaxTxOctetFormat, cmdSetDefaultDataLength.SuggestedMaxTxOctects.Value);
                LogAppend("\t" + BelmeRixLogResource.LogSuggestedMaxTxTimeFormat, cmdSetDefaultDataLength.SuggestedMaxTxTime.Value);
            }
        }

        private void LogCmdConvertOctetToTime(BelmeRixProtocolCmdBase obj)
        {
            // Only the octet count the command carries is logged; this handler has no result to
            // show.
            BelmeRixCmdConvertOctetToTime cmdConvertOctetToTime = ConvertToType<BelmeRixCmdConvertOctetToTime>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdConvertOctetToTime);
                // Octects is written as its raw numeric Value with no scaling.
                LogAppend("\t" + BelmeRixLogResource.LogOctetFormat, cmdConvertOctetToTime.Octects.Value);
            }
        }

        /// <summary>
        /// Only the header is logged, since there are no fields to show.
        /// </summary>
        private void LogCmdRegisterForDataLengthChangedNotification(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForDataLengthChangedNotification);
            }
        }

        #endregion DataLength Command

        #region RPA Command
        /// <summary>
        /// A request with no parameters, so only the header appears.
        /// </summary>
        private void LogCmdGetResolvingList(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetResolvingList);
            }
        }

        private void LogCmdAddDeviceToResolvingList(BelmeRixProtocolCmdBase obj)
        {
            // The conversion fills the two key fields and the peer identity address used below.
            BelmeRixCmdAddDeviceToResolvingList cmdAddDeviceToResolvingList = 
                ConvertToType<BelmeRixCmdAddDeviceToResolvingList>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdAddDeviceToResolvingList);
                // Each key's raw bytes are joined into one string by
                // MelreLinUtils.GetRawDataBytesAsString, with ':' between bytes. The peer key is
                // written before the local key.
                LogAppend("\t" + BelmeRixLogResource.LogPeerIrkFormat,
                    MelreLinUtils.GetRawDataBytesAsString(cmdAddDeviceToResolvingList.PeerIrk.Data, ':'));
                LogAppend("\t" + BelmeRixLogResource.LogLocalIrkFormat,
                    MelreLinUtils.GetRawDataBytesAsString(cmdAddDeviceToResolvingList.LocalIrk.Data, ':'));
                // The identity address is formatted by the shared LogIdAddr helper rather than
                // written inline.
                LogIdAddr(cmdAddDeviceToResolvingList.PeerIdAddr);
            }
        }

        private void LogCmdRemoveDeviceFromResolvingList(BelmeRixProtocolCmdBase obj)
        {
            // Only the peer identity address is needed to log a removal, so that is the only field
            // read.
            BelmeRixCmdRemoveDeviceFromResolvingList cmdRemoveDeviceFromResolvingList =
                ConvertToType<BelmeRixCmdRemoveDeviceFromResolvingList>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdRemoveDeviceFromResolvingList);
                LogIdAddr(cmdRemoveDeviceFromResolvingList.PeerIdAddr);
            }
        }

        /// <summary>
        /// Clearing takes no arguments, so only the header is logged.
        /// </summary>
        private void LogCmdClearResolvingList(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdClearResolvingList);
            }
        }

        private void LogCmdGetPeerResolvableAddress(BelmeRixProtocolCmdBase obj)
        {
            // The address to resolve is identified by the peer identity address, which the shared
            // helper prints.
            BelmeRixCmdGetPeerResolvableAddress cmdGetPeerResolvableAddress =
                ConvertToType<BelmeRixCmdGetPeerResolvableAddress>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetPeerResolvableAddress);
                LogIdAddr(cmdGetPeerResolvableAddress.PeerIdAddr);
            }
        }

        private void LogCmdGetLocalResolvableAddress(BelmeRixProtocolCmdBase obj)
        {
            // This handler also reads the command's PeerIdAddr field and passes it to LogIdAddr,
            // the same way as the peer variant above.
            BelmeRixCmdGetLocalResolvableAddress cmdGetLocalResolvableAddress =
                ConvertToType<BelmeRixCmdGetLocalResolvableAddress>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetLocalResolvableAddress);
                LogIdAddr(cmdGetLocalResolvableAddress.PeerIdAddr);
            }
        }

        private void LogCmdAddressResolutionControl(BelmeRixProtocolCmdBase obj)
        {
            // Control is a single raw value that is shown as enable or disable text, not as a
            // number.
            BelmeRixCmdAddressResolutionControl cmdAddressResolutionControl = 
                ConvertToType<BelmeRixCmdAddressResolutionControl>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdAddressResolutionControl);
                // Any Control value above zero shows as enable, and zero shows as disable. For
                // example, 1 or 5 print enable and 0 prints disable.
                LogAppend("\t" + BelmeRixLogResource.LogControlFormat, 
                    cmdAddressResolutionControl.Control.Value > 0? BelmeRixLogResource.LogEnable : BelmeRixLogResource.LogDisable);
            }
        }

        private void LogCmdSetRpaTimeoutInterval(BelmeRixProtocolCmdBase obj)
        {
            // The method name says RPA timeout, but it casts to
            // BelmeRixCmdSetResolvableAddressTimeout and logs that command's TimeoutInSeconds
            // field.
            BelmeRixCmdSetResolvableAddressTimeout cmdSetResolvableAddressTimeout =
                ConvertToType<BelmeRixCmdSetResolvableAddressTimeout>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetResolvableAddressTimeout);
                // TimeoutInSeconds is passed unscaled to the format string.
                LogAppend("\t" + BelmeRixLogResource.LogRpaTimeoutFormat,
                    cmdSetResolvableAddressTimeout.TimeoutInSeconds.Value);
            }
        }
        #endregion RPA Command

        #region Security

        /// <summary>
        /// No key material is carried by this request, so only the header line is written.
        /// </summary>
        private void LogCmdGenerateECDHKeys(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGenerateEcdhKey);
            }
        }

        private void LogCmdSendSecureConnectionKeyPressNotification(BelmeRixProtocolCmdBase obj)
        {
            // The conversion gives the connection handle and the raw key press notification byte
            // used below.
            BelmeRixCmdSendSecuredConnectionKeyPress cmdSendSecuredConnectionKeyPress =
                ConvertToType<BelmeRixCmdSendSecuredConnectionKeyPress>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSendSecureConnectionKeyPressNotification);
                LogConnectionHandle(cmdSendSecuredConnectionKeyPress.ConnectionHandle.Value);
                // ConvertValueToEnum maps the raw byte to BelmeRixAutoKeyPressNotification, so the
                // format receives an enum value rather than the bare number.
                LogAppend("\t" + BelmeRixLogResource.LogKeyPressNotificationFormat, 
                    cmdSendSecuredConnectionKeyPress.KeyPressNotification.Value.ConvertValueToEnum<BelmeRixAutoKeyPressNotification, Byte>());
            }
        }

        private void LogCmdGenerateSecureConnectionOOBData(BelmeRixProtocolCmdBase obj)
        {
            // Only the Rand field of this command is logged.
            BelmeRixCmdGenerateSecuredConnectionOobData cmdGenerateSecuredConnectionOobData =
                ConvertToType<BelmeRixCmdGenerateSecuredConnectionOobData>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGenerateSecureConnectionOOBData);
                // Rand's bytes are joined with ':' by the same helper used for the resolving-list
                // keys.
                LogAppend("\t" + BelmeRixLogResource.LogRandFormat,
                    MelreLinUtils.GetRawDataBytesAsString(cmdGenerateSecuredConnectionOobData.Rand.Data, ':'));
            }
        }

        private void LogCmdSetOOBData(BelmeRixProtocolCmdBase obj)
        {
            // The conversion exposes the handle, the flag and two byte blocks, all of which are
            // logged.
            BelmeRixCmdSetOOBData cmdSetOOBData =
                ConvertToType<BelmeRixCmdSetOOBData>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetOOBData);
                LogConnectionHandle(cmdSetOOBData.ConnectionHandle.Value);
                // Only an OobFlag value of exactly 1 shows as enable. Every other value, including
                // 0 and 2, shows as disable. This is a stricter test than the greater-than-zero
                // check used for Control above.
                LogAppend("\t" + BelmeRixLogResource.LogOOBFlagFormat,
                    cmdSetOOBData.OobFlag.Value == 1 ? BelmeRixLogResource.LogEnable : BelmeRixLogResource.LogDisable);
                // LogOobKey and LogOobData are used as format patterns with the joined byte string
                // as their argument, in the same way as the Format-suffixed resources.
                LogAppend("\t" + BelmeRixLogResource.LogOobKey,
                    MelreLinUtils.GetRawDataBytesAsString(cmdSetOOBData.OobKey.Data, ':'));
                LogAppend("\t" + BelmeRixLogResource.LogOobData,
                    MelreLinUtils.GetRawDataBytesAsString(cmdSetOOBData.OobData.Data, ':'));
            }
        }

        private void LogCmdGenerateKeys(BelmeRixProtocolCmdBase obj)
        {
            // KeyFlags is read as a byte and mapped to BelmeRixAutoAuthenticationKeyFlag before
            // logging.
            BelmeRixCmdGenerateKeys cmdGenerateKeys = ConvertToType<BelmeRixCmdGenerateKeys>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGenerateSecurityKeys);
                // The mapped enum value goes to the format string, so how a combination of flags
                // is rendered depends on that enum's formatting.
                LogAppend("\t" + BelmeRixLogResource.LogSecurityKeyFlagsFormat,
                    cmdGenerateKeys.KeyFlags.Value.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag, byte>());
            }
        }

        #endregion Security

        private void LogCmdSetIdAddr(BelmeRixProtocolCmdBase obj)
        {
            // The type name is spelled BelmeRixCmdSetIdentitiyAddress, and it must be referenced
            // exactly as spelled.
            BelmeRixCmdSetIdentitiyAddress cmdSetIdentitiyAddress = 
                ConvertToType<BelmeRixCmdSetIdentitiyAddress>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetIdAddr);
                // The identity address uses the same LogIdAddr helper as the resolving-list
                // commands, so all identity addresses are printed in one format.
                LogIdAddr(cmdSetIdentitiyAddress.IdentityAddress);
            }
        }
        #endregion Command

        #region Event

        private void LogEvtGetDeviceIoCapabilitiesRsp(BelmeRixProtocolCmdBase obj)
        {
            // Event handlers follow the same pattern as command handlers: cast, check the level,
            // write the header, then write indented fields.
            BelmeRixEvtGetDeviceIoCapabilitiesRsp evtGetDeviceIoCapabilitiesRsp = ConvertToType<BelmeRixEvtGetDeviceIoCapabilitiesRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetDeviceIoCapabilitiesRsp);
                // The raw IoCapabilities byte is mapped to BelmeRixAutoDeviceIoCapabilities before
                // it is formatted.
                LogAppend("\t" + BelmeRixLogResource.LogIoCapabilitiesFormat,
                    evtGetDeviceIoCapabilitiesRsp.IoCapabilities.Value.ConvertValueToEnum<BelmeRixAutoDeviceIoCapabilities, byte>());
            }
        }

        private void LogEvtGetLocalBDAddrRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetLocalBDAddrRsp evtGetLocalBDAddrRsp = ConvertToType<BelmeRixEvtGetLocalBDAddrRsp>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetLocalBDAddrRsp);
                // The local address is printed with LogBdAddr, the device address helper, not with
                // the identity-address helper.
                LogBdAddr(evtGetLocalBDAddrRsp.LocalBDAddr);
            }
        }

        private void LogEvtGetPeerBDAddrRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetPeerBDAddrRsp evtGetPeerBDAddrRsp = ConvertToType<BelmeRixEvtGetPeerBDAddrRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetPeerBDAddrRsp);
                // The device handle line is written before the peer address, so the address reads
                // as belonging to that handle.
                LogDeviceHandle(evtGetPeerBDAddrRsp.DeviceHandle.Value);
                LogBdAddr(evtGetPeerBDAddrRsp.PeerBDAddr);
            }
        }

        private void LogEvtGetPeerDeviceHandleRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetPeerDeviceHandleRsp evtGetPeerDeviceHandleRsp = ConvertToType<BelmeRixEvtGetPeerDeviceHandleRsp>(obj);

            // Unlike most handlers, this one needs Verbose. At Normal the event is converted but
            // nothing is written.
            if (Level >= LogLevel.Verbose)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetPeerDeviceHandleRsp);
                LogDeviceHandle(evtGetPeerDeviceHandleRsp.DeviceHandle.Value);
            }
        }
        
        private void LogEvtGetConnectionParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetConnectionParametersRsp evtGetConnectionParametersRsp = ConvertToType<BelmeRixEvtGetConnectionParametersRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetConnectionParametersRsp);
                // Each unit of the interval fields is multiplied by 1.25 before formatting. For
                // example, a raw value of 24 is logged as 30, and 6 as 7.5.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMinFormat,
                    evtGetConnectionParametersRsp.ConnectionIntervalMin.Value * 1.25);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMaxFormat,
                    evtGetConnectionParametersRsp.ConnectionIntervalMax.Value * 1.25);
                // SlaveLatency is a count, so it is passed through unscaled.
                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat,
                    evtGetConnectionParametersRsp.SlaveLatency.Value);
                // SupervisionTimeout is multiplied by 10d, which also makes the argument a double.
                // A raw value of 100 is logged as 1000.
                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat,
                    evtGetConnectionParametersRsp.SupervisionTimeout.Value * 10d);
                // InitiatorFilterPolicy is logged as its raw value, not mapped to an enum.
                LogAppend("\t" + BelmeRixLogResource.LogInitiatorFilterPolicyFormat,
                    evtGetConnectionParametersRsp.InitiatorFilterPolicy.Value);
                LogAppend("\t" + BelmeRixLogResource.LogLocalBDAddrTypeFormat,
                    evtGetConnectionParametersRsp.LocalBDAddrType.Value.ConvertValueToEnum<BelmeRixAutoBdAddrType, byte>());
                // The CE length and scan timing fields use a factor of 0.625. A raw value of 160
                // is logged as 100, and 16 as 10.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionCeLengthMinFormat,
                    evtGetConnectionParametersRsp.MinimumCeLength.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionCeLengthMaxFormat,
                    evtGetConnectionParametersRsp.MaximumCeLength.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionScanIntervalFormat,
                    evtGetConnectionParametersRsp.ConnectionScanInterval.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionScanWindowFormat,
                    evtGetConnectionParametersRsp.ConnectionScanWindow.Value * 0.625);
            }
        }

        private void LogEvtGetScanParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetScanParametersRsp evtGetScanParametersRsp = ConvertToType<BelmeRixEvtGetScanParametersRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetScanParametersRsp);
                // Scan type, address type, procedure type and duplicate policy are each mapped to
                // their own enum. ScanFilterPolicy stays numeric.
                LogAppend("\t" + BelmeRixLogResource.LogScanTypeFormat,
                    evtGetScanParametersRsp.ScanType.Value.ConvertValueToEnum<BelmeRixAutoScanType, byte>());
                // Interval and window use the same 0.625 factor as the connection scan fields, so
                // a raw value of 2048 is logged as 1280.
                LogAppend("\t" + BelmeRixLogResource.LogScanIntervalFormat,
                    evtGetScanParametersRsp.ScanInterval.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogScanWindowFormat,
                    evtGetScanParametersRsp.ScanWindow.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogLocalBDAddrTypeFormat,
                    evtGetScanParametersRsp.LocalBDAddrType.Value.ConvertValueToEnum<BelmeRixAutoBdAddrType, byte>());
                LogAppend("\t" + BelmeRixLogResource.LogScanProcedureTypeFormat,
                    evtGetScanParametersRsp.ScanProcedureType.Value.ConvertValueToEnum<BelmeRixAutoDiscoveryType, byte>());
                LogAppend("\t" + BelmeRixLogResource.LogScanFilterPolicyFormat,
                    evtGetScanParametersRsp.ScanFilterPolicy.Value);
                LogAppend("\t" + BelmeRixLogResource.LogDuplicateFilterPolicyFormat,
                    evtGetScanParametersRsp.DuplicateFilterPolicy.Value.ConvertValueToEnum<BelmeRixAutoScanDuplicateFilterPolicy, byte>());
                // A ScanTimeout of zero is treated as having no timeout and is logged as
                // continuous instead of as a number.
                if (evtGetScanParametersRsp.ScanTimeout.Value == 0)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogScanContinuous);
                }
                else
                {
                    // Multiplying by 1d changes only the type, to double. The value itself is
                    // unchanged, so a raw 30 is logged as 30.
                    LogAppend("\t" + BelmeRixLogResource.LogScanTimeoutFormat, evtGetScanParametersRsp.ScanTimeout.Value * 1d);
                }
            }
        }

        private void LogEvtGetLocalDeviceSecurityRsp(BelmeRixProtocolCmdBase obj)
        {
            // Security level, key size and bonding are logged raw. Only PairingProperties is
            // mapped to an enum.
            BelmeRixEvtGetLocalDeviceSecurityRsp evtGetLocalDeviceSecurityRsp = ConvertToType<BelmeRixEvtGetLocalDeviceSecurityRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetLocalDeviceSecurityRsp);
                LogAppend("\t" + BelmeRixLogResource.LogSecurityLevelFormat, evtGetLocalDeviceSecurityRsp.SecurityLevel.Value);
                LogAppend("\t" + BelmeRixLogResource.LogEncryptionKeySizeFormat, evtGetLocalDeviceSecurityRsp.EncryptionKeySize.Value);
                LogAppend("\t" + BelmeRixLogResource.LogBondingFormat, evtGetLocalDeviceSecurityRsp.Bonding.Value);
                // PairingProperties goes through BelmeRixAutoPairingProperties, so the format gets
                // the enum value.
                LogAppend("\t" + BelmeRixLogResource.LogPairingPropertiesFormat,
                    evtGetLocalDeviceSecurityRsp.PairingProperties.Value.ConvertValueToEnum<BelmeRixAutoPairingProperties, byte>());
            }
        }

        private void LogEvtGetPeerDeviceSecurityRsp(BelmeRixProtocolCmdBase obj)
        {
            // The peer variant logs the same four fields as the local one, preceded by the peer's
            // device handle.
            BelmeRixEvtGetPeerDeviceSecurityRsp evtGetPeerDeviceSecurityRsp = ConvertToType<BelmeRixEvtGetPeerDeviceSecurityRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetPeerDeviceSecurityRsp);
                LogDeviceHandle(evtGetPeerDeviceSecurityRsp.DeviceHandle.Value);
                LogAppend("\t" + BelmeRixLogResource.LogSecurityLevelFormat, evtGetPeerDeviceSecurityRsp.SecurityLevel.Value);
                LogAppend("\t" + BelmeRixLogResource.LogEncryptionKeySizeFormat, evtGetPeerDeviceSecurityRsp.EncryptionKeySize.Value);
                LogAppend("\t" + BelmeRixLogResource.LogBondingFormat, evtGetPeerDeviceSecurityRsp.Bonding.Value);
                LogAppend("\t" + BelmeRixLogResource.LogPairingPropertiesFormat,
                    evtGetPeerDeviceSecurityRsp.PairingProperties.Value.ConvertValueToEnum<BelmeRixAutoPairingProperties, byte>());
            }
        }

        private void LogEvtGetBondedDeviceslistRsp(BelmeRixProtocolCmdBase obj)
        {
            // The list is walked only at Normal or above. An empty list produces just the header
            // line.
            BelmeRixEvtGetBondedDevicesListRsp evtGetBondedDevicesListRsp = ConvertToType<BelmeRixEvtGetBondedDevicesListRsp>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetBondedDeviceslistRsp);
                // The counter starts at 1 so entries are numbered from one. The post-increment
                // gives the first entry 1 and the third entry 3.
                Int32 i = 1;
                foreach (var item in evtGetBondedDevicesListRsp.BondedDevicesList)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogBondedDeviceFormat, i++);
                    // A dashed separator line goes between each entry number and that entry's
                    // address.
                    LogAppend("\t------------------------");
                    // Only PeerBDAddr is logged for each bonded device, even if the item carries
                    // other fields.
                    LogBdAddr(item.PeerBDAddr);
                }
            }
        }

        private void LogEvtGetWhitelistRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetWhiteListRsp evtGetWhiteListRsp = ConvertToType<BelmeRixEvtGetWhiteListRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetWhitelistRsp);
                // Numbering restarts at 1 on every call, because the counter is local to the
                // method.
                Int32 i = 1;
                foreach (var item in evtGetWhiteListRsp.WhiteList)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogWhitelistItemFormat, i++);
                    LogAppend("\t------------------------");
                    // Whitelist entries print only their address, with the same layout as bonded
                    // devices.
                    LogBdAddr(item.PeerBDAddr);
                }
            }
        }
        private void LogEvtScanProgressResult(BelmeRixProtocolCmdBase obj)
        {
            // The progress result can hold several discovered devices, and each one is logged as a
            // numbered block.
            BelmeRixEvtScanProgressResult evtScanProgressResult = 
                ConvertToType<BelmeRixEvtScanProgressResult>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtScanProgressResult);
                Int32 i = 1;
                foreach (var singledevice in evtScanProgressResult.ScanDevices)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogDiscoveredItemFormat, i++);
                    LogAppend("\t------------------------");
                    // The raw AdvEventType byte is first mapped to BelmeRixAdvEventType and then
                    // turned into its description text by GetEnumValueDescription, so the log
                    // shows text rather than a number.
                    LogAppend("\t" + BelmeRixLogResource.LogAdvEventTypeFormat, 
                        MelreLinUtils.GetEnumValueDescription(
                            MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAdvEventType, Byte>(
                                    singledevice.AdvEventType.Value)));
                    LogBdAddr(singledevice.PeerBDAddr);
                    // The advertising payload bytes are joined with ':' in the same way as the key
                    // fields.
                    LogAppend("\t" + BelmeRixLogResource.LogAdvEventDataFormat, 
                        MelreLinUtils.GetRawDataBytesAsString(singledevice.EventData.Data, ':'));
                    // Rssi is reinterpreted as a signed byte before formatting, so high raw values
                    // become negative. For example, a raw 196 (0xC4) is logged as -60, and 255 as
                    // -1.
                    LogAppend("\t" + BelmeRixLogResource.LogRssiFormat,
                        (SByte)singledevice.Rssi.Value);
                }
            }
        }

        private void LogEvtPasskeyEntryRequest(BelmeRixProtocolCmdBase obj)
        {
            // Only the connection handle is logged, since the request itself carries no passkey.
            BelmeRixEvtPasskeyEntryRequest evtPasskeyEntryRequest = ConvertToType<BelmeRixEvtPasskeyEntryRequest>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtPasskeyEntryRequest);
                LogConnectionHandle(evtPasskeyEntryRequest.ConnectionHandle.Value);
            }
        }

        private void LogEvtPairingRequestReceivedNotification(BelmeRixProtocolCmdBase obj)
        {
            // The type name is spelled BelmeRixEvtPairingRequestReceivedNotificaion, and it must
            // be used exactly as spelled.
            BelmeRixEvtPairingRequestReceivedNotificaion evtPairingRequestReceivedNotificaion = 
                ConvertToType<BelmeRixEvtPairingRequestReceivedNotificaion>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtPairingRequestReceivedNotification);
                LogConnectionHandle(evtPairingRequestReceivedNotificaion.ConnectionHandle.Value);
                // At Normal, the handle, security level and key size are written as raw values.
                LogAppend("\t" + BelmeRixLogResource.LogSecurityLevelFormat, evtPairingRequestReceivedNotificaion.SecurityLevel.Value);
                LogAppend("\t" + BelmeRixLogResource.LogEncryptionKeySizeFormat, evtPairingRequestReceivedNotificaion.EncryptionKeySize.Value);
            }
            // This second check is independent of the first, so Bonding is appended only when
            // Level reaches Verbose. It comes after the Normal fields.
            if (Level >= LogLevel.Verbose)
            {
                LogAppend("\t" + BelmeRixLogResource.LogBondingFormat, evtPairingRequestReceivedNotificaion.Bonding.Value);
            }
        }

        private void LogEvtPasskeyDisplayRequest(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtPasskeyDisplayRequest evtPasskeyDisplayRequest = ConvertToType<BelmeRixEvtPasskeyDisplayRequest>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtPasskeyDisplayRequest);
                LogConnectionHandle(evtPasskeyDisplayRequest.ConnectionHandle.Value);
                // DisplayData is written as its raw Value through the passkey format.
                LogAppend("\t" + BelmeRixLogResource.LogPasskeyFormat, evtPasskeyDisplayRequest.DisplayData.Value);
            }
        }

        private void LogEvtEstablishConnectionRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtEstablishConnectionRsp evtEstablishConnectionRsp = 
                ConvertToType<BelmeRixEvtEstablishConnectionRsp>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtEstablishConnectionRsp);
                // Only the new connection handle is logged for this response.
                LogConnectionHandle(evtEstablishConnectionRsp.ConnectionHandle.Value);
            }
        }

        private void LogEvtConnectionTerminatedNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtConnectionTerminatedNotification evtConnectionTerminatedNotification =
                ConvertToType<BelmeRixEvtConnectionTerminatedNotification>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtConnectionTerminatedNotification);
                LogConnectionHandle(evtConnectionTerminatedNotification.ConnectionHandle.Value);
                // The Reason byte is mapped to BelmeRixHciStatusCode, so the terminate reason is
                // shown as a status code value rather than a bare number.
                LogAppend("\t" + BelmeRixLogResource.LogReasonFormat, 
                    evtConnectionTerminatedNotification.Reason.Value.ConvertValueToEnum<BelmeRixHciStatusCode, byte>());
            }
        }

        #endregion Event
    }
}
