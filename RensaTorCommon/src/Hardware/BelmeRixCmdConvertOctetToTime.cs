/*
 * Holds the request for the air time of a number of octets on a PHY. Create reads it from a buffer
 * and GetBytes writes it. Both handle the PHY byte first and the octet count second; changing the
 * order in only one of them breaks the round trip.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the air time of a payload of the given octets on the given PHY.
    /// Answered by EvtConvertOctetToTimeRsp (0x0698).
    /// </summary>
    [BelmeRixDongleCmd("FEA6")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdConvertOctetToTime : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_phy;
        private BelmeRixWord m_octects;

        public BelmeRixCmdConvertOctetToTime(BelmeRixByte phy, BelmeRixWord octects)
            : base("CMD_CONVERT_OCTET_TO_TIME", "GAP")
        {
            m_phy = phy;
            m_octects = octects;
        }

        /// <summary>
        /// Lets Create build an empty instance and fill m_phy and m_octects through out arguments.
        /// </summary>
        private BelmeRixCmdConvertOctetToTime()
            : base("CMD_CONVERT_OCTET_TO_TIME", "GAP")
        {
        }

        public BelmeRixByte Phy
        {
            get { return m_phy; }
        }

        public BelmeRixWord Octects
        {
            get { return m_octects; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdConvertOctetToTime obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdConvertOctetToTime();
                // index moves by ref through both readers, so the word is read from where the PHY
                // byte ended. If the word read fails, this method does not put index back.
                result = BelmeRixByte.Create(data, ref index, out obj.m_phy);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_octects);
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
                    // Also reached after the early returns above and after a caught exception, so
                    // a caller never receives a part-filled command.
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
            m_phy.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_octects.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
