/*
 * Turns GATT command objects and discovery or read result events into indented log text for the
 * BLE command logger. Each private method receives the shared protocol base type and narrows it to
 * its concrete command or event type with ConvertToType. It then compares the logger's Level
 * against a threshold and, if that passes, appends a resource-string header followed by field
 * lines through shared helpers such as LogConnectionHandle, LogAttrHandle, LogAttrUUID and
 * LogAttrValue. In every method the narrowing happens before the level test, so it runs even when
 * nothing is written. Events that carry lists print each entry under a running number starting at
 * 1, followed by a dashed separator.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Common.Hardware
{
    # region BleLoggingHelper class

    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Commands

        /// <summary>
        /// Writes the header, then the connection handle, then the start and end of the attribute
        /// handle range. The header must go first so the field lines after it read as belonging to
        /// it. Nothing is written unless Level is at least Normal.
        /// </summary>
        private void LogCmdFindIncludedServices(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdFindIncludedServices cmd = ConvertToType<BelmeRixCmdFindIncludedServices>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdFindIncludedServices);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrStartHandle(cmd.StartHandle.Value);
                LogAttrEndHandle(cmd.EndHandle.Value);
            }
        }

        /// <summary>
        /// Same layout as the included-services command: header, connection handle, then the start
        /// and end handles that bound the characteristic search.
        /// </summary>
        private void LogCmdDiscoverAllCharacteristics(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdDiscoverAllCharacteristics cmd = ConvertToType<BelmeRixCmdDiscoverAllCharacteristics>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdDiscoverAllCharacteristics);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrStartHandle(cmd.StartHandle.Value);
                LogAttrEndHandle(cmd.EndHandle.Value);
            }
        }

        /// <summary>
        /// Adds the characteristic UUID to the range layout. The UUID object is passed whole to
        /// LogAttrUUID rather than through a .Value accessor as the handles are, so that helper
        /// decides its text form.
        /// </summary>
        private void LogCmdDiscoverCharacteristicsByUUID(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdDiscoverCharacteristicsByUUID cmd = ConvertToType<BelmeRixCmdDiscoverCharacteristicsByUUID>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdDiscoverCharacteristicsByUUID);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrStartHandle(cmd.StartHandle.Value);
                LogAttrEndHandle(cmd.EndHandle.Value);
                LogAttrUUID(cmd.CharacteristicUUID);
            }
        }

        /// <summary>
        /// Logs only the connection handle and the start and end range. This command object
        /// supplies no UUID, so no UUID line is produced.
        /// </summary>
        private void LogCmdDiscoverAllCharacteristicDescriptors(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdDiscoverAllCharacteristicDescriptors cmd = ConvertToType<BelmeRixCmdDiscoverAllCharacteristicDescriptors>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdDiscoverAllCharacteristicDescriptors);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrStartHandle(cmd.StartHandle.Value);
                LogAttrEndHandle(cmd.EndHandle.Value);
            }
        }

        /// <summary>
        /// Single-handle read. After the header, only the connection handle and one attribute
        /// handle are written, through LogAttrHandle rather than the range helpers.
        /// </summary>
        private void LogCmdReadCharacteristicValue(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReadCharacteristicValue cmd = ConvertToType<BelmeRixCmdReadCharacteristicValue>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadCharacteristicValue);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
            }
        }

        /// <summary>
        /// Although this is a read, it logs a handle range plus a UUID, like the by-UUID discovery
        /// command. The command object carries a start handle, an end handle and a characteristic
        /// UUID instead of a single attribute handle.
        /// </summary>
        private void LogCmdReadUsingCharacteristicUUID(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReadUsingCharacteristicUUID cmd = ConvertToType<BelmeRixCmdReadUsingCharacteristicUUID>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadUsingCharacteristicUUID);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrStartHandle(cmd.StartHandle.Value);
                LogAttrEndHandle(cmd.EndHandle.Value);
                LogAttrUUID(cmd.CharacteristicUUID);
            }
        }

        /// <summary>
        /// Adds the read offset after the attribute handle through LogAttrValueOffset. The long
        /// read is logged as a handle plus an offset, with no value line.
        /// </summary>
        private void LogCmdReadLongCharacteristicValue(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReadLongCharacteristicValue cmd = ConvertToType<BelmeRixCmdReadLongCharacteristicValue>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadLongCharacteristicValue);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValueOffset(cmd.Offset.Value);
            }
        }

        private void LogCmdReadMultipleCharacteristicValues(BelmeRixProtocolCmdBase obj)
        {
            // Only the connection handle goes through a helper. The attribute handle list is
            // collapsed into one formatted line below.
            BelmeRixCmdReadMultipleCharacteristicValues cmd = ConvertToType<BelmeRixCmdReadMultipleCharacteristicValues>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadMultipleCharacteristicValues);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process Attributes
                StringBuilder start = new StringBuilder();
                // Each handle is formatted with the per-entry resource format and appended to one
                // builder. An empty AttributeHandles list leaves the builder empty, so the display
                // line is still written but lists no handles.
                foreach (BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo attr in cmd.AttributeHandles)
                {
                    start.AppendFormat(BelmeRixLogResource.LogReadMulCharValAttrHandleFormat, attr.AttributeHandle.Value);
                }
                // TrimEnd(',') removes only comma characters at the very end. It strips a
                // separator left after the last handle only when the per-entry format ends in a
                // comma; for example, entries rendered as "1," and "2," become "1,2". The tab
                // prefix is joined onto the format string itself before LogAppend formats it.
                LogAppend("\t" + BelmeRixLogResource.LogReadMulCharValAttrHandleDisplayFormat, start.ToString().TrimEnd(','));
            }
        }

        /// <summary>
        /// Header, connection handle, attribute handle, then the value through LogAttrValue. The
        /// value object is passed whole, so that helper decides how its bytes appear.
        /// </summary>
        private void LogCmdWriteCharacteristicValueWithoutResponse(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdWriteCharacteristicValueWithoutResponse cmd = ConvertToType<BelmeRixCmdWriteCharacteristicValueWithoutResponse>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdWriteCharacteristicValueWithoutResponse);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Logged with the same fields as the unsigned write without response; only the header
        /// resource string differs, and no signature field is written.
        /// </summary>
        private void LogCmdSignedCharacteristicValueWriteWithoutResponse(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse cmd = ConvertToType<BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdSignedCharacteristicValueWriteWithoutResponse);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Same three fields as the write-without-response variants, so only the header tells the
        /// request types apart in the log.
        /// </summary>
        private void LogCmdWriteCharacteristicValue(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdWriteCharacteristicValue cmd = ConvertToType<BelmeRixCmdWriteCharacteristicValue>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdWriteCharacteristicValue);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Long writes add the offset between the attribute handle and the value. This is the same
        /// order, handle then offset then value, used by the long descriptor write below.
        /// </summary>
        private void LogCmdWriteLongCharacteristicValue(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdWriteLongCharacteristicValue cmd = ConvertToType<BelmeRixCmdWriteLongCharacteristicValue>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdWriteLongCharacteristicValue);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValueOffset(cmd.Offset.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Each queued write is printed as its own numbered multi-line block. With an empty
        /// ReliableValueWrites list, only the header and connection handle appear.
        /// </summary>
        private void LogCmdReliableCharacteristicValueWrites(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReliableCharacteristicValueWrites cmd = ConvertToType<BelmeRixCmdReliableCharacteristicValueWrites>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReliableCharacteristicValueWrites);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                // Post-increment means the first block is labelled 1, the second 2, and so on.
                int count = 1;
                StringBuilder start = null;
                foreach (BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo attr in cmd.ReliableValueWrites)
                {
                    // A fresh builder per entry means each LogAppend call writes exactly one
                    // write's handle, offset and value. Reusing one builder without clearing it
                    // would repeat earlier blocks in every later call.
                    start = new StringBuilder();
                    start.AppendLine(BelmeRixLogResource.LogReliableWrite + count++);
                    // The double tab is concatenated into the format string, indenting these
                    // fields one level deeper than the single-tab lines used elsewhere in this
                    // file. AppendLine ends each field with a newline, so the block spans several
                    // lines.
                    start.AppendLine(string.Format("\t\t" + BelmeRixLogResource.LogReliableWriteAttrHandleFormat, attr.AttributeHandle.Value));
                    start.AppendLine(string.Format("\t\t" + BelmeRixLogResource.LogReliableWriteOffsetFormat, attr.Offset.Value));
                    // The value is rendered here from its raw Data bytes, joined with ':' by
                    // MelreLinUtils.GetRawDataBytesAsString, rather than through LogAttrValue as
                    // in the single writes.
                    start.AppendLine(string.Format("\t\t" + BelmeRixLogResource.LogReliableWriteValueFormat, MelreLinUtils.GetRawDataBytesAsString(attr.Value.Data, ':')));
                    LogAppend(start.ToString());
                }
            }
        }

        /// <summary>
        /// Mirrors the characteristic value read: connection handle and one attribute handle.
        /// </summary>
        private void LogCmdReadCharacteristicDescriptor(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReadCharacteristicDescriptor cmd = ConvertToType<BelmeRixCmdReadCharacteristicDescriptor>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadCharacteristicDescriptor);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
            }
        }

        /// <summary>
        /// Mirrors the long characteristic read: handle followed by offset.
        /// </summary>
        private void LogCmdReadLongCharacteristicDescriptor(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdReadLongCharacteristicDescriptor cmd = ConvertToType<BelmeRixCmdReadLongCharacteristicDescriptor>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdReadLongCharacteristicDescriptor);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValueOffset(cmd.Offset.Value);
            }
        }

        /// <summary>
        /// Mirrors the characteristic write: handle, then value.
        /// </summary>
        private void LogCmdWriteCharacteristicDescriptor(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdWriteCharacteristicDescriptor cmd = ConvertToType<BelmeRixCmdWriteCharacteristicDescriptor>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdWriteCharacteristicDescriptor);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Mirrors the long characteristic write and keeps the order handle, offset, value.
        /// </summary>
        private void LogCmdWriteLongCharacteristicDescriptor(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdWriteLongCharacteristicDescriptor cmd = ConvertToType<BelmeRixCmdWriteLongCharacteristicDescriptor>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdWriteLongCharacteristicDescriptor);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrHandle(cmd.AttributeHandle.Value);
                LogAttrValueOffset(cmd.Offset.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Uses Debug rather than Normal as its threshold, so whether it appears depends on a
        /// different level than most commands here. Only the connection handle is logged.
        /// </summary>
        private void LogCmdRegisterCharacteristicValueNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterCharacteristicValueNotification cmd = ConvertToType<BelmeRixCmdRegisterCharacteristicValueNotification>(obj);
            if (Level >= LogLevel.Debug)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterCharacteristicValueNotification);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /// <summary>
        /// Same Debug threshold and single connection-handle field as the notification registration
        /// above.
        /// </summary>
        private void LogCmdRegisterCharacteristicValueIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterCharacteristicValueIndication cmd = ConvertToType<BelmeRixCmdRegisterCharacteristicValueIndication>(obj);
            if (Level >= LogLevel.Debug)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterCharacteristicValueIndication);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /// <summary>
        /// Logs the requested MTU size through LogMTU after the connection handle.
        /// </summary>
        private void LogCmdExchangeGattMtuSize(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdExchangeGattMtuSize cmd = ConvertToType<BelmeRixCmdExchangeGattMtuSize>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdExchangeGattMtuSize);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogMTU(cmd.MtuSize.Value);
            }
        }

        /// <summary>
        /// Only the connection handle is logged; no other field of the command is read here.
        /// </summary>
        private void LogCmdGattStop(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdGattStop cmd = ConvertToType<BelmeRixCmdGattStop>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdGattStop);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /// <summary>
        /// The test here is Level &gt; Normal, strictly above. At exactly Normal this command
        /// writes nothing, while the other Normal-gated commands are written.
        /// </summary>
        private void LogCmdExecuteWrite(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdExecuteWrite cmd = ConvertToType<BelmeRixCmdExecuteWrite>(obj);
            if (Level > LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogCmdExecuteWrite);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Starts empty so that a response byte matching neither Abort nor Execute still
                // produces the response line, with blank response text.
                string response = string.Empty;
                // The raw byte is compared against each enum member cast to byte. Abort is checked
                // first, and the else-if means at most one label is chosen.
                if (cmd.Response.Value == (byte)BelmeRixCmdExecuteWrite.BelmeRixExecuteWriteResponse.Abort)
                {
                    response = BelmeRixLogResource.LogResponseAbort;
                }
                else if (cmd.Response.Value == (byte)BelmeRixCmdExecuteWrite.BelmeRixExecuteWriteResponse.Execute)
                {
                    response = BelmeRixLogResource.LogResponseExecute;
                }
                // Uses a single tab prefix joined onto the format string, with the chosen label or
                // the empty string as its argument.
                LogAppend("\t" + BelmeRixLogResource.LogResponseFormat, response);
            }

        }

        #endregion // Commands

        #region Events

        /// <summary>
        /// Each discovered service is listed as a numbered block: label, dashed separator, start
        /// and end handle, then service UUID.
        /// </summary>
        private void LogEvtDiscoverAllPrimaryServicesResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDiscoverAllPrimaryServicesResultProgress cmd = ConvertToType<BelmeRixEvtDiscoverAllPrimaryServicesResultProgress>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtDiscoverAllPrimaryServicesResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process all primary services
                int count = 1;
                // count starts at 1 and is post-incremented, so the first service is labelled 1.
                // An empty PrimaryServices list prints only the header and connection handle.
                foreach (BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.BelmeRixPrimaryServicesInfo attr in cmd.PrimaryServices)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogPrimaryServiceFormat, count++);
                    LogAppend("\t" + "------------------------");
                    LogAttrStartHandle(attr.StartHandle.Value);
                    LogAttrEndHandle(attr.EndHandle.Value);
                    LogAttrUUID(attr.ServiceUUID);
                }
            }
        }

        /// <summary>
        /// Same numbered block layout as the all-services event, but each entry logs only its start
        /// and end handle, with no UUID line.
        /// </summary>
        private void LogEvtDiscoverPrimaryServicesByUUIDResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress cmd = ConvertToType<BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress>(obj);

            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtDiscoverPrimaryServicesByUUIDResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process all primary services based on the UUID
                int count = 1;
                foreach (BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.BelmeRixPrimaryServicesByUUIDInfo attr in cmd.PrimaryServices)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogPrimaryServiceFormat, count++);
                    LogAppend("\t" + "-------------------------");
                    LogAttrStartHandle(attr.StartHandle.Value);
                    LogAttrEndHandle(attr.EndHandle.Value);
                }
            }
        }

        /// <summary>
        /// Each included-service block puts the included handle before the handle range and the
        /// UUID.
        /// </summary>
        private void LogEvtFindIncludedServicesResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtFindIncludedServicesResultProgress cmd = ConvertToType<BelmeRixEvtFindIncludedServicesResultProgress>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtFindIncludedServicesResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process all Include Services
                int count = 1;
                foreach (BelmeRixEvtFindIncludedServicesResultProgress.BelmeRixIncludedServicesInfo attr in cmd.IncludedServices)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogIncludedServiceFormat, count++);
                    LogAppend("\t" + "-------------------------");
                    // The included handle is written inline with its own resource format instead
                    // of through an attribute-handle helper.
                    LogAppend("\t" + BelmeRixLogResource.LogIncludedHandleFormat, attr.IncludedHandle.Value);
                    LogAttrStartHandle(attr.StartHandle.Value);
                    LogAttrEndHandle(attr.EndHandle.Value);
                    LogAttrUUID(attr.ServiceUUID);
                }
            }
        }

        /// <summary>
        /// Each characteristic block shows the declaration handle, value handle, UUID and
        /// properties flag, numbered from 1.
        /// </summary>
        private void LogEvtDiscoverAllCharacteristicsResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDiscoverAllCharacteristicsResultProgress cmd = ConvertToType<BelmeRixEvtDiscoverAllCharacteristicsResultProgress>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtDiscoverAllCharacteristicsResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process all characteristics
                int count = 1;
                foreach (BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo attr in cmd.Characteristics)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogCharacteristicFormat, count++);
                    LogAppend("\t" + "--------------------------");
                    // The declaration handle goes through LogAttrHandle, so it appears under the
                    // generic attribute-handle label. The value handle gets its own format on the
                    // next line.
                    LogAttrHandle(attr.DeclarationHandle.Value);
                    LogAppend("\t" + BelmeRixLogResource.LogCharacValueHandleFormat, attr.ValueHandle.Value);
                    LogAttrUUID(attr.CharacteristicUUID);
                    // The properties flag value is passed straight to the format string, so how
                    // the flag bits appear depends on that resource format.
                    LogAppend("\t" + BelmeRixLogResource.LogCharacPropFormat, attr.CharacteristicPropertiesFlag.Value);
                }
            }
        }

        /// <summary>
        /// Same block as the all-characteristics event without the UUID line: declaration handle,
        /// value handle and properties flag.
        /// </summary>
        private void LogEvtDiscoverCharacteristicsByUUIDResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress cmd = ConvertToType<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtDiscoverCharacteristicsByUUIDResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process all characteristics by UUID
                int count = 1;
                foreach (BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo attr in cmd.Characteristics)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogCharacteristicFormat, count++);
                    LogAppend("\t" + "--------------------------");
                    LogAttrHandle(attr.DeclarationHandle.Value);
                    LogAppend("\t" + BelmeRixLogResource.LogCharacValueHandleFormat, attr.ValueHandle.Value);
                    LogAppend("\t" + BelmeRixLogResource.LogCharacPropFormat, attr.CharacteristicPropertiesFlag.Value);
                }
            }
        }

        /// <summary>
        /// Each descriptor is numbered and shows its handle, read from DeclarationHandle, and its
        /// descriptor UUID.
        /// </summary>
        private void LogEvtDiscoverAllCharacteristicDescriptorsResultProgress(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress cmd = ConvertToType<BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtDiscoverAllCharacteristicDescriptorsResultProgress);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process Descriptors
                int count = 1;
                foreach (BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo attr in cmd.Descriptors)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogCharacDescFormat, count++);
                    LogAppend("\t" + "-------------------------------------");
                    LogAttrHandle(attr.DeclarationHandle.Value);
                    LogAttrUUID(attr.DescriptorUUID);
                }
            }
        }

        /// <summary>
        /// This response event logs only the connection handle and the returned value; no attribute
        /// handle appears in its output.
        /// </summary>
        private void LogEvtReadCharacteristicValueRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtReadCharacteristicValueRsp cmd = ConvertToType<BelmeRixEvtReadCharacteristicValueRsp>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadCharacteristicValueRsp);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        /// <summary>
        /// Lists each entry of the event's Values collection as a numbered handle and value block.
        /// An empty list leaves just the header and connection handle.
        /// </summary>
        private void LogEvtReadUsingCharacteristicUUIDRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtReadUsingCharacteristicUUIDRsp cmd = ConvertToType<BelmeRixEvtReadUsingCharacteristicUUIDRsp>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadUsingCharacteristicUUIDRsp);
                LogConnectionHandle(cmd.ConnectionHandle.Value);

                // Process Values
                int count = 1;
                foreach (BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo attr in cmd.Values)
                {
                    LogAppend("\t" + BelmeRixLogResource.LogCharacValueFormat, count++);
                    LogAppend("\t" + "--------------------------------");
                    LogAttrHandle(attr.AttributeHandle.Value);
                    // Each entry's value goes through LogAttrValue, like the single-value
                    // responses, so all returned values share one rendering.
                    LogAttrValue(attr.CharacteristicValue);
                }
            }
        }

        /// <summary>
        /// Logs the same two fields as the plain read response; no offset is shown for the long
        /// read result.
        /// </summary>
        private void LogEvtReadLongCharacteristicValueRsp(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtReadLongCharacteristicValueRsp cmd = ConvertToType<BelmeRixEvtReadLongCharacteristicValueRsp>(obj);
            if (Level >= LogLevel.Normal)
            {
                LogAppend(BelmeRixLogResource.LogEvtReadLongCharacteristicValueRsp);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogAttrValue(cmd.Value);
            }
        }

        #endregion // Events
    }

    #endregion // BleLoggingHelper class
}
