/*
 * Carries the random value from which secure-connection out-of-band data is made. Create reads it
 * from a buffer and GetBytes writes it. The random value is the only field, so the payload is just
 * the bytes its BelmeRixData<byte> gives.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Makes the out-of-band data for secure connections from the given random value.
    /// Answered by EvtGenerateSecuredConnectionOobDataRsp (0x069C).
    /// </summary>
    [BelmeRixDongleCmd("FEB4")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGenerateSecuredConnectionOobData : BelmeRixProtocolCmdBase
    {
        private BelmeRixData<byte> m_rand;

        public BelmeRixCmdGenerateSecuredConnectionOobData(BelmeRixData<byte> rand)
            : base("CMD_GENERATE_SECURED_CONNECTION_OOB_DATA", "GAP")
        {
            m_rand = rand;
        }

        /// <summary>
        /// Private, so only Create makes an instance without a random value; Create then fills
        /// m_rand through an out argument.
        /// </summary>
        private BelmeRixCmdGenerateSecuredConnectionOobData()
            : base("CMD_GENERATE_SECURED_CONNECTION_OOB_DATA", "GAP")
        {
        }

        public BelmeRixData<byte> Rand
        {
            get { return m_rand; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGenerateSecuredConnectionOobData obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGenerateSecuredConnectionOobData();
                // index moves past the data this reader consumes. This method does not reset it
                // when the read fails.
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_rand);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // Covers both a false read and a caught exception, so a failed call always leaves
                // obj null.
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
            m_rand.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
