// Stands in for the dongle firmware's GAP side: local address and settings, white and bond lists,
// the scan with its advertising reports, connecting to, cancelling and terminating links to the
// simulated peripherals, and pairing with passkey entry and display.
using System;
using System.Collections.Generic;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Stubs.Dongle
{
    public partial class BelmeRixStandInDongle
    {
        private void RegisterGapHandlers()
        {
            On<BelmeRixCmdGetLocalBDAddr>(BelmeRixCmdGetLocalBDAddr.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetLocalBDAddrRsp(op, c.LocalBDAddrType.Value == (byte)BelmeRixAutoBdAddrType.RANDOM_ADDRESS ? m_randomAddr : m_publicAddr)));
            On<BelmeRixCmdSetLocalBDAddr>(BelmeRixCmdSetLocalBDAddr.Create, (op, c) =>
            {
                if (c.LocalBDAddr.BluetoothDeviceAddressType == BelmeRixAutoBdAddrType.RANDOM_ADDRESS)
                {
                    m_randomAddr = c.LocalBDAddr;
                }
                else
                {
                    m_publicAddr = c.LocalBDAddr;
                }
                Ok(op);
            });
            On<BelmeRixCmdGenerateBdAddr>(BelmeRixCmdGenerateBdAddr.Create, (op, c) => GenerateBdAddr(op, c.BdAddrType));
            On<BelmeRixCmdGetScanParameters>(BelmeRixCmdGetScanParameters.Create, (op, c) =>
            {
                var p = m_scanParameters;
                Respond(op, new BelmeRixEvtGetScanParametersRsp(op, p.ScanProcedureType, p.ScanType, p.ScanInterval, p.ScanWindow, p.LocalBDAddrType,
                    p.ScanFilterPolicy, p.ScanTimeout, p.DuplicateFilterPolicy));
            });
            On<BelmeRixCmdSetScanParameters>(BelmeRixCmdSetScanParameters.Create, (op, c) =>
            {
                if (c.ScanWindow.Value > c.ScanInterval.Value)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                m_scanParameters = c;
                Ok(op);
            });
            On<BelmeRixCmdGetConnectionParameters>(BelmeRixCmdGetConnectionParameters.Create, (op, c) =>
            {
                var p = m_connectionParameters;
                Respond(op, new BelmeRixEvtGetConnectionParametersRsp(op, p.ConnectionScanInterval, p.ConnectionScanWindow, p.InitiatorFilterPolicy,
                    p.PeerBdAddr, p.LocalBDAddrType, p.ConnectionIntervalMin, p.ConnectionIntervalMax, p.SlaveLatency, p.SupervisionTimeout,
                    p.MinimumCeLength, p.MaximumCeLength));
            });
            On<BelmeRixCmdSetConnectionParameters>(BelmeRixCmdSetConnectionParameters.Create, (op, c) =>
            {
                if (c.ConnectionIntervalMin.Value > c.ConnectionIntervalMax.Value)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                m_connectionParameters = c;
                Ok(op);
            });

            // White list.
            On<BelmeRixCmdGetWhiteList>(BelmeRixCmdGetWhiteList.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetWhiteListRsp(op, m_whiteList.ConvertAll(a => new BelmeRixEvtGetWhiteListRsp.BelmeRixWhiteListInfo(a)))));
            On<BelmeRixCmdAddDeviceToWhiteList>(BelmeRixCmdAddDeviceToWhiteList.Create, (op, c) =>
                Ok(op, AddToList(m_whiteList, c.PeerBDAddr, WHITE_LIST_SIZE)));
            On<BelmeRixCmdRemoveDeviceFromWhiteList>(BelmeRixCmdRemoveDeviceFromWhiteList.Create, (op, c) =>
                Ok(op, m_whiteList.Remove(c.PeerBDAddr) ? OK : (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_DEVICE_ENTITY));
            On<BelmeRixCmdClearWhiteList>(BelmeRixCmdClearWhiteList.Create, (op, c) =>
            {
                m_whiteList.Clear();
                Ok(op);
            });

            // Bond list.
            On<BelmeRixCmdGetBondedDevicesList>(BelmeRixCmdGetBondedDevicesList.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetBondedDevicesListRsp(op, m_bondList.ConvertAll(a => new BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo(a, new BelmeRixByte(BondedDeviceHandleOf(a)))))));

            // Scan.
            On<BelmeRixCmdStartScan>(BelmeRixCmdStartScan.Create, (op, c) =>
            {
                if (m_scanTimer != null || m_connectingTo != null)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                    return;
                }
                Status(op, OK);
                m_reported.Clear();
                ushort timeout = m_scanParameters.ScanTimeout.Value;
                m_scanEnd = timeout == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(timeout);
                m_scanTimer = new System.Threading.Timer(_ => { lock (m_lock) { if (m_acquired) ScanTick(); } }, null, SCAN_REPORT_INTERVAL_MS, SCAN_REPORT_INTERVAL_MS);
            });
            On<BelmeRixCmdStopScan>(BelmeRixCmdStopScan.Create, (op, c) =>
            {
                if (m_scanTimer == null)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                    return;
                }
                StopScanTimer();
                Ok(op);
                Send(new BelmeRixEvtScanStoppedNotification());
            });

            // Links.
            On<BelmeRixCmdEstablishConnection>(BelmeRixCmdEstablishConnection.Create, (op, c) =>
            {
                if (m_connectingTo != null || m_scanTimer != null)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                    return;
                }
                foreach (var connection in m_connections.Values)
                {
                    if (connection.Peer.Address.Equals(c.PeerBDAddr))
                    {
                        Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_DEVICE_ALREADY_EXISTS);
                        return;
                    }
                }
                Status(op, OK);
                m_connectingTo = c.PeerBDAddr;
                // The link comes up once the peripheral advertises again; a peripheral out of
                // range never answers, and the host cancels.
                var peer = FindPeripheral(c.PeerBDAddr);
                if (peer != null)
                {
                    Later(20, () =>
                    {
                        if (m_connectingTo == null || !m_connectingTo.Equals(peer.Address))
                        {
                            return;
                        }
                        m_connectingTo = null;
                        var connection = new Connection { Handle = m_nextConnectionHandle++, Peer = peer };
                        m_connections.Add(connection.Handle, connection);
                        Send(new BelmeRixEvtEstablishConnectionRsp(op, new BelmeRixWord(connection.Handle)));
                        Complete(op, OK);
                    });
                }
            });
            On<BelmeRixCmdCancelConnection>(BelmeRixCmdCancelConnection.Create, (op, c) =>
            {
                if (m_connectingTo == null)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                    return;
                }
                m_connectingTo = null;
                Ok(op);
                Send(new BelmeRixEvtConnectionCancelledNotification(OpCodeOf<BelmeRixCmdEstablishConnection>()));
            });
            On<BelmeRixCmdTerminateConnection>(BelmeRixCmdTerminateConnection.Create, (op, c) =>
            {
                Connection connection;
                if (!m_connections.TryGetValue(c.ConnectionHandle.Value, out connection))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
                    return;
                }
                Status(op, OK);
                DropConnection(connection, true, HCI_LOCAL_HOST_TERMINATED);
            });
            On<BelmeRixCmdGetPeerBDAddr>(BelmeRixCmdGetPeerBDAddr.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.DeviceHandle, out connection))
                {
                    Respond(op, new BelmeRixEvtGetPeerBDAddrRsp(op, c.DeviceHandle, connection.Peer.Address));
                }
            });
            On<BelmeRixCmdGetPeerDeviceHandle>(BelmeRixCmdGetPeerDeviceHandle.Create, (op, c) =>
            {
                foreach (var connection in m_connections.Values)
                {
                    if (connection.Peer.Address.Equals(c.PeerBDAddr))
                    {
                        Respond(op, new BelmeRixEvtGetPeerDeviceHandleRsp(op, new BelmeRixByte(DeviceHandleOf(connection)), c.PeerBDAddr));
                        return;
                    }
                }
                Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
            });
            On<BelmeRixCmdUpdateConnectionParameters>(BelmeRixCmdUpdateConnectionParameters.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (c.ConnectionIntervalMin.Value > c.ConnectionIntervalMax.Value)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                Ok(op);
                // The change is reported at once, with the maximum interval and a zero byte. No
                // exchange with the peripheral is simulated, unlike a Bluetooth LE link update,
                // where the peripheral takes part over the air.
                Send(new BelmeRixEvtCurrentConnectionParametersNotification(c.ConnectionHandle, new BelmeRixByte(0), c.ConnectionIntervalMax,
                    c.SlaveLatency, c.SupervisionTimeout));
            });
            On<BelmeRixCmdUpdateConnectionParametersRsp>(BelmeRixCmdUpdateConnectionParametersRsp.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    Ok(op);
                }
            });
        }

        private void GenerateBdAddr(BelmeRixWord op, BelmeRixByte bdAddrType)
        {
            // A static random address has its two top bits set; a private one has them clear.
            ulong address = ((ulong)m_random.Next() << 16 | (ulong)m_random.Next(0x10000)) & 0x3FFFFFFFFFFFUL;
            if (bdAddrType.Value == 0)
            {
                address |= 0xC00000000000UL;
            }
            Respond(op, new BelmeRixEvtGenerateBdAddrRsp(op, new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, address)));
        }

        /// <summary>Answers with status and completion, both carrying the given status.</summary>
        private void Ok(BelmeRixWord opCode, ushort status)
        {
            if (status == OK)
            {
                Ok(opCode);
            }
            else
            {
                Status(opCode, status);
            }
        }

        private static ushort AddToList(List<BelmeRixBdAddr> list, BelmeRixBdAddr address, int size)
        {
            if (list.Contains(address))
            {
                return (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_DEVICE_ALREADY_EXISTS;
            }
            if (list.Count >= size)
            {
                return (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INSUFFICIENT_RESOURCES;
            }
            list.Add(address);
            return OK;
        }

        /// <summary>The device handle of a link: the low byte of its connection handle.</summary>
        private static byte DeviceHandleOf(Connection connection)
        {
            return MelreLinBaseUtils.GetDeviceHandleFromConnectionHandle(connection.Handle);
        }

        /// <summary>
        /// The device handle of a bonded device: that of its link while it is connected, else its
        /// place in the bond list.
        /// </summary>
        private byte BondedDeviceHandleOf(BelmeRixBdAddr address)
        {
            foreach (var connection in m_connections.Values)
            {
                if (connection.Peer.Address.Equals(address))
                {
                    return DeviceHandleOf(connection);
                }
            }
            return (byte)m_bondList.IndexOf(address);
        }

        /// <summary>
        /// Finds the link with the given device handle; without one, the request is refused.
        /// </summary>
        private bool TryGetConnection(BelmeRixWord opCode, BelmeRixByte deviceHandle, out Connection connection)
        {
            foreach (var candidate in m_connections.Values)
            {
                if (DeviceHandleOf(candidate) == deviceHandle.Value)
                {
                    connection = candidate;
                    return true;
                }
            }
            connection = null;
            Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
            return false;
        }

        private BelmeRixStandInPeripheral FindPeripheral(BelmeRixBdAddr address)
        {
            return m_peripherals.Find(p => p.Address.Equals(address));
        }

        /// <summary>
        /// Finds the link with the given handle; without one, the request is refused.
        /// </summary>
        private bool TryGetConnection(BelmeRixWord opCode, BelmeRixWord handle, out Connection connection)
        {
            if (!m_connections.TryGetValue(handle.Value, out connection))
            {
                Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
                return false;
            }
            return true;
        }

        private void DropConnection(Connection connection, bool notify, byte reason)
        {
            m_connections.Remove(connection.Handle);
            foreach (var channel in new List<L2CapChannel>(m_l2capChannels.Values))
            {
                if (channel.ConnectionHandle == connection.Handle)
                {
                    m_l2capChannels.Remove(channel.LocalCid);
                }
            }
            foreach (var characteristic in connection.Peer.Characteristics)
            {
                foreach (var descriptor in characteristic.Descriptors)
                {
                    if (descriptor.Handle == characteristic.CccdHandle)
                    {
                        descriptor.Value = new byte[] { 0x00, 0x00 };
                    }
                }
            }
            UpdateNotifyTimer();
            if (notify)
            {
                Send(new BelmeRixEvtConnectionTerminatedNotification(new BelmeRixWord(connection.Handle), new BelmeRixByte(reason)));
            }
        }

        private void StopScanTimer()
        {
            if (m_scanTimer != null)
            {
                m_scanTimer.Dispose();
                m_scanTimer = null;
            }
        }

        /// <summary>
        /// One round of advertising: every peripheral that is not connected advertises; the scan
        /// reports what passes the filter policy, with the scan response in an active scan.
        /// </summary>
        private void ScanTick()
        {
            if (m_scanTimer == null)
            {
                return;
            }

            if (DateTime.Now >= m_scanEnd)
            {
                StopScanTimer();
                Send(new BelmeRixEvtScanStoppedNotification());
                return;
            }

            var scanOp = OpCodeOf<BelmeRixCmdStartScan>();
            foreach (var peer in m_peripherals)
            {
                bool connected = false;
                foreach (var connection in m_connections.Values)
                {
                    connected |= connection.Peer == peer;
                }
                if (connected || (m_scanParameters.ScanFilterPolicy.Value == 1 && !m_whiteList.Contains(peer.Address)))
                {
                    continue;
                }
                if (m_scanParameters.DuplicateFilterPolicy.Value == 1 && m_reported.Contains(peer))
                {
                    continue;
                }
                m_reported.Add(peer);

                // ADV_IND, then SCAN_RSP when the scan is active.
                var reports = new List<BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo>();
                reports.Add(new BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo(new BelmeRixByte(0x00), peer.Address, new BelmeRixByte(peer.Rssi),
                    new BelmeRixData<byte>(peer.AdvertisingData)));
                Send(new BelmeRixEvtScanProgressResult(scanOp, reports));
                if (m_scanParameters.ScanType.Value == 1)
                {
                    reports = new List<BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo>();
                    reports.Add(new BelmeRixEvtScanProgressResult.BelmeRixScanProgressInfo(new BelmeRixByte(0x04), peer.Address, new BelmeRixByte(peer.Rssi),
                        new BelmeRixData<byte>(peer.ScanResponseData)));
                    Send(new BelmeRixEvtScanProgressResult(scanOp, reports));
                }
            }
        }

        private void RegisterSecurityHandlers()
        {
            On<BelmeRixCmdSetDeviceIoCapabilities>(BelmeRixCmdSetDeviceIoCapabilities.Create, (op, c) =>
            {
                if (c.IoCapabilities.Value > 4)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                m_ioCapabilities = c.IoCapabilities.Value;
                Ok(op);
            });
            On<BelmeRixCmdGetDeviceIoCapabilities>(BelmeRixCmdGetDeviceIoCapabilities.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetDeviceIoCapabilitiesRsp(op, new BelmeRixByte(m_ioCapabilities))));
            On<BelmeRixCmdSetLocalDeviceSecurity>(BelmeRixCmdSetLocalDeviceSecurity.Create, (op, c) =>
                SetLocalDeviceSecurity(op, c.SecurityLevel, c.Bonding, c.EncryptionKeySize, c.AuthenticationResponse, c.PairingProperties));
            On<BelmeRixCmdGetLocalDeviceSecurity>(BelmeRixCmdGetLocalDeviceSecurity.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetLocalDeviceSecurityRsp(op, new BelmeRixByte(m_securityLevel), new BelmeRixByte(m_bonding),
                    new BelmeRixByte(m_encryptionKeySize), new BelmeRixByte(m_authResponse), new BelmeRixByte(m_pairingProperties))));
            On<BelmeRixCmdGetPeerDeviceSecurity>(BelmeRixCmdGetPeerDeviceSecurity.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.DeviceHandle, out connection))
                {
                    Respond(op, new BelmeRixEvtGetPeerDeviceSecurityRsp(op, c.DeviceHandle, new BelmeRixByte(connection.SecurityLevel),
                        new BelmeRixByte(connection.Bonding), new BelmeRixByte(connection.KeySize), new BelmeRixByte(connection.AuthResponse),
                        new BelmeRixByte(m_pairingProperties)));
                }
            });
            // The OOB data is accepted and dropped, since no pairing path in this stub reads it,
            // so out-of-band pairing is never simulated.
            On<BelmeRixCmdSetOOBData>(BelmeRixCmdSetOOBData.Create, (op, c) => Ok(op));
            On<BelmeRixCmdGenerateKeys>(BelmeRixCmdGenerateKeys.Create, (op, c) =>
            {
                byte[][] keys = GenerateKeys();
                Respond(op, new BelmeRixEvtGenerateKeysRsp(op, new BelmeRixData<byte>(keys[0]), new BelmeRixData<byte>(keys[1]),
                    new BelmeRixData<byte>(keys[2]), m_publicAddr, new BelmeRixData<byte>(keys[3])));
            });
            On<BelmeRixCmdSetAuthenticationKeys>(BelmeRixCmdSetAuthenticationKeys.Create, (op, c) =>
            {
                m_localKeys = new byte[][] { c.Ltk.Data, c.MId.Data, c.Irk.Data, c.Csrk.Data };
                Ok(op);
            });
            On<BelmeRixCmdGetPeerDeviceSecurityKeys>(BelmeRixCmdGetPeerDeviceSecurityKeys.Create, (op, c) =>
            {
                // A bonded peer's keys are kept in the bond list, connected or not; those of a
                // peer that did not bond last as long as its encrypted link.
                BelmeRixStandInPeripheral peer = null;
                BelmeRixBdAddr bonded = m_bondList.Find(a => BondedDeviceHandleOf(a) == c.DeviceHandle.Value);
                Connection connection;
                if (bonded != null)
                {
                    peer = FindPeripheral(bonded);
                }
                else if (!TryGetConnection(op, c.DeviceHandle, out connection))
                {
                    return;
                }
                else if (connection.SecurityLevel < 2)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_SEC_FAILED);
                    return;
                }
                else
                {
                    peer = connection.Peer;
                }
                byte[][] keys = PeerKeys(peer);
                Respond(op, new BelmeRixEvtGetPeerDeviceSecurityKeysRsp(op, c.DeviceHandle, new BelmeRixByte(PEER_KEY_FLAGS), new BelmeRixData<byte>(keys[0]), new BelmeRixData<byte>(keys[1]),
                    new BelmeRixData<byte>(keys[2]), peer.Address, new BelmeRixData<byte>(keys[3])));
            });
            On<BelmeRixCmdInitiatePairingRequest>(BelmeRixCmdInitiatePairingRequest.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (connection.PairingPending)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_REPEATED_ATTEMTS);
                    return;
                }
                Status(op, OK);
                connection.PairingPending = true;
                byte peerIo = connection.Peer.IoCapabilities;
                bool hostKeyboard = m_ioCapabilities == 2 || m_ioCapabilities == 4;
                bool hostDisplay = m_ioCapabilities == 0 || m_ioCapabilities == 1 || m_ioCapabilities == 4;
                bool peerKeyboard = peerIo == 2 || peerIo == 4;
                bool peerDisplay = peerIo == 0 || peerIo == 1 || peerIo == 4;

                if (hostKeyboard && peerDisplay)
                {
                    // The peripheral shows its passkey; the user types it in on the host.
                    Send(new BelmeRixEvtPasskeyEntryRequest(op, c.ConnectionHandle));
                }
                else if (hostDisplay && peerKeyboard)
                {
                    // The host shows a passkey; the peripheral's user types it in.
                    var passkey = new BelmeRixDword((uint)m_random.Next(0, 1000000));
                    connection.Passkey = passkey;
                    Send(new BelmeRixEvtPasskeyDisplayRequest(op, c.ConnectionHandle, passkey));
                    // In this stub, pairing by displayed passkey always succeeds after 50 ms, as
                    // though the peripheral's user typed the passkey in correctly. A real peer can
                    // also fail it.
                    Later(50, () => FinishPairing(connection, true));
                }
                else
                {
                    // Just works: encrypted without protection against a man in the middle.
                    FinishPairing(connection, false);
                }
            });
            On<BelmeRixCmdTerminatePairingRequest>(BelmeRixCmdTerminatePairingRequest.Create, (op, c) =>
            {
                foreach (var connection in m_connections.Values)
                {
                    if (connection.PairingPending && connection.Peer.Address.Equals(c.PeerBdAddr))
                    {
                        connection.PairingPending = false;
                        Ok(op);
                        Send(new BelmeRixEvtAuthenticationErrorNotificaion(OpCodeOf<BelmeRixCmdInitiatePairingRequest>(), new BelmeRixWord(connection.Handle),
                            new BelmeRixByte(SMP_PASSKEY_ENTRY_FAILED)));
                        Complete(OpCodeOf<BelmeRixCmdInitiatePairingRequest>(), (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_SEC_FAILED);
                        return;
                    }
                }
                Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
            });
            On<BelmeRixCmdPairingPasskeyResponse>(BelmeRixCmdPairingPasskeyResponse.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (!connection.PairingPending)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
                    return;
                }
                Ok(op);
                var pairingOp = OpCodeOf<BelmeRixCmdInitiatePairingRequest>();
                if (c.ResponseStatus.Value != (byte)BelmeRixAutoPasskeyRequestResponseStatus.ACCEPT)
                {
                    connection.PairingPending = false;
                    Send(new BelmeRixEvtAuthenticationErrorNotificaion(pairingOp, c.ConnectionHandle, new BelmeRixByte(SMP_PASSKEY_ENTRY_FAILED)));
                    Complete(pairingOp, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_SEC_FAILED);
                }
                else if (c.Passkey.Value != connection.Peer.Passkey)
                {
                    connection.PairingPending = false;
                    Send(new BelmeRixEvtAuthenticationErrorNotificaion(pairingOp, c.ConnectionHandle, new BelmeRixByte(SMP_CONFIRM_VALUE_FAILED)));
                    Complete(pairingOp, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_SEC_FAILED);
                }
                else
                {
                    FinishPairing(connection, true);
                }
            });
        }

        private void SetLocalDeviceSecurity(BelmeRixWord op, BelmeRixByte securityLevel, BelmeRixByte bonding, BelmeRixByte keySize, BelmeRixByte authResponse,
            BelmeRixByte pairingProperties)
        {
            if (keySize.Value < 7 || keySize.Value > 16)
            {
                Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                return;
            }
            m_securityLevel = securityLevel.Value;
            m_bonding = bonding.Value;
            m_encryptionKeySize = keySize.Value;
            m_authResponse = authResponse.Value;
            m_pairingProperties = pairingProperties.Value;
            Ok(op);
        }

        /// <summary>
        /// Ends a pairing that succeeded: the link is encrypted and, when both sides bond, the
        /// peripheral goes into the bond list.
        /// </summary>
        private void FinishPairing(Connection connection, bool authenticated)
        {
            if (!connection.PairingPending || !m_connections.ContainsKey(connection.Handle))
            {
                return;
            }
            connection.PairingPending = false;
            connection.SecurityLevel = (byte)(authenticated ? 3 : 2);
            connection.Bonding = m_bonding;
            connection.KeySize = m_encryptionKeySize;
            connection.AuthResponse = m_authResponse;
            if (m_bonding != 0 && !m_bondList.Contains(connection.Peer.Address))
            {
                m_bondList.Add(connection.Peer.Address);
            }
            Complete(OpCodeOf<BelmeRixCmdInitiatePairingRequest>(), OK);
        }

        /// <summary>LTK, EDIV/Rand, IRK and CSRK, fresh each time.</summary>
        private byte[][] GenerateKeys()
        {
            var keys = new byte[][] { new byte[16], new byte[10], new byte[16], new byte[16] };
            foreach (var key in keys)
            {
                m_random.NextBytes(key);
            }
            return keys;
        }

        /// <summary>
        /// The keys a peripheral distributed when it paired, derived from its address so that
        /// they stay the same for the same peer.
        /// </summary>
        private static byte[][] PeerKeys(BelmeRixStandInPeripheral peer)
        {
            var random = new Random((int)(peer.Address.BluetoothDeviceAddress & 0x7FFFFFFF));
            var keys = new byte[][] { new byte[16], new byte[10], new byte[16], new byte[16] };
            foreach (var key in keys)
            {
                random.NextBytes(key);
            }
            return keys;
        }
    }
}
