/*
 * Packs the identity address of a peer into the command that removes it from the resolving list,
 * and reads it back from bytes. The address is the only payload. GetBytes emits exactly what
 * m_peerIdAddr serializes to, and Create reads exactly one address, starting at index, into an
 * instance made by the private constructor.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Removes a peer identity from the resolving list.
    /// </summary>
    [BelmeRixDongleCmd("FEA9")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdRemoveDeviceFromResolvingList : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_peerIdAddr;

        public BelmeRixCmdRemoveDeviceFromResolvingList(BelmeRixBdAddr peerIdAddr)
            : base("CMD_REMOVE_DEVICE_FROM_RESOLVING_LIST", "GAP")
        {
            m_peerIdAddr = peerIdAddr;
        }

        private BelmeRixCmdRemoveDeviceFromResolvingList()
            : base("CMD_REMOVE_DEVICE_FROM_RESOLVING_LIST", "GAP")
        {
        }

        public BelmeRixBdAddr PeerIdAddr
        {
            get { return m_peerIdAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRemoveDeviceFromResolvingList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Built before the read so that out obj.m_peerIdAddr has an object to write into.
                obj = new BelmeRixCmdRemoveDeviceFromResolvingList();
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerIdAddr);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // Any exception thrown while reading is swallowed and reported as false. The
                // finally block then clears obj, so callers only need to test the return value.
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
            bytes = new byte[0];
            byte[] temp = null;
            m_peerIdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
