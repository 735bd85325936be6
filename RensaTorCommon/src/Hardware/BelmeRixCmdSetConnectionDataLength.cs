/*
 * Holds and serializes the command that sets the data length of one connection, made of three word
 * fields: connection handle, maximum transmit octets and maximum transmit time. Senders fill the
 * fields through the public constructor, while Create parses them from a byte array into a blank
 * instance. Create reads and GetBytes writes the same three fields in the same order, so the
 * layout GetBytes produces is the layout Create expects.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the data length of a connection.
    /// </summary>
    [BelmeRixDongleCmd("FEA3")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetConnectionDataLength : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_maxTxOctects;
        private BelmeRixWord m_maxTxTime;

        public BelmeRixCmdSetConnectionDataLength(BelmeRixWord connectionHandle, BelmeRixWord maxTxOctects, BelmeRixWord maxTxTime)
            : base("CMD_SET_CONNECTION_DATA_LENGTH", "GAP")
        {
            m_connectionHandle = connectionHandle;
            m_maxTxOctects = maxTxOctects;
            m_maxTxTime = maxTxTime;
        }

        /// <summary>
        /// Leaves all three words at their defaults; only Create calls it, and it overwrites each
        /// one.
        /// </summary>
        private BelmeRixCmdSetConnectionDataLength()
            : base("CMD_SET_CONNECTION_DATA_LENGTH", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixWord MaxTxOctects
        {
            get { return m_maxTxOctects; }
        }

        public BelmeRixWord MaxTxTime
        {
            get { return m_maxTxTime; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetConnectionDataLength obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetConnectionDataLength();
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                // Each of the three reads can stop the parse. For example, if the handle and octet
                // words read but the time word fails, the method still returns false and obj is
                // null rather than half filled.
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_maxTxOctects);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_maxTxTime);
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
        /// index starts at zero, and each ArrayResizeAndCopy call receives it by ref along with
        /// bytes. The fields therefore follow one another in handle, octets, time order.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_maxTxOctects.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_maxTxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
