using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for CMD_GET_PEER_BLUETOOTH_DEVICE_ADDRESS Cmd.
    /// </summary>
    [BelmeRixDongleCmd("FE84", "1.0", "1.0")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetPeerBDAddr_V1_0 : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixWord m_connectionHandle;

		/// <summary>
		/// Constructor for the 'BelmeRixCmdGetPeerBDAddr_V1_0':
		/// Command used to get the peer devices address
		/// </summary>
		/// <param name="connectionHandle">Connection handle</param>
		public BelmeRixCmdGetPeerBDAddr_V1_0(BelmeRixWord connectionHandle)
		: base("CMD_GET_PEER_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
			// assign parameters to private members
			m_connectionHandle = connectionHandle;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		public BelmeRixCmdGetPeerBDAddr_V1_0()
		: base("CMD_GET_PEER_BLUETOOTH_DEVICE_ADDRESS", "GAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Connection handle
		/// </summary>
		public BelmeRixWord ConnectionHandle
		{
			get
			{
				// The only payload field of this command, sent as a 2-byte word.
				return this.m_connectionHandle;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixCmdGetPeerBDAddr_V1_0 from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixCmdGetPeerBDAddr_V1_0 if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerBDAddr_V1_0 obj)
		{																
			// On failure obj is null; whether index moved depends on the word parser.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixCmdGetPeerBDAddr_V1_0();
		
				// Reads the 2-byte connection handle, the whole payload.
				success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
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
			// Output is the 2-byte connection handle.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_connectionHandle.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
