/*
 * Carries the peer device key reply: a command opcode word, a device handle byte, a key flags
 * byte, byte blocks named ltk, mId and irk, an identity address and a final csrk byte block.
 * Create reads these eight fields from a byte array strictly in that order, threading one ref
 * index through each field reader. GetBytes writes the same eight fields in the same order, so the
 * constructor, Create and GetBytes must stay aligned whenever a field changes. Any failed or
 * throwing read yields false with obj null.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Peer Device Security Keys command (protocol 1.2 layout).
    /// 
    /// Value : 0x0697
    /// </summary>
    [BelmeRixDongleCmd("0697", "1.2", null)]
    public class BelmeRixEvtGetPeerDeviceSecurityKeysRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// A single byte, unlike the word-sized connection handles held by the other replies. Its
        /// reader and writer must stay BelmeRixByte to keep the layout.
        /// </summary>
        private BelmeRixByte m_deviceHandle;
        private BelmeRixByte m_keyFlags;
        private BelmeRixData<byte> m_ltk;
        private BelmeRixData<byte> m_mId;
        private BelmeRixData<byte> m_irk;
        private BelmeRixBdAddr m_idAddr;
        private BelmeRixData<byte> m_csrk;

        public BelmeRixEvtGetPeerDeviceSecurityKeysRsp(BelmeRixWord commandOpCode, BelmeRixByte deviceHandle, BelmeRixByte keyFlags, BelmeRixData<byte> ltk, BelmeRixData<byte> mId, BelmeRixData<byte> irk, BelmeRixBdAddr idAddr, BelmeRixData<byte> csrk)
            : base("EVT_GET_PEER_DEVICE_SECURITY_KEYS_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_deviceHandle = deviceHandle;
            m_keyFlags = keyFlags;
            m_ltk = ltk;
            m_mId = mId;
            m_irk = irk;
            m_idAddr = idAddr;
            m_csrk = csrk;
        }

        /// <summary>
        /// Only Create uses this constructor, filling the private fields of the empty instance
        /// through out arguments.
        /// </summary>
        private BelmeRixEvtGetPeerDeviceSecurityKeysRsp()
            : base("EVT_GET_PEER_DEVICE_SECURITY_KEYS_RESPONSE", "GAP")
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

        public BelmeRixByte KeyFlags
        {
            get { return m_keyFlags; }
        }

        public BelmeRixData<byte> Ltk
        {
            get { return m_ltk; }
        }

        public BelmeRixData<byte> MId
        {
            get { return m_mId; }
        }

        public BelmeRixData<byte> Irk
        {
            get { return m_irk; }
        }

        public BelmeRixBdAddr IdAddr
        {
            get { return m_idAddr; }
        }

        public BelmeRixData<byte> Csrk
        {
            get { return m_csrk; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetPeerDeviceSecurityKeysRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Each step below reads one field at the current index and stops on the first
                // false. For example, a failed keyFlags read returns before any key block or
                // address is touched.
                obj = new BelmeRixEvtGetPeerDeviceSecurityKeysRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_deviceHandle);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_keyFlags);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_ltk);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_mId);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_irk);
                if (!result) return result;
                // The identity address comes between the irk and csrk blocks. Changing this order
                // moves where csrk is read from.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_idAddr);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_csrk);
                if (!result) return result;
                // Reached only after all eight readers succeed, which is the sole path to a true
                // return.
                result = true;
            }
            catch (Exception)
            {
                // Exceptions from field readers are not rethrown. The caller sees them only as a
                // false result.
                result = false;
            }
            finally
            {
                // This also runs on the early returns in try, so obj is nulled on every failure
                // path. index is not restored here, so the caller keeps whatever position the
                // readers left.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            // bytes starts empty and grows with each ArrayResizeAndCopy, which appends at index
            // and moves index on.
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_deviceHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_keyFlags.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_ltk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_mId.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_irk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_idAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            // csrk is appended last, mirroring the read order in Create, so bytes ends with the
            // csrk block.
            m_csrk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
