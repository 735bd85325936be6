/*
 * Builds and parses the command that sets the data length suggested for connections made later. It
 * carries two word fields: suggested maximum transmit octets, then suggested maximum transmit
 * time. The public constructor sets both for sending. Create reads both, in that order, from data
 * at index into an instance from the private constructor, and GetBytes writes them in the same
 * order.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the data length suggested for new connections.
    /// </summary>
    [BelmeRixDongleCmd("FEA5")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdSetDefaultDataLength : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_suggestedMaxTxOctects;
        private BelmeRixWord m_suggestedMaxTxTime;

        public BelmeRixCmdSetDefaultDataLength(BelmeRixWord suggestedMaxTxOctects, BelmeRixWord suggestedMaxTxTime)
            : base("CMD_SET_DEFAULT_DATA_LENGTH", "GAP")
        {
            m_suggestedMaxTxOctects = suggestedMaxTxOctects;
            m_suggestedMaxTxTime = suggestedMaxTxTime;
        }

        /// <summary>
        /// Only Create calls this; both words stay at their defaults until the readers fill them.
        /// </summary>
        private BelmeRixCmdSetDefaultDataLength()
            : base("CMD_SET_DEFAULT_DATA_LENGTH", "GAP")
        {
        }

        public BelmeRixWord SuggestedMaxTxOctects
        {
            get { return m_suggestedMaxTxOctects; }
        }

        public BelmeRixWord SuggestedMaxTxTime
        {
            get { return m_suggestedMaxTxTime; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetDefaultDataLength obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdSetDefaultDataLength();
                result = BelmeRixWord.Create(data, ref index, out obj.m_suggestedMaxTxOctects);
                // If the octet word fails, this stops before the time word is read, leaving result
                // false so the finally block clears obj.
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_suggestedMaxTxTime);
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
            // The octet word goes first, matching the read order in Create. Swapping these two
            // calls would make Create read each value into the other's slot.
            m_suggestedMaxTxOctects.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_suggestedMaxTxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
