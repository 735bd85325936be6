using System;

using RensaTor.Common.Base;

namespace RensaTor.Common.Datatypes
{

	/// <summary>
    /// Bluetooth data type. 
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Value = {Value}")]
    public class BelmeRixDword : BelmeRixBaseDataType<UInt32>
    {
        /// <summary>
        /// Wire size is 4 bytes, little-endian on the platform byte order used by BitConverter.
        /// </summary>
        private const int LENGTH_IN_BYTES = sizeof(UInt32);

		// Fields
		private UInt32 m_value;
        /// <summary>
        /// private constructor.
        /// </summary>
        private BelmeRixDword()
        {
            m_value = 0;
        }
        /// <summary>
        /// Constructor CyBledword with an UInt32 value.
        /// </summary>
        /// <param name="value">Value for the object</param>
        public BelmeRixDword(UInt32 value)
        {
            m_value = value;
        }
		#region Create from binary
        /// <summary>
        /// Static create for fields of type BelmeRixDword.
        /// </summary>
        /// <param name="data">Byte array containing data.</param>
        /// <param name="index">Index in byte array to read data from.</param>
        /// <param name="obj">BelmeRixDword object created.</param>
        /// <returns>Successful parse returns: true</returns>
        public new static bool Create(byte[] data, ref int index, out BelmeRixDword obj)
        {
            bool success = false;
            obj = null;
            try
            {
                // Fails without reading or moving index when fewer than 4 bytes remain.
                if (IsValidRange(data.Length, index, BelmeRixDword.LENGTH_IN_BYTES))
                {
                    obj = new BelmeRixDword();
                    obj.m_value = BitConverter.ToUInt32(data, index);
                    // For index 3 the value is read from bytes 3 to 6 and index becomes 7.
                    index = index + BelmeRixDword.LENGTH_IN_BYTES;
                    success = true;
                }
            }
            catch (Exception )
            {
                // The range check should prevent reading past the end; any exception still maps to
                // false.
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

        #region IBelmeRixCmdParam Members

        /// <exclude />
        ///

        /// <summary>
        /// Converts this model to an array of bytes containing the UInt32 byte values, in little Endian byte order.
        /// </summary>
        /// <param name="bytes">Non-null array of UInt32 byte values, in little Endian byte order. 4 bytes long.</param>
        public override void GetBytes(out byte[] bytes)
        {
			// Always 4 bytes, the inverse of Create.
			bytes = BitConverter.GetBytes(this.m_value);
		}
        #endregion
        #region IBelmeRixBaseDataType<UInt32> methods

        /// <summary>
        /// Returns value stored in the object.
        /// </summary>
        public override UInt32 Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Method to set the UInt32
        /// </summary>
        /// <param name="newValue">value to be set</param>
        /// <returns>Successful call: true</returns>
        public override bool SetValue(UInt32 newValue)
        {
            // Every UInt32 is accepted, so this always returns true.
            m_value = newValue;
            return true;
        }
        #endregion
    }

}
