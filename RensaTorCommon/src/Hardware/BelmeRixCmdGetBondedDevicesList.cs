/*
 * Defines the GAP command CMD_GET_BONDED_DEVICES_LIST, which has no payload fields of its own.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE9E")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetBondedDevicesList : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetBondedDevicesList() : base("CMD_GET_BONDED_DEVICES_LIST", "GAP")
        {
        }

        /// <summary>
        /// Reads nothing, so data and index are untouched. It yields true and a new instance, or
        /// false and null if construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetBondedDevicesList obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetBondedDevicesList();
                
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

        
    }
}
