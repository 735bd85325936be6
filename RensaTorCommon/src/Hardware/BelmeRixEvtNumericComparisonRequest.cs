/*
 * Holds the event that asks for a number shown on both devices to be confirmed, and turns it into
 * bytes and back. Create reads the command op code, the connection handle and the pass key in that
 * order from a shared buffer, starting at the caller's index. GetBytes writes them in the same
 * order. Any failed or throwing read gives false and a null obj.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks the user to confirm that both devices show the same number.
    /// 
    /// Value : 0x06A2
    /// </summary>
    [BelmeRixDongleCmd("06A2")]
    public class BelmeRixEvtNumericComparisonRequest : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixDword m_passKey;

        public BelmeRixEvtNumericComparisonRequest(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixDword passKey)
            : base("EVT_NUMERIC_COMPARISON_REQUEST", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_passKey = passKey;
        }

        /// <summary>
        /// Only Create uses this constructor. It fills the fields through out arguments.
        /// </summary>
        private BelmeRixEvtNumericComparisonRequest()
            : base("EVT_NUMERIC_COMPARISON_REQUEST", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixDword PassKey
        {
            get { return m_passKey; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtNumericComparisonRequest obj)
        {
            bool result = false;
            obj = null;
            // A return inside the try still runs the finally, which nulls obj whenever result is
            // false.
            try
            {
                obj = new BelmeRixEvtNumericComparisonRequest();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                // The pass key is read last, with the dword-typed parser, after the two word-typed
                // fields. Index is not put back if this read fails.
                result = BelmeRixDword.Create(data, ref index, out obj.m_passKey);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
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
        /// Adds op code, connection handle and pass key to an empty array, the order Create reads
        /// them in.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_passKey.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
