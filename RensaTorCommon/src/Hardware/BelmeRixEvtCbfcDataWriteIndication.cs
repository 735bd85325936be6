using System;


using RensaTor.Common.Base;

using RensaTor.Common.Datatypes;


namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Object model for EVT_CBFC_DATA_WRITE_INDICATION Evt.
    /// </summary>
    [BelmeRixDongleCmd("0507")]
    public class BelmeRixEvtCbfcDataWriteIndication : BelmeRixProtocolCmdBase
    {
		// Fields
		private BelmeRixWord m_commandOpCode;
		/// <summary>
		/// Field order here is the wire order; Create reads and GetBytes writes these fields in
		/// this same sequence, so reordering breaks both directions.
		/// </summary>
		private BelmeRixWord m_localCID;
		private BelmeRixWord m_result;
		/// <summary>
		/// The payload is prefixed by a 2-byte little-endian length, because the length type
		/// argument is UInt16.
		/// </summary>
		private BelmeRixData<UInt16> m_data;

		/// <summary>
		/// Constructor for the 'BelmeRixEvtCbfcDataWriteIndication' response:
		/// Returns response code indicating if the received part of the SDU has been accepted or rejected by the lower layer, 
		/// namely HCI, after the Local L2CAP initiated transmission. If the accept or reject status is unknown, for example a connection close 
		/// happens after the final segment has been sent to the lower layer, status will return unknown.
		///</summary>
		/// <param name="commandOpCode">Opcode of the command passed internally from HCI</param>
		/// <param name="localCID">CoC channel for which the peer device transmission status in returned.</param>
		/// <param name="result">Result value. BELMERIX_GAP_RP_SUCCESS_E if sent to HCI, or BELMERIX_L2CAP_E_BUFF_ALLOC_FAIL_E if rejected by HCI/LL.
		///				The Result parameter can return unknown if the command opcode is not recognized.				
		/// </param>
		/// <param name="data">Payload Data</param>
		public BelmeRixEvtCbfcDataWriteIndication(BelmeRixWord commandOpCode, BelmeRixWord localCID, BelmeRixWord result, BelmeRixData<UInt16> data)
		: base("EVT_CBFC_DATA_WRITE_INDICATION", "L2CAP")
		{
			// assign parameters to private members
			m_commandOpCode = commandOpCode;
			m_localCID = localCID;
			m_result = result;
			m_data = data;
		}

		/// <summary>
        /// Private constructor used by the Create() builder
        /// </summary>
		private BelmeRixEvtCbfcDataWriteIndication()
		: base("EVT_CBFC_DATA_WRITE_INDICATION", "L2CAP")
		{
		}

		#region Properties 

		/// <exclude />
		///

		/// <summary>
		/// Opcode of the command passed internally from HCI
		/// </summary>
		public BelmeRixWord CommandOpCode
		{
			get
			{
				return this.m_commandOpCode;
			}
		}

		/// <summary>
		/// CoC channel for which the peer device transmission status in returned.
		/// </summary>
		public BelmeRixWord LocalCID
		{
			get
			{
				return this.m_localCID;
			}
		}

		/// <summary>
		/// Result value. BELMERIX_GAP_RP_SUCCESS_E if sent to HCI, or BELMERIX_L2CAP_E_BUFF_ALLOC_FAIL_E if rejected by HCI/LL.
		///				The Result parameter can return unknown if the command opcode is not recognized.		
		/// </summary>
		public BelmeRixWord Result
		{
			get
			{
				return this.m_result;
			}
		}

		/// <summary>
		/// Payload Data
		/// </summary>
		public BelmeRixData<UInt16> Data
		{
			get
			{
				return this.m_data;
			}
		}
		#endregion

		/// <exclude />
		///
		#region Create from binary: Hides the specific details of the data format and places the object model on top for easier consumption
		/// <summary>
        /// Attempts to build a BelmeRixEvtCbfcDataWriteIndication from the given raw data. It will fail when the raw data is malformed.
        /// </summary>
        /// <param name="data">Raw data to parse.</param>
        /// <param name="index">Current index into the data to be parsed. This is an in-out variable, it will be incremented by the number of bytes consumed.</param>
        /// <param name="obj">When the method returns, it is set to the resulting BelmeRixEvtCbfcDataWriteIndication if parsing succeeded. Null otherwise.</param>
        /// <returns>Returns true when parsing the raw data was successful. False otherwise.</returns>
		public static bool Create(byte[] data, ref int index, out BelmeRixEvtCbfcDataWriteIndication obj)
		{																
			// Each field parse advances index; on failure index is left wherever the failing field
			// stopped, not restored to its starting value.
			bool success = false;
            obj = null;
  
            try
            {
				obj = new BelmeRixEvtCbfcDataWriteIndication();
		
				// The opcode comes first: 2 bytes, then the channel id, then the result, then the
				// length-prefixed payload.
				success = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
				if (!success)
					return success;
		
				success = BelmeRixWord.Create(data, ref index, out obj.m_localCID);
				if (!success)
					return success;
		
				success = BelmeRixWord.Create(data, ref index, out obj.m_result);
				if (!success)
					return success;
		
				// For a payload of 3 bytes this consumes 5: a 2-byte length of 3, then the 3 data
				// bytes.
				success = BelmeRixData<UInt16>.Create(data, ref index, out obj.m_data);
				if (!success)
					return success;
		
                success = true;        
            }
            catch (Exception )
            {
                // Any exception from a field parser is turned into a false return rather than
                // thrown to the caller.
                success = false;
            }
            finally
            {
                // The finally block also runs on the early returns above, so a partly filled
                // object is never handed back.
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
			// Starts empty and grows per field, so the result length is the sum of the field
			// lengths: 6 bytes plus 2 plus the payload length.
			bytes = new byte[0];
			byte[] fieldData = null;
			
			this.m_commandOpCode.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
			this.m_localCID.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
			this.m_result.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
			this.m_data.GetBytes(out fieldData);
			ArrayResizeAndCopy(fieldData, 0, ref bytes, ref index, fieldData.Length);
			
		}
#endregion
    }
#endregion
}
