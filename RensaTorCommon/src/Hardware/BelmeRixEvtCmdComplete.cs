/*
 * Parses and writes the two words of the EVT_COMMAND_COMPLETE event, in the General category: the
 * opcode of the finished command, then its status. Create reads them in that order from a received
 * buffer into an instance from the private constructor. GetBytes writes them back in the same
 * order.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// The command with the given opcode is done, with the given status.
    /// 
    /// Value : 0x040C
    /// </summary>
    [BelmeRixDongleCmd("040C")]
    public class BelmeRixEvtCmdComplete : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Both fields are words of the same type, so their order in Create and GetBytes alone
        /// decides which is which.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_status;

        public BelmeRixEvtCmdComplete(BelmeRixWord commandOpCode, BelmeRixWord status)
            : base("EVT_COMMAND_COMPLETE", "General")
        {
            m_commandOpCode = commandOpCode;
            m_status = status;
        }

        /// <summary>
        /// Private, so that only Create can make an instance with unset fields.
        /// </summary>
        private BelmeRixEvtCmdComplete()
            : base("EVT_COMMAND_COMPLETE", "General")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCmdComplete obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtCmdComplete();
                // The opcode is read before the status. Any failure returns through finally, which
                // clears obj.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_status);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from either read becomes a false result instead of reaching the
                // caller.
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
        /// Starts from an empty array and appends the opcode bytes, then the status bytes, with
        /// index carrying the write position between the copies.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_status.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
