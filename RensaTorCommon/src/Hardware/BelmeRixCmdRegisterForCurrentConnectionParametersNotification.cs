/*
 * Describes a GAP command with no payload fields. The public constructor fixes its name and group,
 * and Create is the factory that rebuilds it from a byte buffer.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    public class BelmeRixCmdRegisterForCurrentConnectionParametersNotification 
        : BelmeRixProtocolCmdBase
	{
        /**
		* Constructor.
		*/
        public BelmeRixCmdRegisterForCurrentConnectionParametersNotification()
			: base("CMD_REGISTER_FOR_CURRENT_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
		{

		}

        /// <summary>
        /// Create does not read data and leaves index unchanged, so in the buffer this command
        /// spans zero bytes. It returns true with a new instance unless construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForCurrentConnectionParametersNotification obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForCurrentConnectionParametersNotification();
                result = true;

            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Runs even after an exception, so obj is null whenever false is returned.
                if (result == false)
                {
                    obj = null;
                }
            }
			return result;
        }
	}

}
