/*
 * Defines the GAP command CMD_CLEAR_WHITE_LIST, which carries no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE92")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdClearWhiteList : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdClearWhiteList() : base("CMD_CLEAR_WHITE_LIST", "GAP")
        {
        }

        /// <summary>
        /// Nothing is read, so data is ignored and index is left as passed. The method returns true
        /// with a new instance unless construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdClearWhiteList obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdClearWhiteList();
                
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
