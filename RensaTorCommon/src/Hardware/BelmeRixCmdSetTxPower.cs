/*
 * Carries the two byte parameters of CMD_SET_TX_POWER, in the General category, to and from the
 * wire: a channel group id followed by a power level. Create parses them from a received buffer
 * into an instance from the private constructor. GetBytes writes them back in the same order, so
 * the two methods must change together.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the transmit power of a channel group.
    /// </summary>
    [BelmeRixDongleCmd("FC0F")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetTxPower : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_channelGroupId;
        private BelmeRixByte m_powerLevel;

        /// <summary>
        /// Both bytes are stored as given; no channel group or power range is checked here.
        /// </summary>
        public BelmeRixCmdSetTxPower(BelmeRixByte channelGroupId, BelmeRixByte powerLevel)
            : base("CMD_SET_TX_POWER", "General")
        {
            m_channelGroupId = channelGroupId;
            m_powerLevel = powerLevel;
        }

        /// <summary>
        /// Private, so that only Create makes an instance with unset fields.
        /// </summary>
        private BelmeRixCmdSetTxPower()
            : base("CMD_SET_TX_POWER", "General")
        {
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
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetTxPower obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetTxPower();
                // The channel group comes first and the power level second; this order must match
                // GetBytes.
                result = BelmeRixByte.Create(data, ref index, out obj.m_channelGroupId);
                if (!result) return result;
                // Reached only if the first byte was read. A failure here still passes through
                // finally, which sets obj back to null.
                result = BelmeRixByte.Create(data, ref index, out obj.m_powerLevel);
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
        /// Starts from an empty array and appends the channel group byte, then the power level
        /// byte. The shared index, passed by ref, keeps the second copy after the first.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_channelGroupId.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_powerLevel.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
