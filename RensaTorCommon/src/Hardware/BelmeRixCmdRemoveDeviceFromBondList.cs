/*
 * Carries the peer address of a bonded device to be dropped, and that address is the command's
 * whole payload. Callers build the command with the public constructor. Create fills a blank
 * instance from a byte array, and GetBytes serializes the address, so both directions rest on
 * BelmeRixBdAddr's own Create and GetBytes.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Removes a bonded device.
    /// </summary>
    [BelmeRixDongleCmd("FEAB")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdRemoveDeviceFromBondList : BelmeRixProtocolCmdBase
    {
        private BelmeRixBdAddr m_peerBdAddr;

        public BelmeRixCmdRemoveDeviceFromBondList(BelmeRixBdAddr peerBdAddr)
            : base("CMD_REMOVE_DEVICE_FROM_BOND_LIST", "GAP")
        {
            m_peerBdAddr = peerBdAddr;
        }

        /// <summary>
        /// Used only by Create, which then sets m_peerBdAddr through an out argument.
        /// </summary>
        private BelmeRixCmdRemoveDeviceFromBondList()
            : base("CMD_REMOVE_DEVICE_FROM_BOND_LIST", "GAP")
        {
        }

        public BelmeRixBdAddr PeerBdAddr
        {
            get { return m_peerBdAddr; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRemoveDeviceFromBondList obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRemoveDeviceFromBondList();
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBdAddr);
                // If the address cannot be read, result stays false and the finally block nulls
                // obj. Index is not rewound, so it stays wherever the reader left it.
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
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
            m_peerBdAddr.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
