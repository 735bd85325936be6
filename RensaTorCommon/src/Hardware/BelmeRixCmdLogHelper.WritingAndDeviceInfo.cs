/*
 * Turns BelmeRix protocol commands and events into log text and queues it. Log<T> finds a handler
 * by the compile-time type T in m_cmdLogHandlers, which RegisterLogHandlerHelper fills. It wraps
 * the handler call in LogStart and LogEnd, so every line one command produces is gathered in a
 * single StringBuilder under one latched timestamp and queued as one message. Each handler reads
 * Level to decide how much detail to append, and the small field helpers format handles,
 * addresses, UUIDs and values through the BelmeRixLogResource format strings. LogRawBytes and the
 * LogWrite overloads write straight to m_logMsgQueue, and m_lock guards the collation state these
 * paths share.
 */
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using System;
using System.Text;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        /// <summary>
        /// Handlers take the base command type; each one casts back to its own type through
        /// ConvertToType.
        /// </summary>
        /// <summary>
        /// The command object as the type its handler was registered for.
        /// </summary>
        private static T ConvertToType<T>(BelmeRixProtocolCmdBase obj) where T : class
        {
            // The as operator gives null instead of throwing when obj is not a T, which is why
            // several handlers test the result for null before reading fields.
            return obj as T;
        }

        /// <summary>
        /// The key is typeof(T), the static type, so a handler is found later only when
        /// Log&lt;T&gt; is called with that same compile-time type. A call through a base-typed
        /// variable looks up the base type instead.
        /// </summary>
        private void RegisterLogHandlerHelper<T>(Action<BelmeRixProtocolCmdBase> handler)
        {
            // The handler is stored against the base command signature, so one dictionary can hold
            // handlers for every command and event type.
            m_cmdLogHandlers.Add(typeof(T), handler);
        }

        /// <summary>
        /// The entry point for command logging. It does nothing when the level is undefined or
        /// logging is off, so handlers never run and no collation buffer is created in that case.
        /// </summary>
        public void Log<T>(T cmdObject) where T : BelmeRixProtocolCmdBase
        {
            // This check runs before anything is allocated, which makes a disabled logger cost
            // only two comparisons per call.
            if (LogLevel.LEVEL_UNDEFINED == Level || false == LogEnabled)
                return;

            // Any exception from a handler, such as a missing field on a mismatched object, is
            // caught here and written as text, so logging never throws into the protocol code that
            // calls it.
            try
            {
                Action<BelmeRixProtocolCmdBase> handler = null;

                // T is constrained to a class, so default(T) is null and this comparison is a null
                // check on the command.
                if (default(T) == cmdObject)
                    return;

                // The lookup uses typeof(T) and not cmdObject.GetType(), which keeps it consistent
                // with how RegisterLogHandlerHelper keyed the dictionary. A type with no
                // registered handler falls through silently.
                m_cmdLogHandlers.TryGetValue(typeof(T), out handler);
                if (null != handler)
                {
                    // LogStart must come before the handler so that its LogAppend calls go into
                    // the collation buffer and not to the queue one line at a time.
                    LogStart();
                    // The handler's own LogAppend calls lock m_lock again on the same thread. That
                    // works because a C# lock is reentrant for the thread that holds it.
                    lock (m_lock)
                    {
                        handler(cmdObject);
                    }                    
                    // LogEnd turns collation off and flushes the buffer. If the handler appended
                    // nothing because Level was too low, the empty buffer is dropped by LogWrite.
                    LogEnd();
                }
            }
            catch (Exception e)
            {
                // Exception text goes out without a timestamp, as two separate queue entries: the
                // message, then the stack trace.
                LogWrite(false, e.Message);
                LogWrite(false, e.StackTrace);
            }
        }

        /// <summary>
        /// Writes a packet's bytes directly to the queue as its own timestamped line. It bypasses
        /// the collation buffer used by Log&lt;T&gt;, and a null packet produces nothing.
        /// </summary>
        public void LogRawBytes(BelmeRixDonglePacket packet)
        {
            if (null != packet)
            {
                string strRawBytes = string.Empty;

                // LEVEL_2 formats only ParamsPayload, while LEVEL_3 serialises the whole packet
                // through GetBytes. In both cases bytes are separated by spaces.
                switch (Level)
                {
                    case LogLevel.LEVEL_2:
                        strRawBytes = MelreLinUtils.GetRawDataBytesAsString(packet.ParamsPayload, ' ');
                        break;
                    case LogLevel.LEVEL_3:
                        byte[] rawData;
                        packet.GetBytes(out rawData);
                        strRawBytes = MelreLinUtils.GetRawDataBytesAsString(rawData, ' ');
                        break;
                }
                // The write itself is gated at LEVEL_3 or above. The format string receives the
                // byte text and a trailing newline as its two arguments.
                if (LogLevel.LEVEL_3 <= Level)
                {
                    LogWrite(true, "\t" + BelmeRixLogResource.LogRawBytesFormat, strRawBytes, Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Opens a collation window. Every LogAppend until LogEnd goes into a fresh buffer stamped
        /// with this one time, so a multi-line entry shows a single consistent timestamp.
        /// </summary>
        private void LogStart()
        {
            lock (m_lock)
            {
                m_collateLogs = true;
                m_logCollator = new StringBuilder();
                // The timestamp is latched once here and reused for every collated line, instead
                // of taking DateTime.Now per line.
                m_latchedTime = DateTime.Now.ToString(LOG_TIME_STAMP_FORMAT);
            }
        }

        /// <summary>
        /// Formats first, then hands the finished string to the single-argument overload. Callers
        /// that pre-format with string.Format pass the resulting string straight to that overload,
        /// so braces in the data are not parsed a second time.
        /// </summary>
        private void LogAppend(string fmt, params object[] args)
        {
            LogAppend(string.Format(fmt, args));
        }

        /// <summary>
        /// Routes one message: into the collation buffer with the latched time while a Log&lt;T&gt;
        /// call is in progress, otherwise straight to the queue with the current time.
        /// </summary>
        private void LogAppend(string msg)
        {
            lock (m_lock)
            {
                if (m_collateLogs)
                {
                    // AppendLine puts each collated message on its own line, so the single string
                    // that LogEnd flushes holds one line per appended field.
                    m_logCollator.AppendLine(string.Format(LOG_DISPLAY_FORMAT, m_latchedTime, msg));
                    return;
                }
            }
            // This runs outside the lock, only when no collation is active, and stamps the message
            // with the current time.
            LogWrite(true, msg);
        }

        /// <summary>
        /// Closes the window opened by LogStart and flushes the buffer. Its lines already carry the
        /// latched timestamp, so it is written with timestamp false to avoid a second stamp.
        /// </summary>
        private void LogEnd()
        {
            lock (m_lock)
            {
                m_collateLogs = false;
                LogWrite(false, m_logCollator.ToString());
            }
        }

        /// <summary>
        /// Formats first, then delegates, so an empty or null result is still filtered by the
        /// overload below.
        /// </summary>
        private void LogWrite(bool timestamp, string fmt, params object[] args)
        {
            LogWrite(timestamp, string.Format(fmt, args));
        }

        /// <summary>
        /// The single point where messages enter m_logMsgQueue. It is virtual, so a derived class
        /// can replace the sink while keeping all the formatting above.
        /// </summary>
        protected virtual void LogWrite(bool timestamp, string msg)
        {
            // Empty and null messages are dropped, which is how an empty collation buffer from
            // LogEnd produces no queue entry.
            if (false == string.IsNullOrEmpty(msg))
            {
                if (timestamp)
                {
                    // With timestamp true the message is wrapped in LOG_DISPLAY_FORMAT with the
                    // current time. Otherwise it is queued exactly as given.
                    m_logMsgQueue.Enqueue(string.Format(LOG_DISPLAY_FORMAT, DateTime.Now.ToString(LOG_TIME_STAMP_FORMAT), msg));
                }
                else
                {
                    m_logMsgQueue.Enqueue(msg);
                }
            }
        }

        /// <summary>
        /// Unlike the other field helpers, this one has its own level gate. A command handler gated
        /// at LEVEL_1 therefore shows the connection handle only from LEVEL_2 upward.
        /// </summary>
        private void LogConnectionHandle(ushort connectionHandle)
        {
            if (LogLevel.LEVEL_2 <= Level)
                LogAppend("\t" + BelmeRixLogResource.LogConnectionHandleFormat, connectionHandle);
        }

        /// <summary>
        /// The field helpers from here on never check Level themselves. They rely on the calling
        /// handler having already passed its gate.
        /// </summary>
        private void LogDeviceHandle(byte deviceHandle)
        {
            LogAppend("\t" + BelmeRixLogResource.LogDeviceHandleFormat, deviceHandle);
        }

        private void LogAttrStartHandle(ushort startHandle)
        {
            LogAppend("\t" + BelmeRixLogResource.LogStartHandleFormat, startHandle);
        }

        private void LogAttrEndHandle(ushort endHandle)
        {
            LogAppend("\t" + BelmeRixLogResource.LogEndHandleFormat, endHandle);
        }

        private void LogAttrHandle(ushort attrHandle)
        {
            LogAppend("\t" + BelmeRixLogResource.LogAttrHandleFormat, attrHandle);
        }

        /// <summary>
        /// The UUID is logged through its own ToString, so its text form is whatever BelmeRixUUID
        /// produces.
        /// </summary>
        private void LogAttrUUID(BelmeRixUUID uuid)
        {
            LogAppend("\t" + BelmeRixLogResource.LogAttrUuidFormat, uuid.ToString());
        }

        /// <summary>
        /// Logs the raw payload of any length-prefixed data field as colon-separated bytes. Tlen is
        /// only the type of the length field and does not change the output.
        /// </summary>
        private void LogAttrValue<Tlen>(BelmeRixData<Tlen> data) where Tlen : struct
        {
            LogAppend("\t" + BelmeRixLogResource.LogAttrValueFormat, MelreLinUtils.GetRawDataBytesAsString(data.Data, ':'));
        }

        private void LogAttrValueOffset(ushort offset)
        {
            LogAppend("\t" + BelmeRixLogResource.LogAttrOffsetFormat, offset);
        }

        private void LogBdAddr(BelmeRixBdAddr addr)
        {
            LogBdAddr(BelmeRixLogResource.LogBdAddrTypeFormat, BelmeRixLogResource.LogBdAddrFormat, addr);
        }

        /// <summary>
        /// Either part can be skipped by passing a null or empty format. LogBdAddr and LogIdAddr
        /// differ only in the format strings they pass.
        /// </summary>
        private void LogBdAddr(string addrTypeFmt, string addrFmt, BelmeRixBdAddr addr)
        {
            if (false == string.IsNullOrEmpty(addrTypeFmt))
                LogAppend("\t" + addrTypeFmt, addr.BluetoothDeviceAddressType);

            // BitConverter.GetBytes produces bytes in the machine's byte order. On a little-endian
            // host the least significant byte of the address is printed first.
            if (false == string.IsNullOrEmpty(addrFmt))
                LogAppend("\t" + addrFmt, MelreLinUtils.GetRawDataBytesAsString(BitConverter.GetBytes(addr.BluetoothDeviceAddress), ':'));
        }

        /// <summary>
        /// An identity address is printed with the same type-then-bytes layout as a device address,
        /// using identity-specific labels.
        /// </summary>
        private void LogIdAddr(BelmeRixBdAddr addr)
        {
            LogBdAddr(BelmeRixLogResource.LogIdAddrTypeFormat, BelmeRixLogResource.LogIdAddrFormat, addr);
        }

        /// <summary>
        /// The PSM, MTU, MPS, credit and CID helpers all go through LogWordDataInHex, so they share
        /// one layout where only the header label changes.
        /// </summary>
        private void LogRemotePSM(ushort remotePSM)
        {
            LogWordDataInHex(BelmeRixLogResource.LogRemotePsm, remotePSM);
        }

        private void LogLocalPSM(ushort localPSM)
        {
            LogWordDataInHex(BelmeRixLogResource.LogLocalPsm, localPSM);
        }
        
        private void LogMTU(ushort mtu)
        {
            LogWordDataInHex(BelmeRixLogResource.LogMtu, mtu);
        }

        private void LogMPS(ushort mps)
        {
            LogWordDataInHex(BelmeRixLogResource.LogMps, mps);
        }

        private void LogCredit(ushort credit)
        {
            LogWordDataInHex(BelmeRixLogResource.LogCredits, credit);
        }

        private void LogLocalCID(ushort localCID)
        {
            LogWordDataInHex(BelmeRixLogResource.LogLocalCid, localCID);
        }

        /// <summary>
        /// The header label and the 16-bit value are both arguments of LogWordDataFormat. How the
        /// value is rendered is decided by that resource string.
        /// </summary>
        private void LogWordDataInHex(string header, ushort value)
        {
            LogAppend("\t" + BelmeRixLogResource.LogWordDataFormat, header, value);
        }

        private void LogByteDataInHex(string header, byte value)
        {
            LogAppend("\t" + BelmeRixLogResource.LogByteDataFormat, header, value);
        }

        /// <summary>
        /// Handlers for requests that carry no parameters log only their name at LEVEL_1 or above,
        /// and never read obj.
        /// </summary>
        private void LogCmdGetDeviceId(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetDeviceId);
        }

        private void LogCmdGetSupportedToolVersions(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetSupportedToolVersions);
        }

        private void LogCmdGetFirmwareVersion(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetFirmwareVersion);
        }

        private void LogCmdGetSupportedGapRoles(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetSupportedGapRoles);
        }

        private void LogCmdGetCurrentGapRole(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetCurrentGapRole);
        }

        private void LogCmdGetSupportedGattRoles(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetSupportedGattRoles);
        }

        private void LogCmdGetCurrentGattRole(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetCurrentGattRole);
        }

        private void LogCmdInitBleStack(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdInitBleStack);
        }

        /// <summary>
        /// Logs the name from LEVEL_1 and adds the opcode of the request that timed out from
        /// LEVEL_2 upward.
        /// </summary>
        private void LogCmdHostTimedoutNotification(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdHostTimedoutNotification);

            if (LogLevel.LEVEL_2 <= Level)
            {
                BelmeRixCmdHostTimedoutNotification timeoutObj = ConvertToType<BelmeRixCmdHostTimedoutNotification>(obj);
                LogAppend("\t" + BelmeRixLogResource.LogRequestTimedoutFormat, timeoutObj.CommandOpCode.Value);
            }
        }

        private void LogCmdGetDeviceUsbDescriptorInfo(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetDeviceUsbDescriptorInfo);
        }

        /// <summary>
        /// Host disconnect notifications are logged only at LEVEL_3, unlike the other
        /// notifications, which appear from LEVEL_1.
        /// </summary>
        private void LogCmdHostDisconnectNotification(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_3 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdHostDisconnectNotification);
        }

        private void LogCmdGetHardwareVersion(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetHardwareVersion);
        }

        private void LogCmdGetBleStackVersion(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetBleStackVersion);
        }

        private void LogCmdGetRssi(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdGetRssi);
        }

        /// <summary>
        /// The name and channel group are logged only when obj really is a BelmeRixCmdGetTxPower.
        /// Otherwise nothing is appended.
        /// </summary>
        private void LogCmdGetTxPower(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixCmdGetTxPower cmdObj = ConvertToType<BelmeRixCmdGetTxPower>(obj);
                if (null != cmdObj)
                {
                    LogAppend(BelmeRixLogResource.LogCmdGetTxPower);
                    // The raw channel group byte is converted to BelmeRixAutoChannelGroupId, so
                    // the log shows the enum value and not the number.
                    LogAppend("\t" + string.Format(BelmeRixLogResource.LogChannelGroupIdFormat, cmdObj.ChannelGroupId.Value.ConvertValueToEnum<BelmeRixAutoChannelGroupId, byte>()));
                }
            }
        }

        private void LogCmdSetTxPower(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixCmdSetTxPower cmdObj = ConvertToType<BelmeRixCmdSetTxPower>(obj);
                if (null != cmdObj)
                {
                    LogAppend(BelmeRixLogResource.LogCmdSetTxPower);
                    LogAppend("\t" + string.Format(BelmeRixLogResource.LogChannelGroupIdFormat, cmdObj.ChannelGroupId.Value.ConvertValueToEnum<BelmeRixAutoChannelGroupId, byte>()));

                    // The power level is printed through its enum description text, not its enum
                    // name.
                    BelmeRixAutoPowerLevel powerLevel = cmdObj.PowerLevel.Value.ConvertValueToEnum<BelmeRixAutoPowerLevel, byte>();
                    LogAppend("\t" + string.Format(BelmeRixLogResource.LogChannelPowerLevelFormat, powerLevel.GetEnumValueDescription()));
                }
            }
        }

        /// <summary>
        /// The channel map is logged as raw colon-separated bytes through LogAttrValue.
        /// </summary>
        private void LogCmdSetHostChannelClassification(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixCmdSetHostChannelClassification cmdObj = ConvertToType<BelmeRixCmdSetHostChannelClassification>(obj);
                if (null != cmdObj)
                {
                    LogAppend(BelmeRixLogResource.LogCmdSetHostChannelClassification);
                    LogAttrValue(cmdObj.ChannelMap);
                }
            }
        }

        /// <summary>
        /// Registration for miscellaneous event notifications is logged only from LEVEL_2 upward.
        /// </summary>
        private void LogCmdRegisterForMiscEventNotifications(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_2 <= Level)
                LogAppend(BelmeRixLogResource.LogCmdRegisterForMiscEventNotifications);
        }

        /// <summary>
        /// Status events always show their status from LEVEL_1. The opcode of the request they
        /// answer is added only at LEVEL_3.
        /// </summary>
        private void LogEvtCmdStatus(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtCmdStatus cmdObj = ConvertToType<BelmeRixEvtCmdStatus>(obj);

                LogAppend(BelmeRixLogResource.LogEvtCmdStatus);

                if (LogLevel.LEVEL_3 <= Level)
                    LogAppend("\t" + BelmeRixLogResource.LogRequestOpCodeFormat, cmdObj.CommandOpCode.Value);

                // The 16-bit status is converted to BelmeRixAutoRequestStatus for display.
                LogAppend("\t" + BelmeRixLogResource.LogStatusFormat, cmdObj.Status.Value.ConvertValueToEnum<BelmeRixAutoRequestStatus, ushort>());
            }
        }

        /// <summary>
        /// Uses the same layout as LogEvtCmdStatus: name, opcode only at LEVEL_3, then the status
        /// as an enum.
        /// </summary>
        private void LogEvtCmdComplete(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtCmdComplete cmdObj = ConvertToType<BelmeRixEvtCmdComplete>(obj);

                LogAppend(BelmeRixLogResource.LogEvtCmdComplete);

                if (LogLevel.LEVEL_3 <= Level)
                    LogAppend("\t" + BelmeRixLogResource.LogRequestOpCodeFormat, cmdObj.CommandOpCode.Value);

                LogAppend("\t" + BelmeRixLogResource.LogStatusFormat, cmdObj.Status.Value.ConvertValueToEnum<BelmeRixAutoRequestStatus, ushort>());
            }
        }

        private void LogEvtGetDeviceIdRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetDeviceIdRsp cmdObj = ConvertToType<BelmeRixEvtGetDeviceIdRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetDeviceIdRsp);
                // The 32-bit device id is shown as a BelmeRixDeviceId enum value.
                LogAppend("\t" + BelmeRixLogResource.LogDeviceIdFormat, cmdObj.DeviceId.Value.ConvertValueToEnum<BelmeRixDeviceId, uint>());
            }
        }

        private void LogEvtGetSupportedToolVersionRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetSupportedToolVersionRsp cmdObj = ConvertToType<BelmeRixEvtGetSupportedToolVersionRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetSupportedToolVersionRsp);
                // Two lines follow, one with the minimum supported major and minor version and one
                // with the recommended pair.
                LogAppend("\t" + BelmeRixLogResource.LogMinSupportedVerFormat, cmdObj.MinimumMajorVersion.Value, cmdObj.MinimumMinorVersion.Value);
                LogAppend("\t" + BelmeRixLogResource.LogRecommendedVerFormat, cmdObj.RecommendedMajorVersion.Value, cmdObj.RecommendedMinorVersion.Value);
            }
        }


        private void LogEvtGetFirmwareVersionRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetFirmwareVersionRsp cmdObj = ConvertToType<BelmeRixEvtGetFirmwareVersionRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetFirmwareVersionRsp);
                // Major, minor, patch and build number fill the four slots of LogFwVerFormat in
                // that order.
                LogAppend("\t" + BelmeRixLogResource.LogFwVerFormat, cmdObj.MajorVersion.Value, cmdObj.MinorVersion.Value, cmdObj.PatchVersion.Value, cmdObj.BuildNumber.Value);
            }
        }

        /// <summary>
        /// Decodes a miscellaneous event. A known event code is shown with its enum name and, for
        /// two codes, a meaning read from the first data byte. An unknown code is shown as a number
        /// only. In both cases the raw data bytes are added at the end whenever any exist.
        /// </summary>
        private void LogEvtMiscEventNotification(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtMiscNotification cmdObj = ConvertToType<BelmeRixEvtMiscNotification>(obj);

                LogAppend(BelmeRixLogResource.LogEvtMiscEventNotification);

                BelmeRixMiscEventStatusCode statusCode;
                // TryConvertValueToEnum lets an event code the enum does not define take the
                // numeric-only branch instead of being shown as an undefined enum value.
                if (cmdObj.EventCode.Value.TryConvertValueToEnum<BelmeRixMiscEventStatusCode, ushort>(out statusCode))
                {
                    LogAppend("\t" + BelmeRixLogResource.LogMiscEventCodeFormat1, cmdObj.EventCode.Value, statusCode);

                    // This length check guards the Data[0] reads below, so an event with no data
                    // skips interpretation entirely.
                    if (cmdObj.EventData.DataLength > 0)
                    {
                        string miscEventStatusInfo = string.Empty;
                        switch (statusCode)
                        {
                            // Only the first data byte is read: 0 means the stack is free and 1
                            // means busy. Any other value leaves the info text empty and no
                            // interpretation line is written.
                            case BelmeRixMiscEventStatusCode.EVENT_DEVICE_BUSY_STATUS:
                                {
                                    if (0 == cmdObj.EventData.Data[0])
                                        miscEventStatusInfo = BelmeRixLogResource.LogStackFree;
                                    else if (1 == cmdObj.EventData.Data[0])
                                        miscEventStatusInfo = BelmeRixLogResource.LogStackBusy;
                                }
                                break;

                            // The same 0/1 rule on the first byte maps to encryption off or on.
                            case BelmeRixMiscEventStatusCode.EVENT_DEVICE_ENCRYPTION_CHANGE:
                                {
                                    if (0 == cmdObj.EventData.Data[0])
                                        miscEventStatusInfo = BelmeRixLogResource.LogEncryptionOff;
                                    else if (1 == cmdObj.EventData.Data[0])
                                        miscEventStatusInfo = BelmeRixLogResource.LogEncryptionOn;
                                }
                                break;
                        }

                        // Codes without a case above, and first-byte values other than 0 or 1,
                        // leave the text empty, so only the raw bytes below are logged for them.
                        if (false == string.IsNullOrEmpty(miscEventStatusInfo))
                        {
                            LogAppend("\t" + BelmeRixLogResource.LogMiscEventDataFormat1, miscEventStatusInfo);
                        }
                    }
                }
                else
                {
                    LogAppend("\t" + BelmeRixLogResource.LogMiscEventCodeFormat2, cmdObj.EventCode.Value);
                }

                // The raw data line is written after the code line whatever the branch. For
                // example, a busy-status event with data {1} yields the code line, a stack-busy
                // line, then the raw byte line.
                if (cmdObj.EventData.DataLength > 0)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogMiscEventDataFormat2, MelreLinUtils.GetRawDataBytesAsString(cmdObj.EventData.Data, ':'));
                }
            }
        }

        private void LogEvtGetSupportedGapRolesRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetSupportedGapRolesRsp cmdObj = ConvertToType<BelmeRixEvtGetSupportedGapRolesRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetSupportedGapRolesRsp);
                // The supported-roles byte is converted to BelmeRixGapRole, so a flag combination
                // is shown as that enum renders it.
                LogAppend("\t" + BelmeRixLogResource.LogSupportedGapRolesFormat, cmdObj.SupportedGapRolesFlag.Value.ConvertValueToEnum<BelmeRixGapRole, byte>());
            }
        }

        private void LogEvtGetCurrentGapRoleRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetCurrentGapRoleRsp cmdObj = ConvertToType<BelmeRixEvtGetCurrentGapRoleRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetCurrentGapRoleRsp);
                LogAppend("\t" + BelmeRixLogResource.LogCurrentGapRoleFormat, cmdObj.CurrentGapRole.Value.ConvertValueToEnum<BelmeRixGapRole, byte>());
            }
        }

        private void LogEvtGetSupportedGattRolesRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetSupportedGattRolesRsp cmdObj = ConvertToType<BelmeRixEvtGetSupportedGattRolesRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetSupportedGattRolesRsp);
                // The GATT roles byte is converted to BelmeRixGattRole, following the same pattern
                // as the GAP roles above.
                LogAppend("\t" + BelmeRixLogResource.LogSupportedGattRolesFormat, cmdObj.SupportedGattRolesFlag.Value.ConvertValueToEnum<BelmeRixGattRole, byte>());
            }
        }

        private void LogEvtGetCurrentGattRoleRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetCurrentGattRoleRsp cmdObj = ConvertToType<BelmeRixEvtGetCurrentGattRoleRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetCurrentGattRoleRsp);
                LogAppend("\t" + BelmeRixLogResource.LogCurrentGattRoleFormat, cmdObj.CurrentGattRole.Value.ConvertValueToEnum<BelmeRixGattRole, byte>());
            }
        }

        private void LogEvtGetDeviceDescriptionRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetDeviceDescriptionRsp cmdObj = ConvertToType<BelmeRixEvtGetDeviceDescriptionRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetDeviceDescriptionRsp);
                // The manufacturer and product strings arrive as byte payloads and are turned into
                // ASCII text before logging.
                LogAppend("\t" + BelmeRixLogResource.LogMfgStrFormat, MelreLinUtils.ConvertBytesToAsciiString(cmdObj.ManufacturerString.Data));
                LogAppend("\t" + BelmeRixLogResource.LogProductStrFormat, MelreLinUtils.ConvertBytesToAsciiString(cmdObj.ProductString.Data));
            }
        }

        private void LogEvtGetHardwareVersionRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetHardwareVersionRsp cmdObj = ConvertToType<BelmeRixEvtGetHardwareVersionRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetHardwareVersionRsp);
                // Hardware and BLE stack versions use the same four-part major, minor, patch,
                // build layout as the firmware version.
                LogAppend("\t" + BelmeRixLogResource.LogHwVerFormat, cmdObj.MajorVersion.Value, cmdObj.MinorVersion.Value, cmdObj.PatchVersion.Value, cmdObj.BuildNumber.Value);
            }
        }

        private void LogEvtGetBleStackVersionRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetBleStackVersionRsp cmdObj = ConvertToType<BelmeRixEvtGetBleStackVersionRsp>(obj);

                LogAppend(BelmeRixLogResource.LogEvtGetBleStackVersionRsp);
                LogAppend("\t" + BelmeRixLogResource.LogStackVerFormat, cmdObj.MajorVersion.Value, cmdObj.MinorVersion.Value, cmdObj.PatchVersion.Value, cmdObj.BuildNumber.Value);
            }
        }

        private void LogEvtGetRssiRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetRssiRsp cmdObj = ConvertToType<BelmeRixEvtGetRssiRsp>(obj);

                if (null != cmdObj)
                {
                    LogAppend(BelmeRixLogResource.LogEvtGetRssiRsp);
                    // The RSSI byte is cast to sbyte so it prints as a signed value. For example,
                    // a raw 0xC4 (196) is logged as -60.
                    LogAppend("\t" + BelmeRixLogResource.LogRssiFormat, (sbyte)cmdObj.Rssi.Value);
                }
            }
        }

        /// <summary>
        /// Mirrors LogCmdSetTxPower: the channel group as an enum and the power level as its
        /// description, written only when the cast succeeds.
        /// </summary>
        private void LogEvtGetTxPowerRsp(BelmeRixProtocolCmdBase obj)
        {
            if (LogLevel.LEVEL_1 <= Level)
            {
                BelmeRixEvtGetTxPowerRsp cmdObj = ConvertToType<BelmeRixEvtGetTxPowerRsp>(obj);

                if (null != cmdObj)
                {
                    LogAppend(BelmeRixLogResource.LogEvtGetTxPowerRsp);
                    LogAppend("\t" + string.Format(BelmeRixLogResource.LogChannelGroupIdFormat, cmdObj.ChannelGroupId.Value.ConvertValueToEnum<BelmeRixAutoChannelGroupId, byte>()));

                    BelmeRixAutoPowerLevel powerLevel = cmdObj.PowerLevel.Value.ConvertValueToEnum<BelmeRixAutoPowerLevel, byte>();
                    LogAppend("\t" + string.Format(BelmeRixLogResource.LogChannelPowerLevelFormat, powerLevel.GetEnumValueDescription()));
                }
            }
        }

        /// <summary>
        /// The cast happens before the level gate, but its result is used only inside it. The
        /// connection handle line appears only from LEVEL_2, because LogConnectionHandle has its
        /// own gate.
        /// </summary>
        private void LogCmdDiscoverAllPrimaryServices(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdDiscoverAllPrimaryServices cmdObj = ConvertToType<BelmeRixCmdDiscoverAllPrimaryServices>(obj);

            if (LogLevel.LEVEL_1 <= Level)
            {
                LogAppend(BelmeRixLogResource.LogCmdDiscoverAllPrimaryServices);
                LogConnectionHandle(cmdObj.ConnectionHandle.Value);
            }
        }

        /// <summary>
        /// Logs the name, the connection handle (from LEVEL_2) and the service UUID being searched
        /// for.
        /// </summary>
        private void LogCmdDiscoverPrimaryServicesByUUID(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdDiscoverPrimaryServicesByUUID cmdObj = ConvertToType<BelmeRixCmdDiscoverPrimaryServicesByUUID>(obj);

            if (LogLevel.LEVEL_1 <= Level)
            {
                LogAppend(BelmeRixLogResource.LogCmdDiscoverPrimaryServicesByUUID);
                LogConnectionHandle(cmdObj.ConnectionHandle.Value);
                // Unlike the connection handle, the UUID is shown at every level from LEVEL_1,
                // since LogAttrUUID has no gate of its own.
                LogAttrUUID(cmdObj.PrimaryServiceUUID);
            }
        }
    }
}
