using System;
using System.Diagnostics;

namespace RensaTor.Common.Datatypes
{
    /// <summary>
    /// Defines an object that has an underlying value of type byte.
    /// 
    /// Size: 1 byte
    /// 
    /// Range: 0x00 ... 0xFF
    /// </summary>
    [DebuggerDisplay("Value = {Value}")]
    public class BelmeRixByte : BelmeRixBaseDataType<Byte>
    {
        #region Member Variables

        private const int LENGTH_IN_BYTES = 1;
        private Byte m_value;

        #endregion


        #region Constructor(s)

        /// <summary>
        /// Construct this class from a byte
        /// </summary>
        /// <param name="value">a byte for this class</param>
        public BelmeRixByte(Byte value)
        {
            m_value = value;
        }

        /// <summary>
        /// Construct this class.
        /// </summary>
        private BelmeRixByte()
        {
            m_value = 0;
        }

        /// <summary>
        /// Create an intance of this class
        /// </summary>
        /// <param name="data">a bytes array to parse for creation</param>
        /// <param name="index">the start index for parsing array. Index is advanced for each successful parse.
        /// </param>
        /// <param name="obj">an instance of this class</param>
        /// <returns>True when successful creation of this class otherwise false.</returns>
        public static bool Create(
                 byte[] data
                , ref int index
                , out BelmeRixByte obj)
        {
            bool result = false;

            obj = null;
            try
            {
                // Only reads when one byte is available at index; otherwise result stays false and
                // index is left unchanged, so the caller can stop without skipping data.
                if (IsValidRange(data.Length, index, LENGTH_IN_BYTES))
                {
                    obj = new BelmeRixByte();
                    obj.m_value =  data[index];
                    // Advancing index here lets chained Create calls read the next field; for
                    // example, index 4 becomes 5 after this byte.
                    index += LENGTH_IN_BYTES;

                    result = true;
                }
            }
            catch (Exception)
            {
                // An exception, such as one from a null data array, is reported as a false result
                // instead of being passed up to the caller.
                result = false;
            }
            finally
            {
                // On failure obj is always null and index is never advanced, since the increment
                // only happens in the success branch.
                if (result == false)
                    obj = null;
            }
            return result;
        }

        #endregion


        #region Member Methods

        /// <summary>
        /// Convert this classs data to a byte array.
        /// </summary>
        /// <param name="bytes">the byte array this class will be converted to</param>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            // Always exactly one byte, which matches what Create consumes, so a parse followed by
            // GetBytes gives back the same byte.
            bytes = new byte[LENGTH_IN_BYTES];

            bytes[index] = m_value;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Get accessor for the underlying value of this class
        /// </summary>
        public override byte Value
        {
            get { return m_value; }
        }
        #endregion


        #region BelmeRixBaseDataType
        /// <summary>
        /// Set the internal value of this class.
        /// </summary>
        /// <param name="newValue">the new value</param>
        /// <returns>true if successful, otherwise false</returns>
        public override bool SetValue(Byte newValue)
        {
            // Every byte value from 0x00 to 0xFF is allowed, so this never rejects a value and
            // always returns true.
            m_value = newValue;
            return true;
        }

        #endregion
    }
}
