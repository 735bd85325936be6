/*
 * Wraps a channel map in the command that sets which data channels the host allows, and parses it
 * back from bytes. The map is a BelmeRixData<byte> and is the sole payload. Its own Create decides
 * how many bytes are read and its own GetBytes decides what is sent; this class adds nothing
 * around it.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the data channels the host allows: a bit map of the 37 data channels.
    /// </summary>
    [BelmeRixDongleCmd("FC10")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetHostChannelClassification : BelmeRixProtocolCmdBase
    {
        private BelmeRixData<byte> m_channelMap;

        public BelmeRixCmdSetHostChannelClassification(BelmeRixData<byte> channelMap)
            : base("CMD_SET_HOST_CHANNEL_CLASSIFICATION", "General")
        {
            m_channelMap = channelMap;
        }

        /// <summary>
        /// Serves only Create, which sets m_channelMap through the out argument.
        /// </summary>
        private BelmeRixCmdSetHostChannelClassification()
            : base("CMD_SET_HOST_CHANNEL_CLASSIFICATION", "General")
        {
        }

        public BelmeRixData<byte> ChannelMap
        {
            get { return m_channelMap; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetHostChannelClassification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetHostChannelClassification();
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_channelMap);
                // If the map cannot be read, this return passes through the finally block, and obj
                // comes back null.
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
            // The map is copied whole at whatever length it serializes to, since temp.Length is
            // passed as the count.
            m_channelMap.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
