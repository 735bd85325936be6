/*
 * Builds or parses the GAP command CMD_GET_PEER_DEVICE_HANDLE, whose payload is a single peer
 * BelmeRixBdAddr. Create reads that address from a buffer at the given index, and GetBytes writes
 * it back as the whole payload.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE85")]
    public class BelmeRixCmdGetPeerDeviceHandle : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The sole payload field. It stays at its default when built through the private
        /// constructor until Create fills it.
        /// </summary>
        BelmeRixBdAddr m_peerBDAddr;

        public BelmeRixCmdGetPeerDeviceHandle(BelmeRixBdAddr peerBDAddr) : base("CMD_GET_PEER_DEVICE_HANDLE", "GAP")
        {
            m_peerBDAddr = peerBDAddr;
        }

        /// <summary>
        /// Exists for Create, which sets the address afterwards through an out argument.
        /// </summary>
        private BelmeRixCmdGetPeerDeviceHandle() : base("CMD_GET_PEER_DEVICE_HANDLE", "GAP")
        {
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }        

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerDeviceHandle obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetPeerDeviceHandle();
                retVal = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                // The return inside try still passes through finally, so a failed address read
                // ends with obj null and index left wherever the read stopped.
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
        /// The output is exactly the address's own bytes. GetBytes calls into m_peerBDAddr, so the
        /// address must be set.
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
