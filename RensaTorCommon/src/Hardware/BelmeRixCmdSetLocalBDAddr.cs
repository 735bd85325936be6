using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for CMD_SET_BLUETOOTH_DEVICE_ADDRESS Cmd.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE83")]
    public class BelmeRixCmdSetLocalBDAddr : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixBdAddr m_localBDAddr;

		/// <summary>
		/// Constructor for the 'BelmeRixCmdSetLocalBDAddr':
		/// Command used to set the local device address
		/// </summary>
		/// <param name="localBDAddr">Bluetooth device address structure</param>
		public BelmeRixCmdSetLocalBDAddr(BelmeRixBdAddr localBDAddr)
		: base("CMD_SET_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
			// assign parameters to private members
			m_localBDAddr = localBDAddr;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		private BelmeRixCmdSetLocalBDAddr()
		: base("CMD_SET_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Bluetooth device address structure
		/// </summary>
		public BelmeRixBdAddr LocalBDAddr
		{
			get
			{
				// Serialized as 7 bytes: 6 address bytes then 1 type byte.
				return this.m_localBDAddr;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixCmdSetLocalBDAddr from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixCmdSetLocalBDAddr if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetLocalBDAddr obj)
		{																
			// On failure obj is null; index is unchanged because the address parse checks all 7
			// bytes first.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixCmdSetLocalBDAddr();
		
				// Needs 7 bytes from index, and a known address type in the last one.
				success = BelmeRixBdAddr.Create(data, ref index, out obj.m_localBDAddr);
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
			// Grows to the 7-byte address form written by the address type.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_localBDAddr.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
