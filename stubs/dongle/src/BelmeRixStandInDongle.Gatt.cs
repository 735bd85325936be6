// Stands in for the dongle firmware's GATT client and L2CAP sides: discovery, reads and writes
// against the GATT database of the connected simulated peripheral, CCCD writes that start its
// notifications and indications, MTU exchange, GATT stop, and L2CAP credit based channels to the
// PSMs the peripheral listens on.
using System;
using System.Collections.Generic;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Stubs.Dongle
{
    public partial class BelmeRixStandInDongle
    {
        /// <summary>
        /// Answers the dongle's GATT and L2CAP commands against the simulated peripheral of the
        /// connection the command names. Each handler first resolves that connection and reports a
        /// status. A discovery sends all matches in one progress event and then ends with an
        /// "attribute not found" GATT error. Writes pass CheckWrite before Write applies them. A
        /// CCCD write runs UpdateNotifyTimer, whose 200 ms timer calls NotifyTick under m_lock
        /// while the dongle is acquired. Registered PSMs and their credit low watermarks are kept
        /// in m_registeredPsms, and open channels in m_l2capChannels, keyed by local CID.
        /// </summary>
        private const int NOTIFY_INTERVAL_MS = 200;

        private void RegisterGattHandlers()
        {
            On<BelmeRixCmdDiscoverAllPrimaryServices>(BelmeRixCmdDiscoverAllPrimaryServices.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                Status(op, OK);
                var services = connection.Peer.Services.ConvertAll(s =>
                    new BelmeRixEvtDiscoverAllPrimaryServicesResultProgress.BelmeRixPrimaryServicesInfo(new BelmeRixWord(s.Handle), new BelmeRixWord(s.EndHandle), s.Uuid));
                Send(new BelmeRixEvtDiscoverAllPrimaryServicesResultProgress(op, c.ConnectionHandle, services));
                EndProcedure(op, c.ConnectionHandle, ATT_READ_BY_GROUP_TYPE_REQ, LastHandle(connection.Peer) + 1);
            });
            On<BelmeRixCmdDiscoverPrimaryServicesByUUID>(BelmeRixCmdDiscoverPrimaryServicesByUUID.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                Status(op, OK);
                var services = connection.Peer.Services.FindAll(s => s.Uuid.Equals(c.PrimaryServiceUUID)).ConvertAll(s =>
                    new BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress.BelmeRixPrimaryServicesByUUIDInfo(new BelmeRixWord(s.Handle), new BelmeRixWord(s.EndHandle)));
                if (services.Count > 0)
                {
                    Send(new BelmeRixEvtDiscoverPrimaryServicesByUUIDResultProgress(op, c.ConnectionHandle, services));
                }
                EndProcedure(op, c.ConnectionHandle, ATT_FIND_BY_TYPE_VALUE_REQ, LastHandle(connection.Peer) + 1);
            });
            On<BelmeRixCmdFindIncludedServices>(BelmeRixCmdFindIncludedServices.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection) || !CheckRange(op, c.ConnectionHandle, c.StartHandle, c.EndHandle, ATT_READ_BY_TYPE_REQ))
                {
                    return;
                }
                Status(op, OK);
                var includes = new List<BelmeRixEvtFindIncludedServicesResultProgress.BelmeRixIncludedServicesInfo>();
                foreach (var service in connection.Peer.Services)
                {
                    for (int i = 0; i < service.Includes.Count; i++)
                    {
                        if (InRange(service.IncludeHandles[i], c.StartHandle, c.EndHandle))
                        {
                            var included = service.Includes[i];
                            includes.Add(new BelmeRixEvtFindIncludedServicesResultProgress.BelmeRixIncludedServicesInfo(new BelmeRixWord(service.IncludeHandles[i]),
                                new BelmeRixWord(included.Handle), new BelmeRixWord(included.EndHandle), included.Uuid));
                        }
                    }
                }
                if (includes.Count > 0)
                {
                    Send(new BelmeRixEvtFindIncludedServicesResultProgress(op, c.ConnectionHandle, includes));
                    EndProcedure(op, c.ConnectionHandle, ATT_READ_BY_TYPE_REQ, c.EndHandle.Value);
                }
                else
                {
                    // A service without includes is the common case: the search completes without
                    // an error (Discover All Attributes asks it of every primary service).
                    Complete(op, OK);
                }
            });
            On<BelmeRixCmdDiscoverAllCharacteristics>(BelmeRixCmdDiscoverAllCharacteristics.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection) || !CheckRange(op, c.ConnectionHandle, c.StartHandle, c.EndHandle, ATT_READ_BY_TYPE_REQ))
                {
                    return;
                }
                Status(op, OK);
                var found = new List<BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo>();
                foreach (var ch in connection.Peer.Characteristics)
                {
                    if (InRange(ch.DeclarationHandle, c.StartHandle, c.EndHandle))
                    {
                        found.Add(new BelmeRixEvtDiscoverAllCharacteristicsResultProgress.BelmeRixCharacteristicsInfo(new BelmeRixWord(ch.DeclarationHandle),
                            new BelmeRixByte(ch.Properties), new BelmeRixWord(ch.ValueHandle), ch.Uuid));
                    }
                }
                if (found.Count > 0)
                {
                    Send(new BelmeRixEvtDiscoverAllCharacteristicsResultProgress(op, c.ConnectionHandle, found));
                }
                EndProcedure(op, c.ConnectionHandle, ATT_READ_BY_TYPE_REQ, c.EndHandle.Value);
            });
            On<BelmeRixCmdDiscoverCharacteristicsByUUID>(BelmeRixCmdDiscoverCharacteristicsByUUID.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection) || !CheckRange(op, c.ConnectionHandle, c.StartHandle, c.EndHandle, ATT_READ_BY_TYPE_REQ))
                {
                    return;
                }
                Status(op, OK);
                var found = new List<BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo>();
                foreach (var ch in connection.Peer.Characteristics)
                {
                    if (InRange(ch.DeclarationHandle, c.StartHandle, c.EndHandle) && ch.Uuid.Equals(c.CharacteristicUUID))
                    {
                        found.Add(new BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress.BelmeRixCharacteristicsInfo(new BelmeRixWord(ch.DeclarationHandle),
                            new BelmeRixByte(ch.Properties), new BelmeRixWord(ch.ValueHandle)));
                    }
                }
                if (found.Count > 0)
                {
                    Send(new BelmeRixEvtDiscoverCharacteristicsByUUIDResultProgress(op, c.ConnectionHandle, found));
                }
                EndProcedure(op, c.ConnectionHandle, ATT_READ_BY_TYPE_REQ, c.EndHandle.Value);
            });
            On<BelmeRixCmdDiscoverAllCharacteristicDescriptors>(BelmeRixCmdDiscoverAllCharacteristicDescriptors.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection) || !CheckRange(op, c.ConnectionHandle, c.StartHandle, c.EndHandle, ATT_FIND_INFORMATION_REQ))
                {
                    return;
                }
                Status(op, OK);
                var found = connection.Peer.GetAttributeTypes(c.StartHandle.Value, c.EndHandle.Value).ConvertAll(a =>
                    new BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress.BelmeRixCharacteristicDescriptorInfo(new BelmeRixWord(a.Key), a.Value));
                if (found.Count > 0)
                {
                    Send(new BelmeRixEvtDiscoverAllCharacteristicDescriptorsResultProgress(op, c.ConnectionHandle, found));
                }
                EndProcedure(op, c.ConnectionHandle, ATT_FIND_INFORMATION_REQ, c.EndHandle.Value);
            });

            // Reads.
            On<BelmeRixCmdReadCharacteristicValue>(BelmeRixCmdReadCharacteristicValue.Create, (op, c) =>
            {
                byte[] value;
                Connection connection;
                if (TryRead(op, c.ConnectionHandle, c.AttributeHandle, 0, ATT_READ_REQ, out connection, out value))
                {
                    Respond(op, new BelmeRixEvtReadCharacteristicValueRsp(op, c.ConnectionHandle, new BelmeRixData<ushort>(Truncate(value, connection.Mtu - 1))));
                }
            });
            On<BelmeRixCmdReadLongCharacteristicValue>(BelmeRixCmdReadLongCharacteristicValue.Create, (op, c) =>
            {
                byte[] value;
                Connection connection;
                if (TryRead(op, c.ConnectionHandle, c.AttributeHandle, c.Offset.Value, ATT_READ_BLOB_REQ, out connection, out value))
                {
                    Respond(op, new BelmeRixEvtReadLongCharacteristicValueRsp(op, c.ConnectionHandle, new BelmeRixData<ushort>(value)));
                }
            });
            On<BelmeRixCmdReadUsingCharacteristicUUID>(BelmeRixCmdReadUsingCharacteristicUUID.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection) || !CheckRange(op, c.ConnectionHandle, c.StartHandle, c.EndHandle, ATT_READ_BY_TYPE_REQ))
                {
                    return;
                }
                var values = new List<BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo>();
                foreach (var ch in connection.Peer.Characteristics)
                {
                    if (InRange(ch.ValueHandle, c.StartHandle, c.EndHandle) && ch.Uuid.Equals(c.CharacteristicUUID) && (ch.Properties & BelmeRixStandInCharacteristic.PROP_READ) != 0)
                    {
                        values.Add(new BelmeRixEvtReadUsingCharacteristicUUIDRsp.BelmeRixCharacteristicValueInfo(new BelmeRixWord(ch.ValueHandle),
                            new BelmeRixData<ushort>(Truncate(ch.Value, connection.Mtu - 4))));
                    }
                }
                if (values.Count == 0)
                {
                    Status(op, OK);
                    GattError(op, c.ConnectionHandle, ATT_READ_BY_TYPE_REQ, c.StartHandle.Value, ATT_ERR_ATTRIBUTE_NOT_FOUND);
                    return;
                }
                Respond(op, new BelmeRixEvtReadUsingCharacteristicUUIDRsp(op, c.ConnectionHandle, values));
            });
            On<BelmeRixCmdReadMultipleCharacteristicValues>(BelmeRixCmdReadMultipleCharacteristicValues.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                var all = new List<byte>();
                foreach (var handle in c.AttributeHandles)
                {
                    byte[] value;
                    byte error = Read(connection, handle.AttributeHandle.Value, 0, out value);
                    if (error != 0)
                    {
                        Status(op, OK);
                        GattError(op, c.ConnectionHandle, ATT_READ_MULTIPLE_REQ, handle.AttributeHandle.Value, error);
                        return;
                    }
                    all.AddRange(value);
                }
                Respond(op, new BelmeRixEvtReadMultipleCharacteristicsValueRsp(op, c.ConnectionHandle, new BelmeRixData<ushort>(Truncate(all.ToArray(), connection.Mtu - 1))));
            });
            On<BelmeRixCmdReadCharacteristicDescriptor>(BelmeRixCmdReadCharacteristicDescriptor.Create, (op, c) =>
            {
                byte[] value;
                Connection connection;
                if (TryRead(op, c.ConnectionHandle, c.AttributeHandle, 0, ATT_READ_REQ, out connection, out value))
                {
                    Respond(op, new BelmeRixEvtReadCharacteristicDescriptorRsp(op, c.ConnectionHandle, new BelmeRixData<ushort>(Truncate(value, connection.Mtu - 1))));
                }
            });
            On<BelmeRixCmdReadLongCharacteristicDescriptor>(BelmeRixCmdReadLongCharacteristicDescriptor.Create, (op, c) =>
            {
                byte[] value;
                Connection connection;
                if (TryRead(op, c.ConnectionHandle, c.AttributeHandle, c.Offset.Value, ATT_READ_BLOB_REQ, out connection, out value))
                {
                    Respond(op, new BelmeRixEvtReadLongCharacteristicDescriptorRsp(op, c.ConnectionHandle, new BelmeRixData<ushort>(value)));
                }
            });

            // Writes.
            On<BelmeRixCmdWriteCharacteristicValue>(BelmeRixCmdWriteCharacteristicValue.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, 0, c.Value.Data, ATT_WRITE_REQ, BelmeRixStandInCharacteristic.PROP_WRITE, true));
            On<BelmeRixCmdWriteCharacteristicValueWithoutResponse>(BelmeRixCmdWriteCharacteristicValueWithoutResponse.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, 0, c.Value.Data, ATT_WRITE_CMD, BelmeRixStandInCharacteristic.PROP_WRITE_WITHOUT_RESPONSE, false));
            On<BelmeRixCmdWriteLongCharacteristicValue>(BelmeRixCmdWriteLongCharacteristicValue.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, c.Offset.Value, c.Value.Data, ATT_PREPARE_WRITE_REQ, BelmeRixStandInCharacteristic.PROP_WRITE, true));
            On<BelmeRixCmdWriteCharacteristicDescriptor>(BelmeRixCmdWriteCharacteristicDescriptor.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, 0, c.Value.Data, ATT_WRITE_REQ, 0, true));
            On<BelmeRixCmdWriteLongCharacteristicDescriptor>(BelmeRixCmdWriteLongCharacteristicDescriptor.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, c.Offset.Value, c.Value.Data, ATT_PREPARE_WRITE_REQ, 0, true));
            On<BelmeRixCmdReliableCharacteristicValueWrites>(BelmeRixCmdReliableCharacteristicValueWrites.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                // Every write is checked before any is applied, so the writes go in all or none.
                foreach (var write in c.ReliableValueWrites)
                {
                    byte error = CheckWrite(connection, write.AttributeHandle.Value, write.Offset.Value, write.Value.Data, BelmeRixStandInCharacteristic.PROP_WRITE);
                    if (error != 0)
                    {
                        Status(op, OK);
                        GattError(op, c.ConnectionHandle, ATT_PREPARE_WRITE_REQ, write.AttributeHandle.Value, error);
                        return;
                    }
                }
                foreach (var write in c.ReliableValueWrites)
                {
                    Write(connection, write.AttributeHandle.Value, write.Offset.Value, write.Value.Data);
                }
                Ok(op);
            });

            On<BelmeRixCmdExchangeGattMtuSize>(BelmeRixCmdExchangeGattMtuSize.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (c.MtuSize.Value < 23)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                connection.Mtu = Math.Min(c.MtuSize.Value, connection.Peer.MaxMtu);
                Respond(op, new BelmeRixEvtExchangeGattMtuSizeRsp(op, c.ConnectionHandle, new BelmeRixWord(connection.Mtu)));
            });
            On<BelmeRixCmdGattStop>(BelmeRixCmdGattStop.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                // Every procedure has already run to its end, so there is nothing left to stop.
                Status(op, OK);
                Send(new BelmeRixEvtGattStopNotification(op));
            });
        }

        private static bool InRange(ushort handle, BelmeRixWord start, BelmeRixWord end)
        {
            return handle >= start.Value && handle <= end.Value;
        }

        private static ushort LastHandle(BelmeRixStandInPeripheral peer)
        {
            return peer.Services[peer.Services.Count - 1].EndHandle;
        }

        private static byte[] Truncate(byte[] value, int length)
        {
            if (value.Length <= length)
            {
                return value;
            }
            byte[] part = new byte[length];
            Array.Copy(value, part, length);
            return part;
        }

        /// <summary>A handle range must start at 1 or above and not end before it starts.</summary>
        private bool CheckRange(BelmeRixWord opCode, BelmeRixWord connectionHandle, BelmeRixWord start, BelmeRixWord end, byte pdu)
        {
            if (start.Value == 0 || start.Value > end.Value)
            {
                Status(opCode, OK);
                GattError(opCode, connectionHandle, pdu, start.Value, ATT_ERR_INVALID_HANDLE);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A discovery ends when the peripheral has nothing more in the range: it answers the next
        /// request with "attribute not found".
        /// </summary>
        private void EndProcedure(BelmeRixWord opCode, BelmeRixWord connectionHandle, byte pdu, int handle)
        {
            GattError(opCode, connectionHandle, pdu, (ushort)Math.Min(handle, 0xFFFF), ATT_ERR_ATTRIBUTE_NOT_FOUND);
        }

        private void GattError(BelmeRixWord opCode, BelmeRixWord connectionHandle, byte pdu, ushort handle, byte error)
        {
            Send(new BelmeRixEvtGattErrorNotification(opCode, connectionHandle, new BelmeRixByte(pdu), new BelmeRixWord(handle), new BelmeRixByte(error)));
        }

        /// <summary>
        /// Reads an attribute value from the given offset; returns 0 or the ATT error.
        /// </summary>
        private byte Read(Connection connection, ushort handle, int offset, out byte[] value)
        {
            value = null;
            byte[] whole;
            var peer = connection.Peer;
            var characteristic = peer.FindCharacteristicByValueHandle(handle);
            BelmeRixStandInCharacteristic owner;
            var descriptor = peer.FindDescriptor(handle, out owner);
            if (characteristic != null)
            {
                if ((characteristic.Properties & BelmeRixStandInCharacteristic.PROP_READ) == 0)
                {
                    return ATT_ERR_READ_NOT_PERMITTED;
                }
                if (characteristic.NeedsEncryption && connection.SecurityLevel < 2)
                {
                    return ATT_ERR_INSUFFICIENT_AUTHENTICATION;
                }
                whole = characteristic.Value;
            }
            else if (descriptor != null)
            {
                whole = descriptor.Value;
            }
            else
            {
                return ATT_ERR_INVALID_HANDLE;
            }

            if (offset > whole.Length)
            {
                return ATT_ERR_INVALID_OFFSET;
            }
            value = new byte[whole.Length - offset];
            Array.Copy(whole, offset, value, 0, value.Length);
            return 0;
        }

        private bool TryRead(BelmeRixWord opCode, BelmeRixWord connectionHandle, BelmeRixWord handle, int offset, byte pdu, out Connection connection, out byte[] value)
        {
            value = null;
            if (!TryGetConnection(opCode, connectionHandle, out connection))
            {
                return false;
            }
            byte error = Read(connection, handle.Value, offset, out value);
            if (error != 0)
            {
                Status(opCode, OK);
                GattError(opCode, connectionHandle, pdu, handle.Value, error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks a write of an attribute value; returns 0 or the ATT error. A characteristic value
        /// needs the given property; descriptors need to be writable, and a CCCD takes only the
        /// bits its characteristic supports.
        /// </summary>
        private byte CheckWrite(Connection connection, ushort handle, int offset, byte[] data, byte property)
        {
            var peer = connection.Peer;
            var characteristic = peer.FindCharacteristicByValueHandle(handle);
            BelmeRixStandInCharacteristic owner;
            var descriptor = peer.FindDescriptor(handle, out owner);
            byte[] current;
            if (characteristic != null)
            {
                if (property == 0 || (characteristic.Properties & property) == 0)
                {
                    return ATT_ERR_WRITE_NOT_PERMITTED;
                }
                if (characteristic.NeedsEncryption && connection.SecurityLevel < 2)
                {
                    return ATT_ERR_INSUFFICIENT_AUTHENTICATION;
                }
                current = characteristic.Value;
            }
            else if (descriptor != null)
            {
                if (!descriptor.Writable)
                {
                    return ATT_ERR_WRITE_NOT_PERMITTED;
                }
                if (descriptor.Handle == owner.CccdHandle)
                {
                    if (offset != 0 || data.Length != 2)
                    {
                        return ATT_ERR_INVALID_ATTRIBUTE_LENGTH;
                    }
                    ushort bits = BitConverter.ToUInt16(data, 0);
                    if (((bits & 0x0001) != 0 && (owner.Properties & BelmeRixStandInCharacteristic.PROP_NOTIFY) == 0) ||
                        ((bits & 0x0002) != 0 && (owner.Properties & BelmeRixStandInCharacteristic.PROP_INDICATE) == 0) ||
                        (bits & 0xFFFC) != 0)
                    {
                        return ATT_ERR_CCCD_IMPROPERLY_CONFIGURED;
                    }
                }
                current = descriptor.Value;
            }
            else
            {
                return ATT_ERR_INVALID_HANDLE;
            }

            if (offset > current.Length)
            {
                return ATT_ERR_INVALID_OFFSET;
            }
            if (offset + data.Length > 512)
            {
                return ATT_ERR_INVALID_ATTRIBUTE_LENGTH;
            }
            return 0;
        }

        /// <summary>
        /// Writes an attribute value from the given offset. A write to a value the peripheral
        /// answers (the bootloader) sends the answer as a notification when notifications are on.
        /// </summary>
        private void Write(Connection connection, ushort handle, int offset, byte[] data)
        {
            var peer = connection.Peer;
            var characteristic = peer.FindCharacteristicByValueHandle(handle);
            BelmeRixStandInCharacteristic owner;
            var descriptor = peer.FindDescriptor(handle, out owner);
            byte[] current = characteristic != null ? characteristic.Value : descriptor.Value;
            byte[] value = new byte[offset + data.Length];
            Array.Copy(current, value, Math.Min(offset, current.Length));
            Array.Copy(data, 0, value, offset, data.Length);

            if (characteristic != null)
            {
                characteristic.Value = value;
                if (characteristic.OnWrite != null)
                {
                    byte[] answer = characteristic.OnWrite(data);
                    if (answer != null && (characteristic.Cccd & 0x0001) != 0)
                    {
                        Notify(connection, characteristic, answer);
                    }
                }
            }
            else
            {
                descriptor.Value = value;
                if (descriptor.Handle == owner.CccdHandle)
                {
                    UpdateNotifyTimer();
                }
            }
        }

        private void WriteAndAnswer(BelmeRixWord opCode, BelmeRixWord connectionHandle, BelmeRixWord handle, int offset, byte[] data, byte pdu, byte property, bool withResponse)
        {
            Connection connection;
            if (!TryGetConnection(opCode, connectionHandle, out connection))
            {
                return;
            }
            byte error = CheckWrite(connection, handle.Value, offset, data, property);
            if (error != 0)
            {
                Status(opCode, OK);
                if (withResponse)
                {
                    GattError(opCode, connectionHandle, pdu, handle.Value, error);
                }
                else
                {
                    // A write without response gets no answer over the air; the peripheral drops it.
                    Complete(opCode, OK);
                }
                return;
            }
            // The host learns that the write went out before the peripheral's answer comes in.
            Ok(opCode);
            Write(connection, handle.Value, offset, data);
        }

        private void Notify(Connection connection, BelmeRixStandInCharacteristic characteristic, byte[] value)
        {
            Send(new BelmeRixEvtCharacteristicValueNotification(new BelmeRixWord(connection.Handle), new BelmeRixWord(characteristic.ValueHandle),
                new BelmeRixData<ushort>(Truncate(value, connection.Mtu - 3))));
        }

        /// <summary>
        /// Runs the notification timer while any connected peripheral has a CCCD turned on.
        /// </summary>
        private void UpdateNotifyTimer()
        {
            bool any = false;
            foreach (var connection in m_connections.Values)
            {
                foreach (var characteristic in connection.Peer.Characteristics)
                {
                    any |= characteristic.OnWrite == null && characteristic.Cccd != 0;
                }
            }
            if (any && m_notifyTimer == null)
            {
                m_notifyTimer = new System.Threading.Timer(_ => { lock (m_lock) { if (m_acquired) NotifyTick(); } }, null, NOTIFY_INTERVAL_MS, NOTIFY_INTERVAL_MS);
            }
            else if (!any && m_notifyTimer != null)
            {
                m_notifyTimer.Dispose();
                m_notifyTimer = null;
            }
        }

        /// <summary>
        /// Each characteristic with notifications or indications turned on sends its value; a
        /// battery level drains by one and a heart rate varies, so the values move over time.
        /// Service changed is sent only when the database changes, which it never does here.
        /// </summary>
        private void NotifyTick()
        {
            foreach (var connection in m_connections.Values)
            {
                foreach (var characteristic in connection.Peer.Characteristics)
                {
                    ushort cccd = characteristic.Cccd;
                    if (characteristic.OnWrite != null || cccd == 0 || characteristic.Uuid.Equals(new BelmeRixUUID((ushort)0x2A05)))
                    {
                        continue;
                    }
                    if (characteristic.Uuid.Equals(new BelmeRixUUID((ushort)0x2A19)))
                    {
                        characteristic.Value = new byte[] { (byte)(characteristic.Value[0] == 0 ? 100 : characteristic.Value[0] - 1) };
                    }
                    else if (characteristic.Uuid.Equals(new BelmeRixUUID((ushort)0x2A37)))
                    {
                        characteristic.Value = new byte[] { 0x00, (byte)(60 + m_random.Next(40)) };
                    }
                    if ((cccd & 0x0001) != 0)
                    {
                        Notify(connection, characteristic, characteristic.Value);
                    }
                    if ((cccd & 0x0002) != 0)
                    {
                        Send(new BelmeRixEvtCharacteristicValueIndication(new BelmeRixWord(connection.Handle), new BelmeRixWord(characteristic.ValueHandle),
                            new BelmeRixWord(0), new BelmeRixData<ushort>(Truncate(characteristic.Value, connection.Mtu - 3))));
                    }
                }
            }
        }

        private void RegisterL2CapHandlers()
        {
            On<BelmeRixCmdRegisterPsm>(BelmeRixCmdRegisterPsm.Create, (op, c) =>
            {
                ushort psm = c.PSM.Value;
                if (psm == 0 || psm > 0x00FF)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_PSM_NOT_IN_RANGE);
                    return;
                }
                if (m_registeredPsms.ContainsKey(psm))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_PSM_ALREADY_REGISTERED);
                    return;
                }
                m_registeredPsms.Add(psm, c.CreditLowWatermark.Value);
                Ok(op);
            });
            On<BelmeRixCmdUnregisterPsm>(BelmeRixCmdUnregisterPsm.Create, (op, c) =>
                Ok(op, m_registeredPsms.Remove(c.PSM.Value) ? OK : (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_PSM_NOT_REGISTERED));
            On<BelmeRixCmdCbfcEstablishConnection>(BelmeRixCmdCbfcEstablishConnection.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (!m_registeredPsms.ContainsKey(c.LocalPSM.Value))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_PSM_NOT_REGISTERED);
                    return;
                }
                Status(op, OK);
                if (!connection.Peer.Psms.Contains(c.RemotePSM.Value))
                {
                    Send(new BelmeRixEvtCbfcConnectionConfirmation(op, c.ConnectionHandle, new BelmeRixWord(0), new BelmeRixWord(L2CAP_LE_PSM_NOT_SUPPORTED),
                        new BelmeRixWord(0), new BelmeRixWord(0), new BelmeRixWord(0)));
                    Complete(op, OK);
                    return;
                }
                // The peripheral answers with its own MTU, MPS and credits.
                var channel = new L2CapChannel
                {
                    LocalCid = m_nextCid++,
                    ConnectionHandle = c.ConnectionHandle.Value,
                    LocalPsm = c.LocalPSM.Value,
                    PeerMtu = 512,
                    PeerMps = 247,
                    TxCredits = 10,
                    RxCredits = c.Credit.Value
                };
                // The channel's PeerMtu, PeerMps and TxCredits are fixed here at 512, 247 and 10,
                // whatever PSM is asked for. In an LE credit based connection, these values come
                // from the remote device's connection response instead.
                m_l2capChannels.Add(channel.LocalCid, channel);
                Send(new BelmeRixEvtCbfcConnectionConfirmation(op, c.ConnectionHandle, new BelmeRixWord(channel.LocalCid), new BelmeRixWord(L2CAP_CONNECTION_SUCCESSFUL),
                    new BelmeRixWord(channel.PeerMtu), new BelmeRixWord(channel.PeerMps), new BelmeRixWord((ushort)channel.TxCredits)));
                Complete(op, OK);
            });
            On<BelmeRixCmdCbfcSendData>(BelmeRixCmdCbfcSendData.Create, (op, c) =>
            {
                L2CapChannel channel;
                if (!m_l2capChannels.TryGetValue(c.LocalCID.Value, out channel) || channel.ConnectionHandle != c.ConnectionHandle.Value)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND);
                    return;
                }
                byte[] data = c.Data.Data;
                if (data.Length > channel.PeerMtu || channel.TxCredits < 1)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INSUFFICIENT_RESOURCES);
                    return;
                }
                Status(op, OK);
                channel.TxCredits--;
                Send(new BelmeRixEvtCbfcDataWriteIndication(op, c.LocalCID, new BelmeRixWord(0), c.Data));
                Complete(op, OK);

                // The peripheral takes the SDU, gives the credit back and echoes the data, which
                // uses up one of the host's credits.
                channel.TxCredits++;
                Send(new BelmeRixEvtCbfcTxCreditIndication(c.LocalCID, new BelmeRixWord(0), new BelmeRixWord(1)));
                if (channel.RxCredits > 0)
                {
                    channel.RxCredits--;
                    Send(new BelmeRixEvtCbfcDataReceivedNotification(c.LocalCID, new BelmeRixWord(0), c.Data));
                    ushort lowWatermark;
                    if (m_registeredPsms.TryGetValue(channel.LocalPsm, out lowWatermark) && channel.RxCredits <= lowWatermark)
                    {
                        Send(new BelmeRixEvtCbfcRxCreditIndication(c.LocalCID, new BelmeRixWord((ushort)channel.RxCredits)));
                    }
                }
            });
            On<BelmeRixCmdCbfcSendFlowControlCredit>(BelmeRixCmdCbfcSendFlowControlCredit.Create, (op, c) =>
            {
                L2CapChannel channel;
                if (!m_l2capChannels.TryGetValue(c.LocalCID.Value, out channel))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND);
                    return;
                }
                channel.RxCredits += c.Credit.Value;
                Ok(op);
            });
            On<BelmeRixCmdCbfcSendDisconnect>(BelmeRixCmdCbfcSendDisconnect.Create, (op, c) =>
            {
                if (!m_l2capChannels.Remove(c.LocalCID.Value))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND);
                    return;
                }
                Respond(op, new BelmeRixEvtCbfcDisconnectConfirmation(op, c.LocalCID, new BelmeRixWord(0)));
            });
            On<BelmeRixCmdCbfcSendConnectionResponse>(BelmeRixCmdCbfcSendConnectionResponse.Create, (op, c) =>
                // The peripherals never open a channel themselves, so there is no request to answer.
                Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_L2CAP_CHANNEL_NOT_FOUND));
        }
    }
}
