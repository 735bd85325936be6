/*
 * Builds and parses the command that requests the security keys held for a peer, with a payload of
 * a connection handle followed by a key flags byte. Create reads the two fields in that order from
 * raw data, and GetBytes writes them in the same order; the two must stay in step, or a round trip
 * would read the flags as part of the handle.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FEA0", "1.0", "1.0")]
    public class BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_keyFlags;

		/**
		* Constructor.
		* @param[in] connectionHandle
		* @param[in] keyFlags
		*/
        public BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0(BelmeRixWord connectionHandle, BelmeRixByte keyFlags)
			: base("CMD_GET_PEER_DEVICE_SECURITY_KEYS", "GAP")
		{
            m_connectionHandle = connectionHandle;
            m_keyFlags = keyFlags;

		}

        /// <summary>
        /// Leaves both fields unset; Create fills them through out arguments after calling it.
        /// </summary>
        public BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0()
            : base("CMD_GET_PEER_DEVICE_SECURITY_KEYS", "GAP")
		{
		}

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte KeyFlags
        {
            get { return m_keyFlags; }
        }


        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0 obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdGetPeerDeviceSecurityKeys_V1_0();
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result)
                {
                    return result;
                }

                // Read only after the handle succeeds; if this fails, index is already past the
                // handle and is not wound back, while finally still nulls obj.
                result = BelmeRixByte.Create(data, ref index, out obj.m_keyFlags);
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
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_connectionHandle.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            // tmpBytes is reused, and offset, already advanced by the handle copy, puts the flags
            // right after the handle, for example at offset 2 if the handle yields two bytes.
            m_keyFlags.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
