using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for EVT_CBFC_GET_L2CAP_LIMITS_RESPONSE Evt.
    /// </summary>
    public class BelmeRixEvtCbfcGetL2CapLimitsRsp : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixWord m_maxSupportedPSMs;
		/// <summary>
		/// Both limits are 2-byte words; the wire form is exactly 4 bytes, PSM limit first.
		/// </summary>
		private BelmeRixWord m_maxSupportedChannels;

		/// <summary>
		/// Constructor for the 'BelmeRixEvtCbfcGetL2CapLimitsRsp' response:
		/// Returns LE L2CAP Resource Information if the command is sucessful
		/// </summary>
		/// <param name="maxSupportedPSMs">Maximum allowable PSM values</param>
		/// <param name="maxSupportedChannels">Maximum allowable connection oriented channels and links</param>
		public BelmeRixEvtCbfcGetL2CapLimitsRsp(BelmeRixWord maxSupportedPSMs, BelmeRixWord maxSupportedChannels)
		: base("EVT_CBFC_GET_L2CAP_LIMITS_RESPONSE", "L2CAP")
		{
			// assign parameters to private members
			m_maxSupportedPSMs = maxSupportedPSMs;
			m_maxSupportedChannels = maxSupportedChannels;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		private BelmeRixEvtCbfcGetL2CapLimitsRsp()
		: base("EVT_CBFC_GET_L2CAP_LIMITS_RESPONSE", "L2CAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Maximum allowable PSM values
		/// </summary>
		public BelmeRixWord MaxSupportedPSMs
		{
			get
			{
				return this.m_maxSupportedPSMs;
			}
		}

		/// <summary>
		/// Maximum allowable connection oriented channels and links
		/// </summary>
		public BelmeRixWord MaxSupportedChannels
		{
			get
			{
				return this.m_maxSupportedChannels;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixEvtCbfcGetL2CapLimitsRsp from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixEvtCbfcGetL2CapLimitsRsp if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcGetL2CapLimitsRsp obj)
		{																
			// On failure obj ends up null and index may already be advanced past the first word.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixEvtCbfcGetL2CapLimitsRsp();
		
				// The PSM limit is read before the channel limit; this order must match GetBytes.
				success = BelmeRixWord.Create(data, ref index, out obj.m_maxSupportedPSMs);
				if (!success)
					return success;
		
				success = BelmeRixWord.Create(data, ref index, out obj.m_maxSupportedChannels);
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
			// Output is always 4 bytes: two little-endian words in field order.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_maxSupportedPSMs.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
			this.m_maxSupportedChannels.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
