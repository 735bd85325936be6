using System;

using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper: IBelmeRixCommandLogger, IDisposable
    {
        #region BelmeRixEventLogger

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtReadMultipleCharacteristicValuesRsp(BelmeRixProtocolCmdBase obj)
        {
            // The object is converted before the level check in every handler that converts, so a
            // conversion failure is not hidden by a low log level.
            BelmeRixEvtReadMultipleCharacteristicsValueRsp rsp = ConvertToType<BelmeRixEvtReadMultipleCharacteristicsValueRsp>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadMultipleCharacteristicValuesRsp);
                LogConnectionHandle(rsp.ConnectionHandle.Value);
                // The value is passed to LogAttrValue with ushort as its type argument, the same
                // as for the descriptor, notification and indication values below.
                LogAttrValue<ushort>(rsp.Value);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtReadCharacteristicDescriptorRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtReadCharacteristicDescriptorRsp evt = ConvertToType<BelmeRixEvtReadCharacteristicDescriptorRsp>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadCharacteristicDescriptorRsp);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogAttrValue<ushort>(evt.DescriptorValue);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtReadLongCharacteristicDescriptorRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtReadLongCharacteristicDescriptorRsp evt = ConvertToType<BelmeRixEvtReadLongCharacteristicDescriptorRsp>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadLongCharacteristicDescriptorRsp);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogAttrValue<ushort>(evt.DescriptorValue);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtCharacteristicValueNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCharacteristicValueNotification evt = ConvertToType<BelmeRixEvtCharacteristicValueNotification>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtCharacteristicValueNotification);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogAttrHandle(evt.CharacteristicValueHandle.Value);
                LogAttrValue<ushort>(evt.NotifiedValue);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtCharacteristicValueIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCharacteristicValueIndication evt = ConvertToType<BelmeRixEvtCharacteristicValueIndication>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtCharacteristicValueIndication);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogAttrHandle(evt.CharacteristicValueHandle.Value);
                LogAttrValue<ushort>(evt.IndicatedValue);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtGattErrorNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtGattErrorNotification evt = ConvertToType<BelmeRixEvtGattErrorNotification>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtGattErrorNotification);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                // The raw numeric code is the fallback text, so an error code that has no
                // BelmeRixGattErrorCode member is still logged as its number instead of being
                // dropped.
                string strErrCode = evt.ErrorCode.Value.ToString();
                BelmeRixGattErrorCode outVal;
                // The name replaces the number only when the conversion succeeds.
                if (MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixGattErrorCode, byte>(evt.ErrorCode.Value, out outVal))
                {
                    strErrCode = outVal.ToString();
                }
                // The leading tab indents the parameter line under the event name logged above it.
                LogAppend("\t" + BelmeRixLogResource.LogGattErrCodeFormat, strErrCode);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtGattStopNotification(BelmeRixProtocolCmdBase obj)
        {
            // The conversion result is discarded; the call is kept so that the object is checked
            // against the expected event type before logging, the same as in the other handlers.
            ConvertToType<BelmeRixEvtGattStopNotification>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtGattStopNotification);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtExchangeGattMtuSizeRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtExchangeGattMtuSizeRsp evt = ConvertToType<BelmeRixEvtExchangeGattMtuSizeRsp>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtExchangeGattMtuSizeRsp);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                // The negotiated MTU size is formatted by LogMTU, and the connection handle is
                // logged before it.
                LogMTU(evt.MtuSize.Value);
            }
        }

        /*
         * Summary:
         *     Logs an event received from the device. The VERBOSE log level logs all of the
         *     events received from the device.
         *
         * Parameters:
         *   obj:
         *     Base event response object.
         */
        private void LogEvtGattTimeoutNotification(BelmeRixProtocolCmdBase obj)
        {
            // This handler logs no parameters and does not convert the event object, so it logs
            // the event name for any object passed in.
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogEvtGattTimeoutNotification);
            }
        }

        #endregion BelmeRixEventLogger

        #region BelmeRixCommandLogger

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdSetDeviceIoCapabilities(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSetDeviceIoCapabilities cmd = ConvertToType<BelmeRixCmdSetDeviceIoCapabilities>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetDeviceIoCapabilities);
                // ConvertValueToEnum is used here without a fallback, unlike the GATT error code,
                // so the logged text depends on how that helper treats a byte with no matching
                // member.
                LogAppend("\t" + BelmeRixLogResource.LogIoCapabilitiesFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoDeviceIoCapabilities, byte>(cmd.IoCapabilities.Value));
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetDeviceIoCapabilities(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetDeviceIoCapabilities);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdSetLocalBDAddr(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSetLocalBDAddr cmd = ConvertToType<BelmeRixCmdSetLocalBDAddr>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetLocalBDAddr);
                LogBdAddr(cmd.LocalBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetLocalBDAddr(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetLocalBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetPeerBDAddr(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGetPeerBDAddr cmd = ConvertToType<BelmeRixCmdGetPeerBDAddr>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetPeerBDAddr);
                LogDeviceHandle(cmd.DeviceHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *     obj:
         *         Base command object.
         */
        private void LogCmdGetPeerDeviceHandle(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGetPeerDeviceHandle cmd = ConvertToType<BelmeRixCmdGetPeerDeviceHandle>(obj);
            // Unlike most commands here, this one is logged only at VERBOSE and above, so at
            // NORMAL level neither the command name nor the peer address is written.
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetPeerDeviceHandle);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetConnectionParameters(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetConnectionParameters);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdSetConnectionParameters(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSetConnectionParameters cmd = ConvertToType<BelmeRixCmdSetConnectionParameters>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetConnectionParameters);
                // The raw interval counts 1.25 ms units, so a raw value of 24 is logged as 30 ms
                // and 6 as 7.5 ms.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMinFormat, cmd.ConnectionIntervalMin.Value * 1.25);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMaxFormat, cmd.ConnectionIntervalMax.Value * 1.25);
                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat, cmd.SlaveLatency.Value);
                // The raw supervision timeout counts 10 ms units, so a raw value of 100 is logged
                // as 1000 ms.
                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat, cmd.SupervisionTimeout.Value * 10.0);
                // The initiator filter policy is logged as its raw value, with no enum name.
                LogAppend("\t" + BelmeRixLogResource.LogInitiatorFilterPolicyFormat, cmd.InitiatorFilterPolicy.Value);
                LogAppend("\t" + BelmeRixLogResource.LogLocalBDAddrTypeFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoBdAddrType, byte>(cmd.LocalBDAddrType.Value));
                // The connection event lengths and the scan interval and window in this command
                // count 0.625 ms units, so a raw value of 16 is logged as 10 ms.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionCeLengthMinFormat, cmd.MinimumCeLength.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionCeLengthMaxFormat, cmd.MaximumCeLength.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionScanIntervalFormat, cmd.ConnectionScanInterval.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionScanWindowFormat, cmd.ConnectionScanWindow.Value * 0.625);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetScanParameters(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetScanParameters);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdSetScanParameters(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSetScanParameters cmd = ConvertToType<BelmeRixCmdSetScanParameters>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetScanParameters);
                LogAppend("\t" + BelmeRixLogResource.LogScanTypeFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoScanType, byte>(cmd.ScanType.Value));
                // Scan interval and scan window count 0.625 ms units, so a raw value of 160 is
                // logged as 100 ms.
                LogAppend("\t" + BelmeRixLogResource.LogScanIntervalFormat, cmd.ScanInterval.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogScanWindowFormat, cmd.ScanWindow.Value * 0.625);
                LogAppend("\t" + BelmeRixLogResource.LogLocalBDAddrTypeFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoBdAddrType, byte>(cmd.LocalBDAddrType.Value));
                LogAppend("\t" + BelmeRixLogResource.LogScanProcedureTypeFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoDiscoveryType, byte>(cmd.ScanProcedureType.Value));
                // The scan filter policy is logged as its raw number, while the duplicate filter
                // policy on the next line is shown by name.
                LogAppend("\t" + BelmeRixLogResource.LogScanFilterPolicyFormat, cmd.ScanFilterPolicy.Value);
                LogAppend("\t" + BelmeRixLogResource.LogDuplicateFilterPolicyFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoScanDuplicateFilterPolicy, byte>(cmd.DuplicateFilterPolicy.Value));
                // A scan timeout of zero is logged as a continuous scan with no duration, so the
                // timeout format is used only for a nonzero value.
                if (cmd.ScanTimeout.Value == 0)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogScanContinuous);
                }
                else
                {
                    // Multiplying by 1.0 passes the timeout to the format as a double, the same
                    // type the other timing values use, and leaves the number unchanged.
                    LogAppend("\t" + BelmeRixLogResource.LogScanTimeoutFormat, cmd.ScanTimeout.Value * 1.0);
                }
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetLocalDeviceSecurity(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetLocalDeviceSecurity);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdSetLocalDeviceSecurity(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSetLocalDeviceSecurity cmd = ConvertToType<BelmeRixCmdSetLocalDeviceSecurity>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdSetLocalDeviceSecurity);
                // Security level, key size and bonding are logged as raw values, while the pairing
                // properties are shown by name.
                LogAppend("\t" + BelmeRixLogResource.LogSecurityLevelFormat, cmd.SecurityLevel.Value);
                LogAppend("\t" + BelmeRixLogResource.LogEncryptionKeySizeFormat, cmd.EncryptionKeySize.Value);
                LogAppend("\t" + BelmeRixLogResource.LogBondingFormat, cmd.Bonding.Value);
                LogAppend("\t" + BelmeRixLogResource.LogPairingPropertiesFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoPairingProperties, byte>(cmd.PairingProperties.Value));
                // Only a raw value of exactly 1 is logged as enabled. Every other value, including
                // values above 1, is logged as disabled.
                LogAppend("\t" + BelmeRixLogResource.LogSecureConnectionOnlyModeFormat, (cmd.SecureConnectionOnlyMode.Value == 1) ? BelmeRixLogResource.LogEnable : BelmeRixLogResource.LogDisable);
            }
        }

        /// <summary>
        /// Logs the command to get the peer device's security, together with the handle of the
        /// device it names.
        /// </summary>
        private void LogCmdGetPeerDeviceSecurity(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGetPeerDeviceSecurity cmd = ConvertToType<BelmeRixCmdGetPeerDeviceSecurity>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetPeerDeviceSecurity);
                LogDeviceHandle(cmd.DeviceHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetBondedDevicesList(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetBondedDevicesList);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetWhitelist(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetWhitelist);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdAddDeviceToWhitelist(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdAddDeviceToWhiteList cmd = ConvertToType<BelmeRixCmdAddDeviceToWhiteList>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdAddDeviceToWhitelist);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRemoveDeviceFromWhitelist(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRemoveDeviceFromWhiteList cmd = ConvertToType<BelmeRixCmdRemoveDeviceFromWhiteList>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdRemoveDeviceFromWhitelist);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdClearWhitelist(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdClearWhitelist);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdStartScan(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdStartScan);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdStopScan(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdStopScan);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRegisterForScanStoppedNotification(BelmeRixProtocolCmdBase obj)
        {
            // Registrations for notifications are logged only at VERBOSE and above, which keeps
            // them out of the NORMAL log.
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForScanStoppedNotification);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdEstablishConnection(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdEstablishConnection cmd = ConvertToType<BelmeRixCmdEstablishConnection>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdEstablishConnection);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdTerminateConnection(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdTerminateConnection cmd = ConvertToType<BelmeRixCmdTerminateConnection>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdTerminateConnection);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRegisterForDisconnectNotification(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForDisconnectNotification);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRegisterForPairingRequestReceivedNotification(BelmeRixProtocolCmdBase obj)
        {
            // The conversion runs before the level check, so a mismatched object is handled by
            // ConvertToType even when nothing would be logged.
            BelmeRixCmdRegisterForPairingRequestNotification cmd = ConvertToType<BelmeRixCmdRegisterForPairingRequestNotification>(obj);
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForPairingRequestReceivedNotification);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdInitiatePairingRequest(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdInitiatePairingRequest cmd = ConvertToType<BelmeRixCmdInitiatePairingRequest>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdInitiatePairingRequest);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdPairingPasskeyResponse(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdPairingPasskeyResponse cmd = ConvertToType<BelmeRixCmdPairingPasskeyResponse>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdPairingPasskeyResponse);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                // The passkey is logged as its plain numeric value at NORMAL level and above.
                LogAppend("\t" + BelmeRixLogResource.LogPasskeyFormat, cmd.Passkey.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdUpdateConnectionParameters(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdUpdateConnectionParameters cmd = ConvertToType<BelmeRixCmdUpdateConnectionParameters>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdUpdateConnectionParameters);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                // These conversions match the ones in LogCmdSetConnectionParameters: 1.25 ms units
                // for the interval and 10 ms units for the supervision timeout, so a raw interval
                // of 40 is logged as 50 ms. Slave latency is a count of connection events and is
                // logged unscaled.
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMinFormat, cmd.ConnectionIntervalMin.Value * 1.25);
                LogAppend("\t" + BelmeRixLogResource.LogConnectionIntervalMaxFormat, cmd.ConnectionIntervalMax.Value * 1.25);
                // Slave latency is a count of connection events, not a time, so it is logged
                // without scaling.
                LogAppend("\t" + BelmeRixLogResource.LogSlaveLatencyFormat, cmd.SlaveLatency.Value);
                LogAppend("\t" + BelmeRixLogResource.LogSupervisionTimeoutFormat, cmd.SupervisionTimeout.Value * 10.0);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdCancelConnection(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdCancelConnection cmd = ConvertToType<BelmeRixCmdCancelConnection>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdCancelConnection);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGenerateBdAddr(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGenerateBdAddr cmd = ConvertToType<BelmeRixCmdGenerateBdAddr>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGenerateBdAddr);
                LogAppend("\t" + BelmeRixLogResource.LogBdAddrTypeFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoLocalBdAddrType, byte>(cmd.BdAddrType.Value));
                // The IRK bytes are written as raw data separated by colons, so a key of 0x01 0x02
                // is logged as 01:02 if GetRawDataBytesAsString writes hex.
                LogAppend("\t" + string.Format(BelmeRixLogResource.LogIrk, MelreLinUtils.GetRawDataBytesAsString(cmd.Irk.Data, ':')));
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all command parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdUpdateConnectionParametersRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdUpdateConnectionParametersRsp cmd = ConvertToType<BelmeRixCmdUpdateConnectionParametersRsp>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdUpdateConnectionParametersRsp);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                // The response value is converted from ushort, not byte, because of the type of
                // the Response field.
                LogAppend("\t" + BelmeRixLogResource.LogResponseFormat, MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoUpdateConnectionParametersResponse, ushort>(cmd.Response.Value));
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRegisterForUpdateConnectionParametersNotification(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForUpdateConnectionParametersNotification);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRegisterForCurrentConnectionParametersNotification(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.VERBOSE)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCurrentConnectionParametersNotification);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetPeerDeviceSecurityKeys(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGetPeerDeviceSecurityKeys cmd = ConvertToType<BelmeRixCmdGetPeerDeviceSecurityKeys>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetPeerDeviceSecurityKeys);
                LogDeviceHandle(cmd.DeviceHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdResolveAndSetPeerDeviceBdAddr(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdResolveAndSetPeerBdAddr cmd = ConvertToType<BelmeRixCmdResolveAndSetPeerBdAddr>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdResolveAndSetPeerDeviceBdAddr);
                LogBdAddr(cmd.PeerBDAddr);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetLocalDeviceSecurityKeys(BelmeRixProtocolCmdBase obj)
        {
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetLocalDeviceSecurityKeys);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdGetHostChannelMap(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGetHostChannelMap cmd = ConvertToType<BelmeRixCmdGetHostChannelMap>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdGetHostChannelMap);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /*
         * Summary:
         *     Logs command executed on the device. The VERBOSE log level logs all of the command
         *     parameters.
         *
         * Parameters:
         *   obj:
         *     Base command object.
         */
        private void LogCmdRemoveDeviceFromBondList(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRemoveDeviceFromBondList cmd = ConvertToType<BelmeRixCmdRemoveDeviceFromBondList>(obj);
            if (Level >= LogLevel.NORMAL)
            {
                LogAppend(BelmeRixLogResource.LogCmdRemoveDeviceFromBondList);
                // This command's type names its address field PeerBdAddr, while the other commands
                // use PeerBDAddr.
                LogBdAddr(cmd.PeerBdAddr);
            }
        }
        #endregion BelmeRixCommandLogger
    }
}
