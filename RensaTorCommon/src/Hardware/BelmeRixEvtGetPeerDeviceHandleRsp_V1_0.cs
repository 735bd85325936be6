/*
 * Represents the EVT_GET_PEER_DEVICE_HANDLE_RESPONSE event as a command opcode word, a connection
 * handle word and a peer device address. Create parses them from a byte array in that order,
 * sharing one ref index across the three field readers. GetBytes emits the same three fields in
 * the same sequence, so both methods must keep one order. Any failed or throwing read ends with
 * false and a null object.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmd("0683", "1.0", "1.0")]
    public class BelmeRixEvtGetPeerDeviceHandleRsp_V1_0 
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
        public BelmeRixEvtGetPeerDeviceHandleRsp_V1_0(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixBdAddr peerBDAddr)
			: base("EVT_GET_PEER_DEVICE_HANDLE_RESPONSE", "GAP")
		{
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_peerBDAddr = peerBDAddr;

		}

        /// <summary>
        /// Create relies on this constructor to get an empty instance, which it fills through out
        /// arguments on the private fields.
        /// </summary>
        public BelmeRixEvtGetPeerDeviceHandleRsp_V1_0()
            : base("EVT_GET_PEER_DEVICE_HANDLE_RESPONSE", "GAP")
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
        /// The three readers share index by ref, so each starts where the last one left off. If,
        /// say, the connection handle read returns false, the address is never read and obj comes
        /// back null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetPeerDeviceHandleRsp_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetPeerDeviceHandleRsp_V1_0();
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

                // This is the final field. Only its success lets result become true below.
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
                // The finally block also runs on each early return above, so every failure path,
                // returned or thrown, clears obj.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        public override void GetBytes(out byte[] bytes)
		{
			// Each ArrayResizeAndCopy call appends at offset and moves offset past the copied
			// bytes. The output concatenates opcode, handle and address in Create's order.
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
