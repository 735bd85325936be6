using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for CMD_GET_BLUETOOTH_DEVICE_ADDRESS Cmd.
    /// </summary>
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    [BelmeRixDongleCmd("FE82")]
    public class BelmeRixCmdGetLocalBDAddr : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixByte m_localBDAddrType;

		/// <summary>
		/// Constructor for the 'BelmeRixCmdGetLocalBDAddr':
		/// Command used to get the local device address
		/// </summary>
		/// <param name="localBDAddrType">Local Bluetooth device address type. Public or random</param>
		public BelmeRixCmdGetLocalBDAddr(BelmeRixByte localBDAddrType)
		: base("CMD_GET_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
			// assign parameters to private members
			m_localBDAddrType = localBDAddrType;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		private BelmeRixCmdGetLocalBDAddr()
		: base("CMD_GET_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Local Bluetooth device address type. Public or random
		/// </summary>
		public BelmeRixByte LocalBDAddrType
		{
			get
			{
				// Sent as the only payload byte of this command.
				return this.m_localBDAddrType;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixCmdGetLocalBDAddr from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixCmdGetLocalBDAddr if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetLocalBDAddr obj)
		{																
			// On failure obj is null and index may have moved by the byte parser.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixCmdGetLocalBDAddr();
		
				// The payload is a single address-type byte.
				success = BelmeRixByte.Create(data, ref index, out obj.m_localBDAddrType);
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
			// Output is one byte, the address type.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_localBDAddrType.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
