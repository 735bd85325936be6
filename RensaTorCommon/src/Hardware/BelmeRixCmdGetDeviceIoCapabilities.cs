using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for CMD_GET_DEVICE_IO_CAPABILITIES Cmd.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE81")]
    public class BelmeRixCmdGetDeviceIoCapabilities : BelmeRixProtocolCmdBase
    {
		/// <summary>
		/// Constructor for the 'BelmeRixCmdGetDeviceIoCapabilities':
		/// Command used to get the device I/O capabilities
		/// </summary>
		public BelmeRixCmdGetDeviceIoCapabilities()
		: base("CMD_GET_DEVICE_IO_CAPABILITIES", "GAP")
		{
		}

		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixCmdGetDeviceIoCapabilities from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixCmdGetDeviceIoCapabilities if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetDeviceIoCapabilities obj)
		{																
			// The command has no payload, so parsing reads nothing and index is not moved.
			bool success = false;
            obj = null;
  
            try
            {
				// Always succeeds unless construction throws; the data bytes are not examined.
				obj = new BelmeRixCmdGetDeviceIoCapabilities();
		
                success = true;        
            }
            catch (Exception )
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    obj = null;
                }
            }

			return success;
		}
#endregion
    }
}
