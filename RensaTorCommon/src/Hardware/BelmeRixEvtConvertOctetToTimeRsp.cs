/*
 * Parses and writes the EVT_CONVERT_OCTET_TO_TIME_RESPONSE event in the GAP category. Its payload
 * is three words in this order: the opcode of the command answered, the octet count, and the time.
 * Create reads them into an instance from the private constructor. GetBytes writes them back in
 * the same order. Since all three fields share one type, that order is the only thing that maps
 * bytes to fields.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Convert Octet To Time command.
    /// 
    /// Value : 0x0698
    /// </summary>
    [BelmeRixDongleCmd("0698")]
    public class BelmeRixEvtConvertOctetToTimeRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Holds the octet count echoed in the response, under the field's own spelling.
        /// </summary>
        private BelmeRixWord m_octects;
        private BelmeRixWord m_time;

        /// <summary>
        /// Stores the three words as given. Nothing checks that the opcode matches a conversion
        /// command, or that the time fits the octet count.
        /// </summary>
        public BelmeRixEvtConvertOctetToTimeRsp(BelmeRixWord commandOpCode, BelmeRixWord octects, BelmeRixWord time)
            : base("EVT_CONVERT_OCTET_TO_TIME_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_octects = octects;
            m_time = time;
        }

        /// <summary>
        /// Private, so that only Create can make an instance with unset fields.
        /// </summary>
        private BelmeRixEvtConvertOctetToTimeRsp()
            : base("EVT_CONVERT_OCTET_TO_TIME_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord Octects
        {
            get { return m_octects; }
        }

        public BelmeRixWord Time
        {
            get { return m_time; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtConvertOctetToTimeRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtConvertOctetToTimeRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // Read between the opcode and the time. Moving this line would shift every value
                // into the wrong field without any parse error.
                result = BelmeRixWord.Create(data, ref index, out obj.m_octects);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_time);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any of the three reads becomes a false result. The finally
                // block then clears obj.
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
        /// Starts from an empty array and appends opcode, octets and time in Create's order, with
        /// index carrying the write position.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_octects.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_time.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
