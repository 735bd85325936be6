using System;

using System.Collections.Generic;


using RensaTor.Common.Base;

namespace RensaTor.Common.Datatypes
{

    /// <summary>
    /// Bluetooth data type. 
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("DataLength = {DataLength}")]
    public class BelmeRixData<Tlen> : BelmeRixBaseDataType<IBelmeRixData>, IBelmeRixData
        where Tlen : struct
    {
        // Fields
        private UInt32 m_length;
        /// <summary>
        /// Holds the payload without the length prefix; m_length tracks its size and is what gets
        /// written as the prefix.
        /// </summary>
        private byte[] m_data;
        /// <summary>
        /// Constructor variable length data type.
        /// </summary>
        public BelmeRixData(params byte[] data)
        {
            // A null argument becomes an empty payload, so Data is never null after this
            // constructor.
            if (data == null)
                m_data = new byte[0];
            else
                m_data = data;
            // With a 1-byte length type, payloads over 255 bytes are truncated in the prefix
            // written by GetBytes.
            m_length = (UInt32)m_data.Length;
        }

        /// <summary>
        /// private constructor.
        /// </summary>
        private BelmeRixData()
            : this(new byte[0])
        {
        }
        #region Create from binary
        /// <summary>
        /// Static create for fields of variable length.
        /// </summary>
        /// <param name="data">Byte array containing data.</param>
        /// <param name="index">Index in byte array to read data from.</param>
        /// <param name="obj">BelmeRixData object created.</param>
        /// <returns>Successful parse returns: true</returns>
        public new static bool Create(byte[] data, ref int index, out BelmeRixData<Tlen> obj)
        {
            bool success = false;
            obj = null;
            try
            {
                // An index at or past the end fails at once, since even the length field cannot be
                // read.
                if (index < data.Length)
                {
                    // Advances index past the length field before the payload bounds are checked.
                    uint length = GetLengthField(data, ref index);
                    // A zero length yields an empty payload and consumes only the length field.
                    if (length == 0)
                    {
                        obj = new BelmeRixData<Tlen>();
                        success = true;
                    }
                    else if (length > 0 && IsValidRange(data.Length, index, (int)length))
                    {
                        obj = new BelmeRixData<Tlen>();
                        obj.m_length = length;
                        byte[] buffer = new byte[0];                       
                        Array.Resize(ref buffer,(int)obj.m_length); 
                        Array.Copy(data, index, buffer, 0,obj.m_length);
                        obj.m_data = buffer;
                        // Consumes the payload; with a UInt16 length of 4 starting at index 10,
                        // index ends at 16.
                        index = index + (int)obj.m_length;
                        success = true;
                    }
                }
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

        /// <summary>
        /// returns the parsed length field of the data that is expected to follow.
        /// </summary>
        /// <param name="data">raw data</param>
        /// <param name="index">index into the data</param>
        /// <returns>the length of the data that follows</returns>
        private static UInt32 GetLengthField(byte[] data, ref int index)
        {
            UInt32 retVal = 0;
            // Width of the length prefix is chosen by the type argument: 1, 2 or 4 bytes, read
            // little-endian on the platform byte order used by BitConverter.
            if (typeof(Tlen) == typeof(byte))
            {
                retVal = data[index++];
            }
            else if (typeof(Tlen) == typeof(UInt16))
            {
                retVal = BitConverter.ToUInt16(data, index);
                index = index + 2;
            }
            else if (typeof(Tlen) == typeof(UInt32))
            {
                retVal = BitConverter.ToUInt32(data, index);
                index = index + 4;
            }

            // Any other type argument reads no length field and returns zero, so the parse yields
            // an empty payload.
            return retVal;
        }
        #endregion
        /// <summary>
        /// returnns the length in the expected format
        /// </summary>
        /// <returns>An array with the length field</returns>
        private byte[] GetLengthFieldAsBytes()
        {
            // Stays null for unsupported length types, which makes GetBytes produce an empty
            // array.
            byte[] retVal = null;

            if (typeof(Tlen) == typeof(byte))
            {
                retVal = new byte[1] { (byte)m_length };
            }
            else if (typeof(Tlen) == typeof(UInt16))
            {
                // Only the low 16 bits of the length are written for a UInt16 prefix.
                retVal = BitConverter.GetBytes((UInt16)m_length);
            }
            else if (typeof(Tlen) == typeof(UInt32))
            {
                retVal = BitConverter.GetBytes(m_length);
            }
            return retVal;
        }
        #region IBelmeRixBaseDataType<IBelmeRixData> overrides. 

        /// <summary>
        /// value of the data
        /// </summary>
        public override IBelmeRixData Value
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Updates the value of this BelmeRixData object to the new value and length specified.
        /// </summary>
        /// <param name="newValue">The new value for this Data</param>
        /// <returns>True when the object was successfully updated.</returns>
        public override bool SetValue(IBelmeRixData newValue)
        {
            // A null value is rejected and leaves the current payload unchanged.
            if(newValue == null)
            {
                return false;
            }
            m_length = newValue.DataLength;
            // Keeps the array reference from newValue rather than copying it.
            m_data = newValue.Data; 
            return true;
        }

        /// <summary>
        /// Converts this model to an array of bytes: the length field in little Endian byte order, followed by the data bytes.
        /// </summary>
        /// <param name="bytes">When the method returns, it is set to the length field followed by the data. Empty when the length type is not supported.</param>
        public override void GetBytes(out byte[] bytes)
        {
            List<byte> all = new List<byte>();

            byte[] lenfield = GetLengthFieldAsBytes();

            // Neither length nor data is written when the length type is unsupported.
            if (lenfield != null)
            {
                all.AddRange(lenfield);
                all.AddRange(m_data);
            }

            bytes = all.ToArray();
        }
        #endregion

        /// <summary>
        /// The length of the data in bytes
        /// </summary>
        public UInt32 DataLength
        {
            get
            {
                return m_length;
            }
        }
        /// <summary>
        /// The data bytes
        /// </summary>
        public byte[] Data
        {
            get
            {
                return m_data;
            }
        }

    }
}
