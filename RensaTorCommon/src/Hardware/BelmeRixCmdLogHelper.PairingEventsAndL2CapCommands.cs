/*
 * Turns BLE firmware events (scan, connection parameters, pairing and security keys, data length,
 * address resolution) and outgoing L2CAP credit-based channel commands into indented log lines.
 * Most methods cast the generic protocol object to its concrete type with ConvertToType. They
 * return without output unless Level is at least LogLevelBasic. Otherwise they write a header
 * resource string, then tab-prefixed fields through LogAppend and shared helpers such as
 * LogConnectionHandle and LogBdAddr. Three dispatchers (connection complete, scan progress,
 * pairing procedure) skip the level check, unwrap ResponsePacket and hand it to the matching event
 * logger. Raw timing fields are scaled before they are written.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using RensaTor.Common.Hardware;
using System.Xml.Schema;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Automation;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Command logger helper. It captures all events received from the BLE device, and 
    /// also various commands that were sent to the stack. It can be set up to log a particular
    /// level of information.
    /// </summary>
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Logging Functions

        #region Events from firmware

        ///<summary>
        /// Logs the "ScanStopped" event.
        ///</summary>
        ///<param name="obj">Command object.</param> 
        private void LogEvtScanStoppedNotification(BelmeRixProtocolCmdBase obj)
        {
            // The argument is never read; only the header line is written, and only at
            // LogLevelBasic or above.
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtScanStoppedNotification);
            }
        }
        
        ///<summary>
        /// Logs the "AuthenticationError" event.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogEvtAuthenticationErrorNotificaion(BelmeRixProtocolCmdBase obj)
        {
            // The conversion runs before the level check, so in this method and most others the
            // cast to the concrete event type happens even when nothing is logged.
            BelmeRixEvtAuthenticationErrorNotificaion rsp = ConvertToType<BelmeRixEvtAuthenticationErrorNotificaion>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtAuthenticationErrorNotificaion);

                // The connection handle is written before the status, so each status line follows
                // the connection it belongs to.
                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // The hex text is the fallback; it is kept only when the status byte has no
                // matching BelmeRixGapAuthenticationErrorCode member.
                string data = string.Format(BelmeRixLogResource.LogByteFormat, rsp.Status.Value);

                BelmeRixGapAuthenticationErrorCode errCodeEnum;
                bool isValidValue = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixGapAuthenticationErrorCode, byte>(
                    rsp.Status.Value, out errCodeEnum);
                if (isValidValue)
                {
                    data = errCodeEnum.ToString();
                }

                // The tab is joined onto the resource format before formatting, so every field
                // line is indented under the header, and data is the only argument.
                LogAppend("\t" + BelmeRixLogResource.LogStatusFormat, data);
            }
        }

        ///<summary>
        /// Logs the "CurrentConnectionParametersRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtCurrentConnectionParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCurrentConnectionParametersNotification rsp = ConvertToType
                <BelmeRixEvtCurrentConnectionParametersNotification>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtCurrentConnectionParametersRsp);

                LogAppend("\t" + BelmeRixLogResource.LogHciStatusFormat, rsp.HciStatus.Value);

                // The raw interval counts 1.25 ms units, as in Bluetooth LE; a raw value of 24 is
                // logged as 30.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalFormat, rsp.ConnectionInterval.Value * 1.25);

                // Latency is a count of connection events, so it is written unscaled.
                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat, rsp.ConnectionLatency.Value);

                // The raw timeout counts 10 ms units; multiplying by 10d gives a double, so a raw
                // 400 is logged as 4000.
                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat, rsp.SupervisionTimeout.Value * 10d);
            }
        }

        ///<summary>
        /// Logs the "ConnectionCancelled" event.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogEvtConnectionCancelledNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtConnectionCancelledNotification rsp = ConvertToType<BelmeRixEvtConnectionCancelledNotification>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtConnectionCancelledNotification);
            }
        }

        ///<summary>
        /// Logs the "GenerateBdAddrRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGenerateBdAddrRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGenerateBdAddrRsp rsp = ConvertToType<BelmeRixEvtGenerateBdAddrRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGenerateBdAddrRsp);
                // The single-argument LogBdAddr overload uses its own labels, unlike the
                // three-argument calls below that pass the type and address formats explicitly.
                LogBdAddr(rsp.GeneratedBdAddr);
            }
        }

        ///<summary>
        /// Logs the "UpdateConnectionParametersNotification" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtUpdateConnectionParametersNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtUpdateConnectionParametersNotification rsp = ConvertToType
                <BelmeRixEvtUpdateConnectionParametersNotification>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtUpdateConnectionParametersNotification);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // Minimum and maximum are scaled the same way as the current interval; raw values
                // 6 and 3200 become 7.5 and 4000.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMinFormat, rsp.ConnectionIntervalMin.Value * 1.25);

                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMaxFormat, rsp.ConnectionIntervalMax.Value * 1.25);

                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat, rsp.ConnectionLatency.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat, rsp.SupervisionTimeout.Value * 10d);
            }
        }

        ///<summary>
        /// Logs the "GetPeerDeviceSecurityKeysRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetPeerDeviceSecurityKeysRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetPeerDeviceSecurityKeysRsp rsp = ConvertToType<BelmeRixEvtGetPeerDeviceSecurityKeysRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetPeerDeviceSecurityKeysRsp);

                // Only the peer variant logs a device handle; the local-keys method has no handle
                // and otherwise writes the same fields in the same order, so edits to one usually
                // belong in the other.
                LogDeviceHandle(rsp.DeviceHandle.Value);

                // ConvertValueToEnum's result is passed straight to the format, with no separate
                // fallback branch like the one in the authentication-error logger.
                LogAppend("\t" + BelmeRixLogResource.LogSecurityKeyFlagsFormat, 
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag, byte>(
                    rsp.KeyFlags.Value));

                // Here string.Format fills the resource first and the tab is added after, whereas
                // most other lines pass format and argument to LogAppend separately; each key's
                // bytes are rendered with ':' as the separator argument.
                LogAppend("\t" + string.Format(BelmeRixLogResource.LogLtk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Ltk.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogMId, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.MId.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Irk.Data, ':')));

                // The identity address and its address type are two separate format arguments, so
                // the LogIdAddr resource must take both placeholders.
                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIdAddr, 
                    rsp.IdAddr.BluetoothDeviceAddress, 
                    rsp.IdAddr.BluetoothDeviceAddressType));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogCsrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Csrk.Data, ':')));
            }
        }

        ///<summary>
        /// Logs the "ResolveAndSetPeerDeviceBdAddrRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtResolveAndSetPeerDeviceBdAddrRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtResolveAndSetPeerBdAddrRsp rsp = ConvertToType<BelmeRixEvtResolveAndSetPeerBdAddrRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtResolveAndSetPeerDeviceBdAddrRsp);

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogResolveAndSetPeerDeviceBdAddrRspStatus, 
                    rsp.Status.Value));
            }
        }

        ///<summary>
        /// Logs the "GetLocalDeviceSecurityKeysRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetLocalDeviceSecurityKeysRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetLocalDeviceSecurityKeysRsp rsp = ConvertToType<BelmeRixEvtGetLocalDeviceSecurityKeysRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                // The header is followed directly by the key flags because this response carries
                // no device handle.
                LogAppend(BelmeRixLogResource.LogEvtGetLocalDeviceSecurityKeysRsp);

                LogAppend("\t" + BelmeRixLogResource.LogSecurityKeyFlagsFormat, 
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoAuthenticationKeyFlag, byte>(
                    rsp.KeyFlags.Value));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogLtk,
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Ltk.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogMId, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.MId.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Irk.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIdAddr, 
                    rsp.IdAddr.BluetoothDeviceAddress, 
                    rsp.IdAddr.BluetoothDeviceAddressType));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogCsrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Csrk.Data, ':')));
            }
        }

        ///<summary>
        /// Logs the "GetHostChannelMapRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetHostChannelMapRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetHostChannelMapRsp rsp = ConvertToType<BelmeRixEvtGetHostChannelMapRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetHostChannelMapRsp);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // The channel map is handed to the generic LogAttrValue helper rather than being
                // formatted field by field here.
                LogAttrValue(rsp.ChannelMap);
            }
        }

        ///<summary>
        /// Logs the "EvtGetDefaultDataLengthRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetDefaultDataLengthRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetDataLengthRsp rsp = ConvertToType<BelmeRixEvtGetDataLengthRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetDefaultDataLengthRsp);

                // The six data-length values are logged as received, with no unit scaling, unlike
                // the connection interval and timeout fields.
                LogAppend("\t" + BelmeRixLogResource.LogSuggestedMaxTxOctetFormat,
                    rsp.SuggestedMaxTxOctets.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSuggestedMaxTxTimeFormat,
                    rsp.SuggestedMaxTxTime.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupportedMaxTxOctetFormat,
                    rsp.SupportedMaxTxOctets.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupportedMaxTxTimeFormat,
                    rsp.SupportedMaxTxTime.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupportedMaxRxOctetFormat,
                    rsp.SupportedMaxRxOctets.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupportedMaxRxTimeFormat,
                    rsp.SupportedMaxRxTime.Value);
            }
        }

        ///<summary>
        /// Logs the "EvtConvertOctetToTimeRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtConvertOctetToTimeRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtConvertOctetToTimeRsp rsp = ConvertToType<BelmeRixEvtConvertOctetToTimeRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtConvertOctetToTimeRsp);

                // Both the input octet count and the converted time are written, so the log shows
                // each conversion with its result.
                LogAppend("\t" + BelmeRixLogResource.LogOctetFormat, rsp.Octects.Value);

                LogAppend("\t" + BelmeRixLogResource.LogConvertedTimeFormat, rsp.Time.Value);
            }
        }

        ///<summary>
        /// Logs the "EvtDataLengthChangedNotification" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtDataLengthChangedNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDataLengthChangedNotification rsp = ConvertToType<BelmeRixEvtDataLengthChangedNotification>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtDataLengthChangedNotification);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // These are the values now in effect for the one connection named above, not the
                // defaults shown by the default-data-length logger.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionMaxTxOctetFormat,
                    rsp.ConnectionMaxTxOctets.Value);

                LogAppend("\t" + BelmeRixLogResource.LogConnectionMaxTxTimeFormat,
                    rsp.ConnectionMaxTxTime.Value);

                LogAppend("\t" + BelmeRixLogResource.LogConnectionMaxRxOctetFormat,
                    rsp.ConnectionMaxRxOctets.Value);

                LogAppend("\t" + BelmeRixLogResource.LogConnectionMaxRxTimeFormat,
                    rsp.ConnectionMaxRxTime.Value);
            }
        }

        ///<summary>
        /// Logs the "EvtGetResolvableAddressRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetResolvableAddressRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetResolvableAddrRsp rsp = ConvertToType<BelmeRixEvtGetResolvableAddrRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetResolvableAddrRsp);

                // The peer identity address gets both a type format and an address format, while
                // the resolvable address passes string.Empty as its type format.
                LogBdAddr(BelmeRixLogResource.LogPeerIdAddrTypeFormat, BelmeRixLogResource.LogPeerIdAddrFormat,
                    rsp.PeerIdAddr);

                LogBdAddr(string.Empty, BelmeRixLogResource.LogResolvableAddrFormat, rsp.ResolvableAddr);
            }
        }

        ///<summary>
        /// Logs the "EvtGetResolvingListRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGetResolvingListRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGetResolvingListRsp rsp = ConvertToType<BelmeRixEvtGetResolvingListRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGetResolvingListRsp);

                // The counter starts at 1 and is post-incremented, so two entries are labelled 1
                // and 2; an empty list produces only the header.
                var i = 1;
                foreach (var item in rsp.Items)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogResolvingListItemFormat, i++);
                    LogAppend("\t---------------------------");

                    LogAppend("\t" + BelmeRixLogResource.LogPeerIrkFormat, MelreLinUtils.GetRawDataBytesAsString(item.PeerIrk.Data, ':'));
                    LogAppend("\t" + BelmeRixLogResource.LogLocalIrkFormat, MelreLinUtils.GetRawDataBytesAsString(item.LocalIrk.Data, ':'));
                    // Each entry ends with its peer identity address, logged with the same formats
                    // the resolvable-address response uses.
                    LogBdAddr(BelmeRixLogResource.LogPeerIdAddrTypeFormat, BelmeRixLogResource.LogPeerIdAddrFormat, item.PeerIdAddr);
                }
            }
        }

        ///<summary>
        /// Logs the "EvtEnhancedConnectionComplete" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtEnhancedConnectionComplete(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtEnhancedConnectionComplete rsp = ConvertToType<BelmeRixEvtEnhancedConnectionComplete>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtEnhancedConnectionComplete);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // Status and role go through the hex byte helper, so they appear as raw codes with
                // no enum name lookup.
                LogByteDataInHex(BelmeRixLogResource.LogStatus, rsp.Status.Value);

                LogByteDataInHex(BelmeRixLogResource.LogRole, rsp.Role.Value);

                LogBdAddr(rsp.PeerBdAddr);

                // The local and peer resolvable private addresses share the empty type format and
                // differ only in their address format.
                LogBdAddr(string.Empty, BelmeRixLogResource.LogLocalResolvableAddrFormat, rsp.LocalResolvablePvtAddress);

                LogBdAddr(string.Empty, BelmeRixLogResource.LogPeerResolvableAddrFormat, rsp.PeerResolvablePvtAddress);

                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalFormat, rsp.ConnectionInterval.Value * 1.25);

                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat, rsp.SlaveLatency.Value);

                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat, rsp.SupervisionTimeout.Value * 10d);
            }
        }

        ///<summary>
        /// Logs the "DirectAdvScanProgressResult" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtDirectAdvScanProgressResult(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDirectAdvScanProgressResult rsp = ConvertToType<BelmeRixEvtDirectAdvScanProgressResult>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtDirectAdvScanProgressResult);

                // Discovered devices are numbered from 1 in the same way as resolving-list
                // entries.
                var i = 1;
                foreach (var item in rsp.ScanDevices)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogDiscoveredItemFormat, i++);
                    LogAppend("\t------------------------");

                    LogBdAddr(BelmeRixLogResource.LogLocalBDAddrTypeFormat, BelmeRixLogResource.LogLocalBDAddrFormat, 
                        item.LocalBDAddr);

                    LogBdAddr(BelmeRixLogResource.LogPeerBDAddrTypeFormat, BelmeRixLogResource.LogPeerBDAddrFormat, 
                        item.PeerBDAddr);

                    // The RSSI byte is reinterpreted as signed, so a raw 200 (0xC8) is logged as
                    // -56 rather than 200.
                    LogAppend("\t" + BelmeRixLogResource.LogRssiFormat, ((sbyte)item.Rssi.Value));
                }
            }
        }

        ///<summary>
        /// Logs the "GenerateSecuredConnectionOobDataRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGenerateSecuredConnectionOobDataRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGenerateSecuredConnectionOobDataRsp rsp = 
                ConvertToType<BelmeRixEvtGenerateSecuredConnectionOobDataRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtGenerateSecuredConnectionOobDataRsp);

                // Only the out-of-band key and data blobs are logged; this response has no
                // connection handle or status.
                LogAppend("\t" + BelmeRixLogResource.LogOobKey, MelreLinUtils.GetRawDataBytesAsString(rsp.OobKey.Data, ':'));

                LogAppend("\t" + BelmeRixLogResource.LogOobData, MelreLinUtils.GetRawDataBytesAsString(rsp.OobData.Data, ':'));
            }
        }

        ///<summary>
        /// Logs the "GenerateSecurityKeysRsp" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtGenerateSecurityKeysRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGenerateKeysRsp rsp = ConvertToType<BelmeRixEvtGenerateKeysRsp>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                // Only LTK, IRK and CSRK are written; unlike the security-key queries, no MId,
                // identity address or key flags are logged.
                LogAppend(BelmeRixLogResource.LogEvtGenerateSecurityKeyRsp);

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogLtk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Ltk.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Irk.Data, ':')));

                LogAppend("\t" + string.Format(BelmeRixLogResource.LogCsrk, 
                    MelreLinUtils.GetRawDataBytesAsString(rsp.Csrk.Data, ':')));
            }
        }

        ///<summary>
        /// Logs the "NumericComparisonRequest" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtNumericComparisonRequest(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtNumericComparisonRequest rsp = ConvertToType<BelmeRixEvtNumericComparisonRequest>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtNumericComparisonRequest);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // The passkey is passed to the format as its raw numeric value.
                LogAppend("\t" + BelmeRixLogResource.LogPasskeyFormat, rsp.PassKey.Value);
            }
        }

        ///<summary>
        /// Logs the "NegotiatedPairingParameters" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogEvtNegotiatedPairingParameters(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtNegotiatedPairingParameters rsp = ConvertToType<BelmeRixEvtNegotiatedPairingParameters>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogEvtNegotiatedPairingParameters);

                LogConnectionHandle(rsp.ConnectionHandle.Value);

                // Only a state of 0 reads as negotiated; any other value, for example 1 or 5, is
                // logged as completed.
                string val = (rsp.State.Value == 0) ? BelmeRixLogResource.LogPairingNegotiated : BelmeRixLogResource.LogPairingCompleted;
                LogAppend("\t" + BelmeRixLogResource.LogStateFormat, val);

                // Security level, encryption key size and bonding are written as raw values with
                // no enum mapping.
                LogAppend("\t" + BelmeRixLogResource.LogSecurityLevelFormat, rsp.SecurityLevel.Value);

                LogAppend("\t" + BelmeRixLogResource.LogEncryptionKeySizeFormat, rsp.EncryptionKeySize.Value);

                LogAppend("\t" + BelmeRixLogResource.LogBondingFormat, rsp.Bonding.Value);

                // Pairing properties are a byte mapped through BelmeRixAutoPairingProperties, as the
                // key flags are.
                LogAppend("\t" + BelmeRixLogResource.LogPairingPropertiesFormat, 
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoPairingProperties, byte>(
                    rsp.PairingProperties.Value));
            }
        }

        ///<summary>
        /// Logs the ConnectionCompleteRsp event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogConnectionCompleteRsp(BelmeRixProtocolCmdBase obj)
        {
            // No level check here; the unwrapped ResponsePacket goes to the establish-connection
            // logger, which applies its own filtering.
            var rsp = ConvertToType<BelmeRixConnectionCompleteRsp>(obj);

            // Log this by the type derived from event received after connection complete
            LogEvtEstablishConnectionRsp(rsp.ResponsePacket);
        }

        ///<summary>
        /// Logs the result of scan progress.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogScanProgressResultRsp(BelmeRixProtocolCmdBase obj)
        {
            var rsp = ConvertToType<BelmeRixScanProgressResultRsp>(obj);
            // ResponsePacket must be non-null, since GetType is called on it directly.
            var rspType = rsp.ResponsePacket.GetType();

            // Exact type equality is used, so a subclass of either event type matches neither
            // branch, and any other packet type is silently not logged.
            if (rspType == typeof(BelmeRixEvtScanProgressResult))
            {
                LogEvtScanProgressResult(rsp.ResponsePacket);
            }
            else if (rspType == typeof(BelmeRixEvtDirectAdvScanProgressResult))
            {
                LogEvtDirectAdvScanProgressResult(rsp.ResponsePacket);
            }
        }

        ///<summary>
        /// Logs the "Pairing procedure request" event.
        ///</summary>
        ///<param name="obj">Command object.</param>
        private void LogPairingProcedureRequest(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixPairingProcedureRequest rsp = ConvertToType<BelmeRixPairingProcedureRequest>(obj);
            // There is no default case, so a request type outside these three produces no log
            // output.
            switch (rsp.PairingRequestType)
            {
                case BelmeRixPairingRequestType.BelmeRixPasskeyEntry:
                    {
                        LogEvtPasskeyEntryRequest(rsp.ResponsePacket);
                        break;
                    }
                case BelmeRixPairingRequestType.BelmeRixPasskeyDisplay:
                    {
                        LogEvtPasskeyDisplayRequest(rsp.ResponsePacket);
                        break;
                    }
                case BelmeRixPairingRequestType.BelmeRixNumericComparison:
                    {
                        LogEvtNumericComparisonRequest(rsp.ResponsePacket);
                        break;
                    }
            }
        }

        #endregion

        #region L2CAP LE Connection Oriented

        ///<summary>
        /// Logs the "RegisterPsm" command.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogCmdRegisterPsm(BelmeRixProtocolCmdBase obj)
        {
            // This region logs commands sent to the stack, not events received; the local is named
            // rsp but holds the outgoing command.
            BelmeRixCmdRegisterPsm rsp = ConvertToType<BelmeRixCmdRegisterPsm>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterPsm);

                // Both the PSM and the credit low watermark are 16-bit values written in hex by
                // the word helper.
                LogWordDataInHex(BelmeRixLogResource.LogPsm, rsp.PSM.Value);

                LogWordDataInHex(BelmeRixLogResource.LogCreditsLowWatermark, rsp.CreditLowWatermark.Value);
            }
        }

        ///<summary>
        /// Logs the "UnregisterPsm" command.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogCmdUnregisterPsm(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdUnregisterPsm rsp = ConvertToType<BelmeRixCmdUnregisterPsm>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogCmdUnregisterPsm);

                LogWordDataInHex(BelmeRixLogResource.LogPsm, rsp.PSM.Value);
            }
        }

        ///<summary>
        /// Logs the L2cap "EstablishConnection" command.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogCmdCbfcEstablishConnection(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdCbfcEstablishConnection rsp = ConvertToType<BelmeRixCmdCbfcEstablishConnection>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogCmdCbfcEstablishConnection);

                // Fields are logged in the order connection handle, remote PSM, local PSM, MTU,
                // MPS, initial credit.
                LogConnectionHandle(rsp.ConnectionHandle.Value);

                LogRemotePSM(rsp.RemotePSM.Value);

                LogLocalPSM(rsp.LocalPSM.Value);

                LogMTU(rsp.MTU.Value);

                LogMPS(rsp.MPS.Value);

                LogCredit(rsp.Credit.Value);
            }
        }

        ///<summary>
        /// Logs the L2cap "SendConnectionResponse" command.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogCmdCbfcSendConnectionResponse(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdCbfcSendConnectionResponse rsp = ConvertToType<BelmeRixCmdCbfcSendConnectionResponse>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogCmdCbfcSendConnectionResponse);

                // The channel is identified by its local CID rather than by a connection handle,
                // because the response refers to an existing L2CAP channel.
                LogLocalCID(rsp.LocalCID.Value);

                // The response code is a ushort mapped through BelmeRixAutoL2CapCbfcResponseResult,
                // unlike the byte-sized enums above.
                LogAppend("\t" + BelmeRixLogResource.LogResponseCodeFormat,
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(
                    rsp.ResponseCode.Value));

                LogMTU(rsp.MTU.Value);

                LogMPS(rsp.MPS.Value);

                LogCredit(rsp.Credit.Value);
            }
        }

        ///<summary>
        /// Logs the L2cap "SendFlowControlCredit" command.
        ///</summary>
        ///<param name="obj">Protocol command object.</param>
        private void LogCmdCbfcSendFlowControlCredit(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdCbfcSendFlowControlCredit rsp = ConvertToType<BelmeRixCmdCbfcSendFlowControlCredit>(obj);
            if (Level >= LogLevel.LogLevelBasic)
            {
                LogAppend(BelmeRixLogResource.LogCmdCbfcSendFlowControlCredit);

                // Only the channel and the number of credits granted are logged.
                LogLocalCID(rsp.LocalCID.Value);

                LogCredit(rsp.Credit.Value);
            }
        }

        #endregion

        #endregion
    }
}
