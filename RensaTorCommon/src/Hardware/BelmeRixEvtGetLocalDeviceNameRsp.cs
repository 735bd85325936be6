/*
 * Holds a GAP event returning the local device name: a command-code word followed by the name as a
 * byte-data block. Create decodes the two fields in order from a buffer, moving a shared index.
 * GetBytes writes them back in the same order. Because the name comes last, the word is the only
 * fixed-position field.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    public class BelmeRixEvtGetLocalDeviceNameRsp 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_commandOpCode;
        private BelmeRixData<byte> m_localDeviceName;

		/**
		* Constructor.
		* @param[in] commandOpCode
		* @param[in] localDeviceName
		*/
        public BelmeRixEvtGetLocalDeviceNameRsp(BelmeRixWord commandOpCode, BelmeRixData<byte> localDeviceName)
			: base("EVT_GET_LOCAL_DEVICE_NAME_RESPONSE", "GAP")
		{
            m_commandOpCode = commandOpCode;
            m_localDeviceName = localDeviceName;

		}

        /// <summary>
        /// Private so that Create can build the instance and then assign each field through out
        /// arguments.
        /// </summary>
        private BelmeRixEvtGetLocalDeviceNameRsp()
            : base("EVT_GET_LOCAL_DEVICE_NAME_RESPONSE", "GAP")
		{
		}

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixData<byte> LocalDeviceName
        {
            get { return m_localDeviceName; }
        }


        /// <summary>
        /// Reads the word first and moves index past it. On any field failure it returns false at
        /// once, and index keeps whatever advance was already made.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetLocalDeviceNameRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetLocalDeviceNameRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result)
                {
                    return result;
                }

                // The name is the last field, so how far index advances here is decided by
                // BelmeRixData<byte>.Create.
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_localDeviceName);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                // A parse that throws, for example on a truncated buffer, is reported as false.
                result = false;
            }
            finally
            {
                // Runs even after the early returns, so obj is null on every false result.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        /// <summary>
        /// Starts from an empty buffer, appends the command-code word and then the name bytes as
        /// the name's own GetBytes encodes them. A null name throws here.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_commandOpCode.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_localDeviceName.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
