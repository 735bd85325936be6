/*
 * Defines the GAP command CMD_GET_WHITE_LIST, a request with no payload fields.
 */
using System;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE8F")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetWhiteList : BelmeRixProtocolCmdBase
    {

        public BelmeRixCmdGetWhiteList() : base("CMD_GET_WHITE_LIST", "GAP")
        {
        }

        /// <summary>
        /// With no fields to read, index is returned unchanged. The method fails, giving false and
        /// null, only if construction throws.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetWhiteList obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdGetWhiteList();
                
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
