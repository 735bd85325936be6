/*
 * Holds a GAP response command carrying two words, a connection handle and then a response value.
 * Create decodes them from a buffer at a caller-supplied index, and GetBytes encodes them back in
 * the same handle-then-response order. Its attributes tag the command with a code and
 * request-timeout settings.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// 
    /// @ingroup belmerix_hardware_common_cmds_class
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE9F")]
    public class BelmeRixCmdUpdateConnectionParametersRsp 
        : BelmeRixProtocolCmdBase
	{
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_response;

		/**
		* Constructor.
		* @param[in] connectionHandle
		* @param[in] response
		*/
        public BelmeRixCmdUpdateConnectionParametersRsp(BelmeRixWord connectionHandle, BelmeRixWord response)
			: base("CMD_UPDATE_CONNECTION_PARAMETERS_RESPONSE", "GAP")
		{
            m_connectionHandle = connectionHandle;
            m_response = response;

		}

        /// <summary>
        /// Leaves both fields unset so that Create can assign them through out arguments.
        /// </summary>
        private BelmeRixCmdUpdateConnectionParametersRsp()
            : base("CMD_UPDATE_CONNECTION_PARAMETERS_RESPONSE", "GAP")
		{
		}

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixWord Response
        {
            get { return m_response; }
        }


        /// <summary>
        /// The handle is read first, and index moves past it before the response word is read. If
        /// either word fails, false is returned right away. Index keeps any advance already made.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdUpdateConnectionParametersRsp obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdUpdateConnectionParametersRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result)
                {
                    return result;
                }

                result = BelmeRixWord.Create(data, ref index, out obj.m_response);
                if (!result)
                {
                    return result;
                }

                result = true;

            }
            catch (Exception)
            {
                // Exceptions thrown while parsing, such as running past the end of data, are
                // reported as false.
                result = false;
            }
            finally
            {
                // Because finally runs even after an early return, obj is always null when the
                // result is false.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }

        
        /// <summary>
        /// Writes the handle and then the response into a buffer that starts empty, mirroring the
        /// read order in Create. Both fields must be non-null or the GetBytes calls throw.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
		{
			int offset = 0;
            
			bytes = new byte[0];

			byte[] tmpBytes = null;

            m_connectionHandle.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

            m_response.GetBytes(out tmpBytes);
			ArrayResizeAndCopy (tmpBytes, 0, ref bytes, ref offset, tmpBytes.Length);

		}		
	}

}
