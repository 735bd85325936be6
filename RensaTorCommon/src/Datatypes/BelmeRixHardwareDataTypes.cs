/*
 * Fixed-size binary values read from and written to byte arrays: a generic base holds the shared
 * range check, and the word type parses two bytes at a given index, advancing the caller's index
 * only on success. Both parsing and GetBytes use BitConverter, so byte order follows the running
 * machine and a value round-trips on the same platform.
 */
using System;
using System.Diagnostics;

using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Datatypes
{
    [Serializable]
    public abstract class BelmeRixBaseDataType<T> : MarshalByRefObject, IBelmeRixDataType
    {
        private Type m_dataType;

        public abstract T Value { get; }
        public abstract bool SetValue(T newValue);
        public abstract void GetBytes(out byte[] bytes);

        protected BelmeRixBaseDataType()
        {
            m_dataType = typeof(T);
        }

        /// <summary>
        /// The Create of the derived type, for callers that pass the result by ref.
        /// </summary>
        public static bool Create<TObj>(byte[] data, ref int index, ref TObj obj) where TObj : BelmeRixBaseDataType<T>
        {
            return BelmeRixCreateHelper.CreateByRef(data, ref index, ref obj);
        }

        /// <summary>
        /// True when reqdLength bytes starting at startIndex fit inside srcLength; for srcLength 4
        /// and reqdLength 2, startIndex 2 passes (2+1 &lt; 4) and startIndex 3 fails (3+1 is not
        /// &lt; 4). A zero or negative length is always rejected.
        /// </summary>
        protected static bool IsValidRange(int srcLength, int startIndex, int reqdLength)
        {
            if (reqdLength <= 0)
            {
                return false;
            }

            return (startIndex + (reqdLength - 1)) < srcLength;
        }
    }

    // UInt16 or Word type.
    [DebuggerDisplay("Value = {Value}")]
    public class BelmeRixWord : BelmeRixBaseDataType<UInt16>
    {
        public static int LENGTH_IN_BYTES = 2;
        private UInt16 m_value;

        public BelmeRixWord(UInt16 word)
        {
            m_value = word;
        }

        private BelmeRixWord()
            : this(0)
        { }

        public static bool Create(byte[] data, ref int index, out BelmeRixWord wordData)
        {
            bool success = false;
            wordData = null;

            // Any exception, such as from a null array, or from a negative index that passes the
            // range check and then makes BitConverter throw, becomes a false result with wordData
            // null and index unchanged.
            try
            {
                if (IsValidRange(data.Length, index, LENGTH_IN_BYTES))
                {
                    wordData = new BelmeRixWord();
                    wordData.m_value = BitConverter.ToUInt16(data, index);
                    index += LENGTH_IN_BYTES;
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (!success)
                {
                    wordData = null;
                }
            }

            return success;
        }

        public override void GetBytes(out byte[] bytes)
        {
            bytes = BitConverter.GetBytes(m_value);
        }

        public override UInt16 Value
        {
            get
            {
                return m_value;
            }
        }

        public override bool SetValue(UInt16 newValue)
        {
            m_value = newValue;
            return true;
        }
    }
}
