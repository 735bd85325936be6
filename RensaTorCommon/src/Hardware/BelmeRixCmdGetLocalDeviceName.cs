/*
 * Defines the GAP command CMD_GET_LOCAL_DEVICE_NAME, which has no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    public class BelmeRixCmdGetLocalDeviceName : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetLocalDeviceName() : base("CMD_GET_LOCAL_DEVICE_NAME", "GAP")
        {
        }

        /// <summary>
        /// Consumes no bytes and leaves index unchanged. It returns true with a new instance, or
        /// false with null obj if construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetLocalDeviceName obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetLocalDeviceName();
                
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
