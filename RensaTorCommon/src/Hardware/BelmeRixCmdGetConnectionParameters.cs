/*
 * Defines the GAP command CMD_GET_CONNECTION_PARAMETERS, a request with no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE88")]
    public class BelmeRixCmdGetConnectionParameters : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetConnectionParameters() : base("CMD_GET_CONNECTION_PARAMETERS", "GAP")
        {
        }

        /// <summary>
        /// There are no fields to parse, so index does not move and data is not inspected. The only
        /// failure path is an exception during construction, which gives false and null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetConnectionParameters obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetConnectionParameters();
                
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
