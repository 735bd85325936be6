using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Tells the dongle that the host gave up waiting for the command with the given opcode.
    /// No response is expected.
    /// </summary>
    [BelmeRixDongleCmd("FC11")]
    public class BelmeRixCmdHostTimedoutNotification : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;

        public BelmeRixCmdHostTimedoutNotification(BelmeRixWord commandOpCode)
            : base("CMD_HOST_TIMEDOUT_NOTIFICATION", "General")
        {
            m_commandOpCode = commandOpCode;
        }

        private BelmeRixCmdHostTimedoutNotification()
            : base("CMD_HOST_TIMEDOUT_NOTIFICATION", "General")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdHostTimedoutNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdHostTimedoutNotification();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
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

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
