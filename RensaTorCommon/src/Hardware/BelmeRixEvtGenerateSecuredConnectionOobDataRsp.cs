/*
 * Reads and writes the dongle event tagged 069C: a command opcode word, then an OOB key, then OOB
 * data, each a BelmeRixData of bytes. Create reads the three in order, advancing index, and
 * returns false with a null object on any failed read or exception. GetBytes writes them back in
 * the same order.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Generate Secured Connection OOB Data command.
    /// 
    /// Value : 0x069C
    /// </summary>
    [BelmeRixDongleCmd("069C")]
    public class BelmeRixEvtGenerateSecuredConnectionOobDataRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// The key and the data share the type BelmeRixData&lt;byte&gt;. Their lengths come from
        /// that type's own reading and writing, not from anything in this class.
        /// </summary>
        private BelmeRixData<byte> m_oobKey;
        private BelmeRixData<byte> m_oobData;

        public BelmeRixEvtGenerateSecuredConnectionOobDataRsp(BelmeRixWord commandOpCode, BelmeRixData<byte> oobKey, BelmeRixData<byte> oobData)
            : base("EVT_GENERATE_SECURED_CONNECTION_OOB_DATA_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_oobKey = oobKey;
            m_oobData = oobData;
        }

        private BelmeRixEvtGenerateSecuredConnectionOobDataRsp()
            : base("EVT_GENERATE_SECURED_CONNECTION_OOB_DATA_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixData<byte> OobKey
        {
            get { return m_oobKey; }
        }

        public BelmeRixData<byte> OobData
        {
            get { return m_oobData; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGenerateSecuredConnectionOobDataRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGenerateSecuredConnectionOobDataRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // The data field is read from wherever the key read left index, so a key read that
                // takes the wrong number of bytes shifts the data too.
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobKey);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobData);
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
            // Writes the opcode, the key and the data in the order Create reads them.
            m_oobKey.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_oobData.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
