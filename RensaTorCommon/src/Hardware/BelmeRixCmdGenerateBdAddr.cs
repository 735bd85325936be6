/*
 * Builds the request for a new local device address of a given type, with an IRK for the
 * resolvable kind. Create reads the address type and then the IRK from a buffer, and GetBytes
 * writes them in that order, so the IRK is always part of the payload.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Makes a new local address of the given type; a resolvable one is made from the IRK
    /// (protocol 1.2 layout). Answered by EvtGenerateBdAddrRsp (0x068B).
    /// </summary>
    [BelmeRixDongleCmd("FE86", "1.2", null)]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGenerateBdAddr : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_bdAddrType;
        private BelmeRixData<byte> m_irk;

        public BelmeRixCmdGenerateBdAddr(BelmeRixByte bdAddrType, BelmeRixData<byte> irk)
            : base("CMD_GENERATE_BD_ADDR", "GAP")
        {
            m_bdAddrType = bdAddrType;
            m_irk = irk;
        }

        /// <summary>
        /// For callers without an IRK. It passes a BelmeRixData&lt;byte&gt; made by its
        /// parameterless constructor, so GetBytes still writes an IRK field in whatever form that
        /// object gives.
        /// </summary>
        public BelmeRixCmdGenerateBdAddr(BelmeRixByte bdAddrType)
            : this(bdAddrType, new BelmeRixData<byte>())
        {
        }

        /// <summary>
        /// Only Create uses this, filling both fields afterwards through out arguments.
        /// </summary>
        private BelmeRixCmdGenerateBdAddr()
            : base("CMD_GENERATE_BD_ADDR", "GAP")
        {
        }

        public BelmeRixByte BdAddrType
        {
            get { return m_bdAddrType; }
        }

        public BelmeRixData<byte> Irk
        {
            get { return m_irk; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGenerateBdAddr obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGenerateBdAddr();
                result = BelmeRixByte.Create(data, ref index, out obj.m_bdAddrType);
                if (!result) return result;
                // Reads on from the index the address-type reader left. A failure here returns
                // false, and finally drops obj.
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_irk);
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
            // Type byte first, then the IRK bytes, each appended at the running index.
            bytes = new byte[0];
            byte[] temp = null;
            m_bdAddrType.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_irk.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
