/*
 * Defines the GAP command CMD_START_SCAN, which has no payload fields and only the command
 * attribute.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE93")]
    public class BelmeRixCmdStartScan : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdStartScan() : base("CMD_START_SCAN", "GAP")
        {
        }

        /// <summary>
        /// Reads nothing and leaves index unchanged. It returns true and a new instance, or false
        /// and null if construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdStartScan obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdStartScan();
                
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
