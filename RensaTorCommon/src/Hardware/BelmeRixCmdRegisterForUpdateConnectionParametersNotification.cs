/*
 * Describes a GAP command with no payload fields, named for update-parameter notifications. Its
 * static Create lets a parser produce an instance at the current buffer position without reading
 * any bytes.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /**
	*
	* @ingroup belmerix_hardware_common_cmds_class
	*/
    public class BelmeRixCmdRegisterForUpdateConnectionParametersNotification 
        : BelmeRixProtocolCmdBase
	{
        /**
		* Constructor.
		*/
        public BelmeRixCmdRegisterForUpdateConnectionParametersNotification()
			: base("CMD_REGISTER_FOR_UPDATE_CONNECTION_PARAMETERS_NOTIFICATION", "GAP")
		{

		}

        /// <summary>
        /// Does not read data and does not advance index. The result is false, with obj null, only
        /// if constructing the instance throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterForUpdateConnectionParametersNotification obj)
        {
            bool result = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterForUpdateConnectionParametersNotification();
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
	}

}
