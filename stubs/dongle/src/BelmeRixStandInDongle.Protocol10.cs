// Stands in for the firmware of a dongle that speaks protocol 1.0: the requests and answers whose
// 1.0 form differs from the later one (the _V1_0 command and event classes) take a connection
// handle in place of a device handle and carry no pairing properties, key flags or bonded-device
// handles.
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Stubs.Dongle
{
    public partial class BelmeRixStandInDongle
    {
        /// <summary>
        /// Registers the 1.0 forms over the later ones; the 1.0 opcode map leads each opcode here.
        /// </summary>
        private void RegisterProtocol10Handlers()
        {
            On<BelmeRixCmdGetPeerBDAddr_V1_0>(BelmeRixCmdGetPeerBDAddr_V1_0.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    Respond(op, new BelmeRixEvtGetPeerBDAddrRsp_V1_0(op, c.ConnectionHandle, connection.Peer.Address));
                }
            });
            On<BelmeRixCmdGetPeerDeviceHandle>(BelmeRixCmdGetPeerDeviceHandle.Create, (op, c) =>
            {
                foreach (var connection in m_connections.Values)
                {
                    if (connection.Peer.Address.Equals(c.PeerBDAddr))
                    {
                        Respond(op, new BelmeRixEvtGetPeerDeviceHandleRsp_V1_0(op, new BelmeRixWord(connection.Handle), c.PeerBDAddr));
                        return;
                    }
                }
                Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_NO_CONNECTION);
            });
            On<BelmeRixCmdGenerateBdAddr_V1_0>(BelmeRixCmdGenerateBdAddr_V1_0.Create, (op, c) =>
                GenerateBdAddr(op, c.BdAddrType));
            On<BelmeRixCmdGetBondedDevicesList>(BelmeRixCmdGetBondedDevicesList.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetBondedDevicesListRsp_V1_0(op, m_bondList.ConvertAll(a => new BelmeRixEvtGetBondedDevicesListRsp_V1_0.BelmeRixBondedDeviceInfo(a)))));
            On<BelmeRixCmdSetLocalDeviceSecurity_V1_0>(BelmeRixCmdSetLocalDeviceSecurity_V1_0.Create, (op, c) =>
                SetLocalDeviceSecurity(op, c.SecurityLevel, c.Bonding, c.EncryptionKeySize, c.AuthenticationResponse, new BelmeRixByte(0)));
            On<BelmeRixCmdGetLocalDeviceSecurity>(BelmeRixCmdGetLocalDeviceSecurity.Create, (op, c) =>
                Respond(op, new BelmeRixEvtGetLocalDeviceSecurityRsp_V1_0(op, new BelmeRixByte(m_securityLevel), new BelmeRixByte(m_bonding),
                    new BelmeRixByte(m_encryptionKeySize), new BelmeRixByte(m_authResponse))));
            On<BelmeRixCmdGetPeerDeviceSecurity_V1_0>(BelmeRixCmdGetPeerDeviceSecurity_V1_0.Create, (op, c) =>
            {
                Connection connection;
                if (TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    Respond(op, new BelmeRixEvtGetPeerDeviceSecurityRsp_V1_0(op, c.ConnectionHandle, new BelmeRixByte(connection.SecurityLevel),
                        new BelmeRixByte(connection.Bonding), new BelmeRixByte(connection.KeySize), new BelmeRixByte(connection.AuthResponse)));
                }
            });
            On<BelmeRixCmdSetOOBData_V1_0>(BelmeRixCmdSetOOBData_V1_0.Create, (op, c) => Ok(op));
            On<BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0>(BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0.Create, (op, c) =>
            {
                // A peer that did not bond keeps its keys as long as its encrypted link.
                Connection connection;
                if (!TryGetConnection(op, c.ConnectionHandle, out connection))
                {
                    return;
                }
                if (connection.SecurityLevel < 2 && !m_bondList.Contains(connection.Peer.Address))
                {
                    Status(op, (ushort)BelmeRixAutoRequestStatus.BLE_ERROR_SEC_FAILED);
                    return;
                }
                byte[][] keys = PeerKeys(connection.Peer);
                Respond(op, new BelmeRixEvtGetPeerDeviceSecurityKeysRsp_V1_0(op, c.ConnectionHandle, new BelmeRixData<byte>(keys[0]), new BelmeRixData<byte>(keys[1]),
                    new BelmeRixData<byte>(keys[2]), connection.Peer.Address, new BelmeRixData<byte>(keys[3])));
            });
        }
    }
}
