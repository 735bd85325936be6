/*
 * Builds, parses and serializes the command that asks for the transmit power of one channel group;
 * its only payload is a single byte field. The public constructor fills that field for sending,
 * Create rebuilds an instance from received bytes through the private constructor, and GetBytes
 * writes the field back out, so Create and GetBytes use the same layout.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the transmit power of a channel group (advertising or connection).
    /// Answered by EvtGetTxPowerRsp (0x040E).
    /// </summary>
    [BelmeRixDongleCmd("FC0E")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetTxPower : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_channelGroupId;

        public BelmeRixCmdGetTxPower(BelmeRixByte channelGroupId)
            : base("CMD_GET_TX_POWER", "General")
        {
            m_channelGroupId = channelGroupId;
        }

        private BelmeRixCmdGetTxPower()
            : base("CMD_GET_TX_POWER", "General")
        {
        }

        public BelmeRixByte ChannelGroupId
        {
            get { return m_channelGroupId; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetTxPower obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // The instance has to exist first, because its private field is the out target of
                // the byte reader on the next line.
                obj = new BelmeRixCmdGetTxPower();
                result = BelmeRixByte.Create(data, ref index, out obj.m_channelGroupId);
                // Returning here still runs the finally block, which sets obj back to null.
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
            m_channelGroupId.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
