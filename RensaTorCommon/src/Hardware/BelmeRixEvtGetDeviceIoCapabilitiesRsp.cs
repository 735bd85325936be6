/*
 * Holds a GAP event reporting a device's I/O capabilities: a command-code word followed by one
 * capabilities byte. Create parses those two fields from a buffer, moving a shared index past each
 * one. GetBytes emits them in the same order, so parse and encode stay symmetric. The attribute
 * tags the event with its code.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmd("0680")]
    public class BelmeRixEvtGetDeviceIoCapabilitiesRsp 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_commandOpCode;
        private BelmeRixByte m_ioCapabilities;

		/**
		* Constructor.
		* @param[in] commandOpCode
		* @param[in] ioCapabilities
		*/
        public BelmeRixEvtGetDeviceIoCapabilitiesRsp(BelmeRixWord commandOpCode, BelmeRixByte ioCapabilities)
			: base("EVT_GET_DEVICE_IO_CAPABILITIES_RESPONSE", "GAP")
		{
            m_commandOpCode = commandOpCode;
            m_ioCapabilities = ioCapabilities;

		}

        /// <summary>
        /// Private so that only Create can produce an instance whose fields are still unset.
        /// </summary>
        private BelmeRixEvtGetDeviceIoCapabilitiesRsp()
            : base("EVT_GET_DEVICE_IO_CAPABILITIES_RESPONSE", "GAP")
		{
		}

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixByte IoCapabilities
        {
            get { return m_ioCapabilities; }
        }


        /// <summary>
        /// Reads the word and then the byte, each through its own Create, which moves index
        /// forward. It stops with false on the first failure and does not rewind index.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetDeviceIoCapabilitiesRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetDeviceIoCapabilitiesRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixByte.Create(data, ref index, out obj.m_ioCapabilities);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                // Turns any exception raised while decoding into a false result.
                result = false;
            }
            finally
            {
                // Clears obj on every false path, including the early returns inside try.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        /// <summary>
        /// Concatenates the word bytes and then the capabilities byte into a buffer that starts
        /// empty. A null field throws here.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_commandOpCode.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_ioCapabilities.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
