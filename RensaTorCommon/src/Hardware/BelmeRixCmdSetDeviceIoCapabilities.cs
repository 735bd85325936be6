using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for CMD_SET_DEVICE_IO_CAPABILITIES Cmd.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE80")]
    public class BelmeRixCmdSetDeviceIoCapabilities : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixByte m_ioCapabilities;

		/// <summary>
		/// Constructor for the 'BelmeRixCmdSetDeviceIoCapabilities':
		/// Command used to set the device I/O capabilities
		/// </summary>
		/// <param name="ioCapabilities">Device IO capability value: Values listed in BelmeRixIoCapability enum</param>
		public BelmeRixCmdSetDeviceIoCapabilities(BelmeRixByte ioCapabilities)
		: base("CMD_SET_DEVICE_IO_CAPABILITIES", "GAP")
		{
			// assign parameters to private members
			m_ioCapabilities = ioCapabilities;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		private BelmeRixCmdSetDeviceIoCapabilities()
		: base("CMD_SET_DEVICE_IO_CAPABILITIES", "GAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Device IO capability value: Values listed in BelmeRixIoCapability enum
		/// </summary>
		public BelmeRixByte IoCapabilities
		{
			// Create and GetBytes carry this single byte as the whole command payload.
			get
			{
				return this.m_ioCapabilities;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixCmdSetDeviceIoCapabilities from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixCmdSetDeviceIoCapabilities if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetDeviceIoCapabilities obj)
		{																
			// The payload is one byte; an empty buffer makes the byte parse fail and obj null.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixCmdSetDeviceIoCapabilities();
		
				// Consumes exactly one byte on success.
				success = BelmeRixByte.Create(data, ref index, out obj.m_ioCapabilities);
				if (!success)
					return success;
		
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

#region GetBytes(): Creates this object's underlying raw-data representation, composed of the headers and byte-fields specified by the BLE Dongle Spec.
        /// <exclude />
        #region IBleProtocolCmd Members
        /// <summary>
        /// Serializes this cmd into an array of bytes.
        /// </summary>
        /// <param name="bytes">Non null array of bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
			int index = 0;
			// Result is exactly the single capability byte.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_ioCapabilities.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
