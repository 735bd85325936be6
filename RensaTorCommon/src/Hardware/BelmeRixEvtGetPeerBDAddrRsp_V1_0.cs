/*
 * Models the peer address reply as a command opcode word, a connection handle word and a peer
 * device address. Create reads the three fields from a byte array in that order through a ref
 * index. GetBytes writes them back in the same order, so a parsed object reserializes to the same
 * field sequence. On any read failure or exception, the out object is null.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmd("0682", "1.0", "1.0")]
    public class BelmeRixEvtGetPeerBDAddrRsp_V1_0 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixBdAddr m_peerBDAddr;

		/**
		* Constructor.
		* @param[in] commandOpCode
		* @param[in] connectionHandle
		* @param[in] peerBDAddr
		*/
        public BelmeRixEvtGetPeerBDAddrRsp_V1_0(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixBdAddr peerBDAddr)
			: base("EVT_GET_PEER_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
		{
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_peerBDAddr = peerBDAddr;

		}

        /// <summary>
        /// Gives Create an empty instance whose private fields it then fills through out arguments.
        /// </summary>
        public BelmeRixEvtGetPeerBDAddrRsp_V1_0()
            : base("EVT_GET_PEER_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
		{
		}

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixBdAddr PeerBDAddr
        {
            get { return m_peerBDAddr; }
        }


        /// <summary>
        /// Returns false and a null obj if any of the three field reads fails. index is passed by
        /// ref to every reader, so the read order here fixes the expected byte layout.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetPeerBDAddrRsp_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetPeerBDAddrRsp_V1_0();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result)
                {
                    return result;
                }

                // The address is read last. Its success alone decides whether the method reaches
                // the final true.
                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_peerBDAddr);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // This runs after the early returns in try as well. So a false from any reader,
                // not only an exception, discards the partially filled object.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        public override void GetBytes(out byte[] bytes)
		{
			// offset advances as each field's bytes are appended. The output is the opcode, then
			// the handle, then the address, with nothing between them.
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_commandOpCode.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_connectionHandle.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_peerBDAddr.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
