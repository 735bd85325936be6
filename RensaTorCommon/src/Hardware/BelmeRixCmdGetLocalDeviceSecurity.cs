/*
 * Defines the GAP command CMD_GET_LOCAL_DEVICE_SECURITY, a request that carries no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE8C")]
    public class BelmeRixCmdGetLocalDeviceSecurity : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetLocalDeviceSecurity() : base("CMD_GET_LOCAL_DEVICE_SECURITY", "GAP")
        {
        }

        /// <summary>
        /// Reads nothing from data, so index is the same on return. The result is true and a new
        /// instance, unless construction throws, which gives false and null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetLocalDeviceSecurity obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetLocalDeviceSecurity();
                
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
