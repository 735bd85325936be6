/*
 * Defines the GAP command CMD_GET_SCAN_PARAMETERS, which has no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE8A")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetScanParameters : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetScanParameters() : base("CMD_GET_SCAN_PARAMETERS", "GAP")
        {
        }

        /// <summary>
        /// Parses nothing, so data is not read and index is not advanced. It returns true and a new
        /// instance, or false and null if construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetScanParameters obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetScanParameters();
                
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
