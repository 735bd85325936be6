/*
 * Builds or parses the GAP command CMD_REMOVE_DEVICE_FROM_WHITE_LIST, whose payload is one peer
 * BelmeRixBdAddr. Create reads the address from a byte buffer at a caller-held index, and GetBytes
 * emits the stored address as the entire payload.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE91")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdRemoveDeviceFromWhiteList : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The only field that goes on the wire. It stays at its default until the public
        /// constructor or Create sets it.
        /// </summary>
        BelmeRixBdAddr m_peerBDAddr;

        public BelmeRixCmdRemoveDeviceFromWhiteList(BelmeRixBdAddr peerBDAddr) : base("CMD_REMOVE_DEVICE_FROM_WHITE_LIST", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }

        /// <summary>
        /// Used by Create alone, which fills m_peerBDAddr through an out argument after
        /// construction.
        /// </summary>
        private BelmeRixCmdRemoveDeviceFromWhiteList() : base("CMD_REMOVE_DEVICE_FROM_WHITE_LIST", "GAP")
        {
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRemoveDeviceFromWhiteList obj)
        {
            bool retVal = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdRemoveDeviceFromWhiteList();
                retVal = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                // Returning here still runs finally, which nulls obj. The index is not rewound
                // after a failed read.
                if (!retVal)
                    return retVal;
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }
            finally
            {
                if (!retVal)
                {
                    obj = null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The payload is just the address bytes, fetched from m_peerBDAddr, so it must be set
        /// before this call.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] data = null;

            m_peerBDAddr.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
