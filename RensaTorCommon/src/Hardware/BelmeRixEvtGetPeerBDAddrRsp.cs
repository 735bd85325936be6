/*
 * Represents a response carrying an opcode word, a device handle and a peer address, parsed from
 * or serialized to bytes. Create reads the three fields in a fixed order from a shared running
 * index, each read starting where the previous one stopped, and GetBytes emits them in that same
 * order. Fields are set only by the constructor or Create, since the properties expose getters
 * alone.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Peer BD Addr command (protocol 1.2 layout).
    /// 
    /// Value : 0x0682
    /// </summary>
    [BelmeRixDongleCmd("0682", "1.2", null)]
    public class BelmeRixEvtGetPeerBDAddrRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixByte m_deviceHandle;
        private BelmeRixBdAddr m_peerBDAddr;

        public BelmeRixEvtGetPeerBDAddrRsp(BelmeRixWord commandOpCode, BelmeRixByte deviceHandle, BelmeRixBdAddr peerBDAddr)
            : base("EVT_GET_PEER_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_deviceHandle = deviceHandle;
            m_peerBDAddr = peerBDAddr;
        }

        /// <summary>
        /// Public here, so callers can also make an instance whose fields keep their default values
        /// unless Create fills them.
        /// </summary>
        public BelmeRixEvtGetPeerBDAddrRsp()
            : base("EVT_GET_PEER_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixByte DeviceHandle
        {
            get { return m_deviceHandle; }
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetPeerBDAddrRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Built before reading because each field is passed directly as an out target.
                obj = new BelmeRixEvtGetPeerBDAddrRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                // Stops at the first failed field, so later fields are never read and the finally
                // block discards the partial object.
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_deviceHandle);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Covers both the early returns and a caught exception; index is not reset, so
                // after a failure it may already sit past the fields that were read.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            // index tracks where the next field lands; the opcode, handle, address order mirrors
            // Create, and changing one without the other would misassign fields when the bytes are
            // parsed again.
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_deviceHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_peerBDAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
