/*
 * Builds or parses the GAP command CMD_ADD_DEVICE_TO_WHITE_LIST, whose only payload is one peer
 * BelmeRixBdAddr. Create fills a fresh instance by reading the address from a byte buffer at a
 * caller-supplied index. GetBytes turns the stored address back into the payload.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE90")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdAddDeviceToWhiteList : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The only payload field. It keeps its default until the public constructor or Create sets
        /// it.
        /// </summary>
        BelmeRixBdAddr m_peerBDAddr;
        
        public BelmeRixCmdAddDeviceToWhiteList(BelmeRixBdAddr peerBDAddr) : base("CMD_ADD_DEVICE_TO_WHITE_LIST", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }

        /// <summary>
        /// Used only by Create, which then fills m_peerBDAddr through an out argument.
        /// </summary>
        private BelmeRixCmdAddDeviceToWhiteList() : base("CMD_ADD_DEVICE_TO_WHITE_LIST", "GAP")
        {
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdAddDeviceToWhiteList obj)
        {
            bool retVal = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdAddDeviceToWhiteList();
                // Populate each data member from the byte array
                retVal = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                // The early return still runs the finally block, which nulls obj, so a caller
                // never gets a half-read command.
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
        /// The payload is the address bytes alone. The address must be set first, because its
        /// GetBytes is called directly.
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
