/*
 * Carries the parameters of CMD_SIGNED_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE, in the GATT
 * category, to and from the wire. The parameters are a connection handle word, an attribute handle
 * word and a value block. Create parses the three in that order into an instance from the private
 * constructor. GetBytes writes them back in the same order. Its request-timeout attribute carries
 * a larger figure than the other commands here.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Writes a characteristic value with a signature and without a response.
    /// </summary>
    [BelmeRixDongleCmd("FE15")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        /// <summary>
        /// The value block uses BelmeRixData&lt;UInt16&gt; rather than the byte form used
        /// elsewhere. Create and GetBytes must keep the same type argument so the block is read and
        /// written with one layout.
        /// </summary>
        private BelmeRixData<UInt16> m_value;

        /// <summary>
        /// Stores both handles and the value as given, without checking them.
        /// </summary>
        public BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixData<UInt16> value)
            : base("CMD_SIGNED_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_attributeHandle = attributeHandle;
            m_value = value;
        }

        /// <summary>
        /// Private, so that only Create can make an instance with unset fields.
        /// </summary>
        private BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse()
            : base("CMD_SIGNED_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE", "GATT")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixWord AttributeHandle
        {
            get { return m_attributeHandle; }
        }

        public BelmeRixData<UInt16> Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse();
                // The connection handle is read before the attribute handle. Both are words of the
                // same type, so swapping the order would still parse, but into the wrong fields.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                if (!result) return result;
                // The value block is read last, so it begins right after the two handles.
                result = BelmeRixData<UInt16>.Create(data, ref index, out obj.m_value);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any read becomes a false result. The finally block then clears
                // obj.
                result = false;
            }
            finally
            {
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts from an empty array and appends the connection handle, attribute handle and value
        /// bytes in Create's order, with index carrying the write position.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_attributeHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_value.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
