/*
 * Holds a GAP event that returns the local device address: a command-code word followed by an
 * address value. Create decodes both from a buffer at a shared index, and GetBytes writes them
 * back word first, then address. A change to either field's format must be matched in both
 * methods.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    [BelmeRixDongleCmd("0681")]
    public class BelmeRixEvtGetLocalBDAddrRsp 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_commandOpCode;
        private BelmeRixBdAddr m_localBDAddr;

		/**
		* Constructor.
		* @param[in] commandOpCode
		* @param[in] localBDAddr
		*/
        public BelmeRixEvtGetLocalBDAddrRsp(BelmeRixWord commandOpCode, BelmeRixBdAddr localBDAddr)
			: base("EVT_GET_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
		{
            m_commandOpCode = commandOpCode;
            m_localBDAddr = localBDAddr;

		}

        /// <summary>
        /// Fields stay unset until Create fills them through out arguments.
        /// </summary>
        private BelmeRixEvtGetLocalBDAddrRsp()
            : base("EVT_GET_BLUETOOTH_DEVICE_ADDRESS_RESPONSE", "GAP")
		{
		}

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixBdAddr LocalBDAddr
        {
            get { return m_localBDAddr; }
        }


        /// <summary>
        /// The word parser moves index forward, and then the address is read from that new
        /// position. A false from either step returns at once without restoring index.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetLocalBDAddrRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixEvtGetLocalBDAddrRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixBdAddr.Create(data, ref index, out obj.m_localBDAddr);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                // Exceptions from the field parsers become false rather than propagating.
                result = false;
            }
            finally
            {
                // Runs after the early returns too, so a false result always comes with a null
                // obj.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        /// <summary>
        /// Appends the word bytes, then the address bytes, to an initially empty buffer. The result
        /// is the layout Create expects.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_commandOpCode.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_localBDAddr.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
