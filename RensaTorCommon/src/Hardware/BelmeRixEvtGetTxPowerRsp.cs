/*
 * Holds the response that reports a power level for a channel group id, and turns it into bytes
 * and back. Create reads the command op code, the channel group id and the power level in that
 * order from a shared buffer, starting at the caller's index. GetBytes writes them back in the
 * same order. A failed or throwing read gives false and a null obj.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Tx Power command.
    /// 
    /// Value : 0x040E
    /// </summary>
    [BelmeRixDongleCmd("040E")]
    public class BelmeRixEvtGetTxPowerRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixByte m_channelGroupId;
        private BelmeRixByte m_powerLevel;

        public BelmeRixEvtGetTxPowerRsp(BelmeRixWord commandOpCode, BelmeRixByte channelGroupId, BelmeRixByte powerLevel)
            : base("EVT_GET_TX_POWER_RESPONSE", "General")
        {
            m_commandOpCode = commandOpCode;
            m_channelGroupId = channelGroupId;
            m_powerLevel = powerLevel;
        }

        /// <summary>
        /// Only Create uses this constructor. It fills the three fields through out arguments.
        /// </summary>
        private BelmeRixEvtGetTxPowerRsp()
            : base("EVT_GET_TX_POWER_RESPONSE", "General")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixByte ChannelGroupId
        {
            get { return m_channelGroupId; }
        }

        public BelmeRixByte PowerLevel
        {
            get { return m_powerLevel; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetTxPowerRsp obj)
        {
            bool result = false;
            obj = null;
            // Any exception from a field parser is caught here and turned into a false result. The
            // finally then nulls obj, as it also does after an early return.
            try
            {
                obj = new BelmeRixEvtGetTxPowerRsp();
                // The op code is read first, then the two single-byte-type fields. Index moves
                // forward with each read and is never put back, even on failure.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_channelGroupId);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_powerLevel);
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
        /// Builds the array from empty, adding the op code, the channel group id and the power
        /// level in the order Create reads them.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_channelGroupId.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_powerLevel.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
