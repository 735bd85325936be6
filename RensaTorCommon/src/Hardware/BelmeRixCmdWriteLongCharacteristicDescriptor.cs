using System;
using System.Text;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
       /// <summary>
       /// Tags this command with the dongle opcode "FE11"; the request timeout attribute on the
       /// next line allows 32000 for the reply, the same as the MTU exchange and longer than the
       /// 5000 given to the GATT stop command.
       /// </summary>
       [BelmeRixDongleCmd("FE11")]
    
       [BelmeRixDongleCmdRequestTimeout("True","32000")]
  
    public class BelmeRixCmdWriteLongCharacteristicDescriptor : BelmeRixProtocolCmdBase
    {

        /// <summary>
        /// Builds the command from its four fields, which GetBytes writes out in the same order:
        /// connection handle, attribute handle, offset, value.
        /// </summary>
        public BelmeRixCmdWriteLongCharacteristicDescriptor(BelmeRixWord connectionHandle,
                                                         BelmeRixWord attributeHandle,
                                                         BelmeRixWord offset,
                                                         BelmeRixData<UInt16> value)
            : base("CMD_WRITE_LONG_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {

            m_connectionHandle = connectionHandle;
            m_attributeHandle = attributeHandle;
            m_offset = offset;
            m_value = value;

        }  

        /// <summary>
        ///  Creates a BelmeRixCmdWriteLongCharacteristicDescriptor from an array of bytes.
        /// </summary>
        /// <param name="data">The array of bytes.</param>
        /// <param name="index">The position within the array to start parsing the cmd. Updated to the end of the parsed object.</param>
        /// <param name="obj">The resulting BelmeRixCmdWriteLongCharacteristicDescriptor object.</param>
        /// <returns>A boolean indicating success or failure.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdWriteLongCharacteristicDescriptor obj)
        {
            bool success = false;

            obj = null;

            try
            {

                // Uses the private constructor so the fields can be filled directly through out
                // parameters while parsing.
                obj = new BelmeRixCmdWriteLongCharacteristicDescriptor();

	             // The fields must be read in the same order GetBytes writes them, or a round trip
	             // through bytes would swap handle, offset and value.
	             success = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!success)
                    return success;
	            success = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                if (!success)
                    return success;
	            success = BelmeRixWord.Create(data, ref index, out obj.m_offset);
                if (!success)
                    return success;
	            // The value comes last because it is the only field whose length is not fixed by
	            // its type; everything before it is a two-byte word.
	            success = BelmeRixData<UInt16>.Create(data, ref index, out obj.m_value);
                if (!success)
                    return success;

                success = true;

            }
            catch (Exception e)
            {
                success = false;
            }
            finally
            {
                // On any failure the caller gets null, never a half-filled command, although index
                // may already have moved past the fields that did parse.
                if (!success)
                    obj = null;
            }

            return success;

        }

        private BelmeRixCmdWriteLongCharacteristicDescriptor()
            : base("CMD_WRITE_LONG_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
        }

	    /// <summary>
        /// Gets the ConnectionHandle value.
        /// </summary>
        /// <value>this is the ConnectionHandle value</value>
        public BelmeRixWord ConnectionHandle
        {
            get {return m_connectionHandle;}		
        }
	    /// <summary>
        /// Gets the AttributeHandle value.
        /// </summary>
        /// <value>this is the AttributeHandle value</value>
        public BelmeRixWord AttributeHandle
        {
            get {return m_attributeHandle;}		
        }
	    /// <summary>
        /// Gets the Offset value.
        /// </summary>
        /// <value>this is the Offset value</value>
        public BelmeRixWord Offset
        {
            get {return m_offset;}		
        }
	    /// <summary>
        /// Gets the Value value.
        /// </summary>
        /// <value>this is the Value value</value>
        public BelmeRixData<UInt16> Value
        {
            get {return m_value;}		
        }

        /// <summary>
        /// Concatenates the encoded fields in parse order; each ArrayResizeAndCopy grows the buffer
        /// and advances startIndex by the length just copied.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {

            int startIndex = 0;
            bytes = new Byte[0];
            byte[] tempBytes = null;

            m_connectionHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            m_attributeHandle.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            m_offset.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
            m_value.GetBytes(out tempBytes);
            ArrayResizeAndCopy(tempBytes, 0, ref bytes, ref startIndex, tempBytes.Length);
        }

        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixWord m_offset;
        private BelmeRixData<UInt16> m_value;
    }
}
