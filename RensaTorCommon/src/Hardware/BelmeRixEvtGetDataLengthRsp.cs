/*
 * Reads and writes the dongle event tagged 069D, which is seven words in a fixed order: the
 * command opcode, two suggested transmit limits, and the supported transmit and receive limits.
 * Create reads them back to back from data at index and returns false with a null object if any
 * read fails or throws. GetBytes writes the same seven words in the same order.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Default Data Length command.
    /// 
    /// Value : 0x069D
    /// </summary>
    [BelmeRixDongleCmd("069D")]
    public class BelmeRixEvtGetDataLengthRsp : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// The seven words are held in wire order: the opcode, the two suggested transmit values,
        /// then the supported transmit and receive values, each given as an octet count and then a
        /// time.
        /// </summary>
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_suggestedMaxTxOctets;
        private BelmeRixWord m_suggestedMaxTxTime;
        private BelmeRixWord m_supportedMaxTxOctets;
        private BelmeRixWord m_supportedMaxTxTime;
        private BelmeRixWord m_supportedMaxRxOctets;
        private BelmeRixWord m_supportedMaxRxTime;

        /// <summary>
        /// The arguments follow the same order as the fields and the wire. All of them are
        /// BelmeRixWord, so swapping two arguments compiles but stores the values in the wrong
        /// fields.
        /// </summary>
        public BelmeRixEvtGetDataLengthRsp(BelmeRixWord commandOpCode, BelmeRixWord suggestedMaxTxOctets, BelmeRixWord suggestedMaxTxTime, BelmeRixWord supportedMaxTxOctets, BelmeRixWord supportedMaxTxTime, BelmeRixWord supportedMaxRxOctets, BelmeRixWord supportedMaxRxTime)
            : base("EVT_GET_DATA_LENGTH_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_suggestedMaxTxOctets = suggestedMaxTxOctets;
            m_suggestedMaxTxTime = suggestedMaxTxTime;
            m_supportedMaxTxOctets = supportedMaxTxOctets;
            m_supportedMaxTxTime = supportedMaxTxTime;
            m_supportedMaxRxOctets = supportedMaxRxOctets;
            m_supportedMaxRxTime = supportedMaxRxTime;
        }

        /// <summary>
        /// Private, so only Create in this class can make the empty instance it then fills through
        /// out arguments.
        /// </summary>
        private BelmeRixEvtGetDataLengthRsp()
            : base("EVT_GET_DATA_LENGTH_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord SuggestedMaxTxOctets
        {
            get { return m_suggestedMaxTxOctets; }
        }

        public BelmeRixWord SuggestedMaxTxTime
        {
            get { return m_suggestedMaxTxTime; }
        }

        public BelmeRixWord SupportedMaxTxOctets
        {
            get { return m_supportedMaxTxOctets; }
        }

        public BelmeRixWord SupportedMaxTxTime
        {
            get { return m_supportedMaxTxTime; }
        }

        public BelmeRixWord SupportedMaxRxOctets
        {
            get { return m_supportedMaxRxOctets; }
        }

        public BelmeRixWord SupportedMaxRxTime
        {
            get { return m_supportedMaxRxTime; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetDataLengthRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetDataLengthRsp();
                // Every field is a word, so the reads differ only in their target. Each read moves
                // index on by whatever BelmeRixWord reads, and the seven reads run back to back
                // with no gaps.
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_suggestedMaxTxOctets);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_suggestedMaxTxTime);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supportedMaxTxOctets);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supportedMaxTxTime);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supportedMaxRxOctets);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_supportedMaxRxTime);
                // A failure at the last word still throws away the six words read before it,
                // because the finally block sets obj to null.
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
        /// Mirrors Create field by field. A new field must go in the same position in the field
        /// list, the constructor, Create and here.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_suggestedMaxTxOctets.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_suggestedMaxTxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_supportedMaxTxOctets.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_supportedMaxTxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_supportedMaxRxOctets.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_supportedMaxRxTime.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
