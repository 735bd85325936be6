/*
 * Carries the request that puts a peer identity address and its peer and local IRKs into the
 * resolving list. Create reads the fields from a byte buffer and GetBytes writes them back. Both
 * use the order peer IRK, local IRK, peer identity address, so a buffer made by one is read by the
 * other.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Adds a peer identity and its IRKs to the resolving list.
    /// </summary>
    [BelmeRixDongleCmd("FEA8")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdAddDeviceToResolvingList : BelmeRixProtocolCmdBase
    {
        private BelmeRixData<byte> m_peerIrk;
        private BelmeRixData<byte> m_localIrk;
        private BelmeRixBdAddr m_peerIdAddr;

        public BelmeRixCmdAddDeviceToResolvingList(BelmeRixData<byte> peerIrk, BelmeRixData<byte> localIrk, BelmeRixBdAddr peerIdAddr)
            : base("CMD_ADD_DEVICE_TO_RESOLVING_LIST", "GAP")
        {
            m_peerIrk = peerIrk;
            m_localIrk = localIrk;
            m_peerIdAddr = peerIdAddr;
        }

        /// <summary>
        /// Used only by Create, which fills the fields through out arguments after construction.
        /// </summary>
        private BelmeRixCmdAddDeviceToResolvingList()
            : base("CMD_ADD_DEVICE_TO_RESOLVING_LIST", "GAP")
        {
        }

        public BelmeRixData<byte> PeerIrk
        {
            get { return m_peerIrk; }
        }

        public BelmeRixData<byte> LocalIrk
        {
            get { return m_localIrk; }
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get { return m_peerIdAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdAddDeviceToResolvingList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Each field reader takes index by ref, so each one continues where the previous
                // one stopped. This method does not restore index when a later field fails.
                obj = new BelmeRixCmdAddDeviceToResolvingList();
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_peerIrk);
                // Returning from inside try still runs finally, which clears obj because result is
                // false.
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_localIrk);
                if (!result) return result;
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerIdAddr);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any field reader is reported as false instead of being thrown.
                result = false;
            }
            finally
            {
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
            // Starts from an empty array. ArrayResizeAndCopy gets the running index, so each
            // field's bytes follow the previous ones.
            bytes = new byte[0];
            byte[] temp = null;
            m_peerIrk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_localIrk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_peerIdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
