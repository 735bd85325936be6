// Stands in for the dongle firmware's list, link-layer and BLE 4.2 commands: bond list removal,
// the resolving list and private addresses, data length, RSSI and channel map, signed and
// executed writes, local keys, secure connection key press and OOB data. The BLE 4.1 dongle
// refuses the BLE 4.2 commands.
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
        private const ushort MAX_DATA_OCTETS = 251;

        private readonly List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo> m_resolvingList = new List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo>();
        private ushort m_resolvableAddressTimeout = 900;
        private bool m_addressResolution;
        private BelmeRixBdAddr m_identityAddress;
        private ushort m_suggestedTxOctets = 27;
        private ushort m_suggestedTxTime = 328;

        private void RegisterListHandlers()
        {
            On<BelmeRixCmdRemoveDeviceFromBondList>(BelmeRixCmdRemoveDeviceFromBondList.Create, (op, c) =>
                Ok(op, m_bondList.Remove(c.PeerBdAddr) ? OK : (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_DEVICE_ENTITY));
            On<BelmeRixCmdClearBondList>(BelmeRixCmdClearBondList.Create, (op, c) =>
            {
                m_bondList.Clear();
                Ok(op);
            });
            On<BelmeRixCmdGetRssi>(BelmeRixCmdGetRssi.Create, (op, c) =>
            {
                // The RSSI of the link, or of the last advertisement heard.
                Connection connection = null;
                foreach (var candidate in m_connections.Values)
                {
                    connection = candidate;
                }
                if (connection == null)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
                    return;
                }
                Respond(op, new BelmeRixEvtGetRssiRsp(op, new BelmeRixByte(connection.Peer.Rssi)));
            });
            On<BelmeRixCmdGetHostChannelMap>(BelmeRixCmdGetHostChannelMap.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    Respond(op, new BelmeRixEvtGetHostChannelMapRsp(op, c.ConnectionHandle, new BelmeRixData<byte>(m_hostChannelMap)));
                }
            });
            On<BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse>(BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse.Create, (op, c) =>
                WriteAndAnswer(op, c.ConnectionHandle, c.AttributeHandle, 0, c.Value.Data, ATT_SIGNED_WRITE_CMD, BelmeRixStandInCharacteristic.PROP_SIGNED_WRITE, false));
            On<BelmeRixCmdExecuteWrite>(BelmeRixCmdExecuteWrite.Create, (op, c) =>
            {
                // The reliable writes were applied when they were queued; executing or cancelling
                // the queue leaves nothing more to do.
                Connection connection;
                if (TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    Ok(op);
                }
            });
            On<BelmeRixCmdGetLocalDeviceSecurityKeys>(BelmeRixCmdGetLocalDeviceSecurityKeys.Create, (op, c) =>
            {
                if (m_localKeys == null)
                {
                    m_localKeys = GenerateKeys();
                }
                Respond(op, new BelmeRixEvtGetLocalDeviceSecurityKeysRsp(op, new BelmeRixByte(PEER_KEY_FLAGS), new BelmeRixData<byte>(m_localKeys[0]),
                    new BelmeRixData<byte>(m_localKeys[1]), new BelmeRixData<byte>(m_localKeys[2]), m_publicAddr, new BelmeRixData<byte>(m_localKeys[3])));
            });

            // Data length.
            On42<BelmeRixCmdSetConnectionDataLength>(BelmeRixCmdSetConnectionDataLength.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (c.MaxTxOctects.Value < 27 || c.MaxTxOctects.Value > MAX_DATA_OCTETS)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                connection.MaxTxOctets = c.MaxTxOctects.Value;
                connection.MaxTxTime = c.MaxTxTime.Value;
                Ok(op);
                // The peripheral takes the same lengths for its own direction.
                Send(new BelmeRixEvtDataLengthChangedNotification(c.ConnectionHandle, c.MaxTxOctects, c.MaxTxTime, c.MaxTxOctects, c.MaxTxTime));
            });
            On42<BelmeRixCmdGetDefaultDataLength>(BelmeRixCmdGetDefaultDataLength.Create, (op, c) =>
            {
                ushort maxTime = MelreLinBaseUtils.ConvertOctetToTime(MAX_DATA_OCTETS);
                Respond(op, new BelmeRixEvtGetDataLengthRsp(op, new BelmeRixWord(m_suggestedTxOctets), new BelmeRixWord(m_suggestedTxTime),
                    new BelmeRixWord(MAX_DATA_OCTETS), new BelmeRixWord(maxTime), new BelmeRixWord(MAX_DATA_OCTETS), new BelmeRixWord(maxTime)));
            });
            On42<BelmeRixCmdSetDefaultDataLength>(BelmeRixCmdSetDefaultDataLength.Create, (op, c) =>
            {
                if (c.SuggestedMaxTxOctects.Value < 27 || c.SuggestedMaxTxOctects.Value > MAX_DATA_OCTETS)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                m_suggestedTxOctets = c.SuggestedMaxTxOctects.Value;
                m_suggestedTxTime = c.SuggestedMaxTxTime.Value;
                Ok(op);
            });
            On42<BelmeRixCmdConvertOctetToTime>(BelmeRixCmdConvertOctetToTime.Create, (op, c) =>
                Respond(op, new BelmeRixEvtConvertOctetToTimeRsp(op, c.Octects, new BelmeRixWord(MelreLinBaseUtils.ConvertOctetToTime(c.Octects.Value)))));

            // Resolving list and private addresses.
            On42<BelmeRixCmdGetResolvingList>(BelmeRixCmdGetResolvingList.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetResolvingListRsp(op, new List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo>(m_resolvingList))));
            On42<BelmeRixCmdAddDeviceToResolvingList>(BelmeRixCmdAddDeviceToResolvingList.Create, (op, c) =>
            {
                if (m_resolvingList.Exists(i => i.PeerIdAddr.Equals(c.PeerIdAddr)))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_DEVICE_ALREADY_EXISTS);
                    return;
                }
                if (m_resolvingList.Count >= RESOLVING_LIST_SIZE)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INSUFFICIENT_RESOURCES);
                    return;
                }
                m_resolvingList.Add(new BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo(c.PeerIrk, c.LocalIrk, c.PeerIdAddr));
                Ok(op);
            });
            On42<BelmeRixCmdRemoveDeviceFromResolvingList>(BelmeRixCmdRemoveDeviceFromResolvingList.Create, (op, c) =>
                Ok(op, m_resolvingList.RemoveAll(i => i.PeerIdAddr.Equals(c.PeerIdAddr)) > 0 ? OK : (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_DEVICE_ENTITY));
            On42<BelmeRixCmdClearResolvingList>(BelmeRixCmdClearResolvingList.Create, (op, c) =>
            {
                m_resolvingList.Clear();
                Ok(op);
            });
            On42<BelmeRixCmdSetResolvableAddressTimeout>(BelmeRixCmdSetResolvableAddressTimeout.Create, (op, c) =>
            {
                if (c.TimeoutInSeconds.Value == 0 || c.TimeoutInSeconds.Value > 0xA1B8)
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_PARAMETER);
                    return;
                }
                m_resolvableAddressTimeout = c.TimeoutInSeconds.Value;
                Ok(op);
            });
            On42<BelmeRixCmdAddressResolutionControl>(BelmeRixCmdAddressResolutionControl.Create, (op, c) =>
            {
                m_addressResolution = c.Control.Value != 0;
                Ok(op);
            });
            On<BelmeRixCmdSetIdentitiyAddress>(BelmeRixCmdSetIdentitiyAddress.Create, (op, c) =>
            {
                m_identityAddress = c.IdentityAddress;
                Ok(op);
            });
            On42<BelmeRixCmdGetPeerResolvableAddress>(BelmeRixCmdGetPeerResolvableAddress.Create, (op, c) =>
                ResolvableAddress(op, c.PeerIdAddr, true));
            On42<BelmeRixCmdGetLocalResolvableAddress>(BelmeRixCmdGetLocalResolvableAddress.Create, (op, c) =>
                ResolvableAddress(op, c.PeerIdAddr, false));
            On42<BelmeRixCmdResolveAndSetPeerBdAddr>(BelmeRixCmdResolveAndSetPeerBdAddr.Create, (op, c) =>
            {
                // A resolvable private address resolves when a resolving list entry's IRK made it.
                byte status = 1;
                foreach (var item in m_resolvingList)
                {
                    if (MakeResolvableAddress(item.PeerIrk.Data, c.PeerBDAddr.BluetoothDeviceAddress).Equals(c.PeerBDAddr))
                    {
                        status = 0;
                    }
                }
                Respond(op, new BelmeRixEvtResolveAndSetPeerBdAddrRsp(op, new BelmeRixByte(status)));
            });

            // Secure connections.
            On42<BelmeRixCmdGenerateLocalP256PublicKey>(BelmeRixCmdGenerateLocalP256PublicKey.Create, (op, c) => Ok(op));
            On42<BelmeRixCmdSendSecuredConnectionKeyPress>(BelmeRixCmdSendSecuredConnectionKeyPress.Create, (op, c) =>
            {
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                Ok(op, connection.PairingPending && c.KeyPressNotification.Value <= 4 ? OK : (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_INVALID_OPERATION);
            });
            On42<BelmeRixCmdGenerateSecuredConnectionOobData>(BelmeRixCmdGenerateSecuredConnectionOobData.Create, (op, c) =>
            {
                // The confirmation value is derived from the random value and the local key.
                byte[] rand = c.Rand.Data;
                byte[] confirm = new byte[16];
                if (m_localKeys == null)
                {
                    m_localKeys = GenerateKeys();
                }
                byte[] key = m_localKeys[0];
                for (int i = 0; i < confirm.Length; i++)
                {
                    // The confirmation value is the random value XORed byte by byte with the first
                    // local key, repeating the shorter of the two. The Bluetooth Core
                    // specification instead computes the Secure Connections OOB confirm value with
                    // the f4 function (AES-CMAC) over the local P-256 public key and the random
                    // value.
                    confirm[i] = (byte)((rand.Length > 0 ? rand[i % rand.Length] : 0) ^ key[i % key.Length]);
                }
                Respond(op, new BelmeRixEvtGenerateSecuredConnectionOobDataRsp(op, new BelmeRixData<byte>(confirm), new BelmeRixData<byte>(rand)));
            });
        }

        /// <summary>
        /// Answers the current resolvable private address of a resolving list entry: the peer's or
        /// the local one, made from the entry's IRK.
        /// </summary>
        private void ResolvableAddress(BelmeRixWord opCode, BelmeRixBdAddr peerIdAddr, bool peer)
        {
            var item = m_resolvingList.Find(i => i.PeerIdAddr.Equals(peerIdAddr));
            if (item == null)
            {
                Status(opCode, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_DEVICE_ENTITY);
                return;
            }
            ulong prand = (ulong)(m_random.Next(0x400000) | 0x400000);
            Respond(opCode, new BelmeRixEvtGetResolvableAddrRsp(opCode, peerIdAddr, MakeResolvableAddress(peer ? item.PeerIrk.Data : item.LocalIrk.Data, prand << 24)));
        }

        /// <summary>
        /// A resolvable private address: the top 24 bits are prand (top bits 01), the low 24 bits a
        /// hash of prand under the IRK.
        /// </summary>
        private static BelmeRixBdAddr MakeResolvableAddress(byte[] irk, ulong address)
        {
            ulong prand = (address >> 24) & 0xFFFFFF;
            ulong hash = 0;
            for (int i = 0; i < irk.Length; i++)
            {
                // The hash is a multiply-and-add over the IRK bytes mixed with prand. This differs
                // from the Bluetooth Core specification, whose ah function takes the 24-bit hash
                // from an AES-128 encryption of prand under the IRK. So for the same IRK and
                // prand, addresses made here in general differ from those a conforming device
                // computes.
                hash = (hash * 31 + irk[i] + prand) & 0xFFFFFF;
            }
            return new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, (prand << 24) | hash);
        }
    }
}
