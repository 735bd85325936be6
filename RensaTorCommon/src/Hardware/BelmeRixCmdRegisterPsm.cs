/*
 * Represents the L2CAP command that registers a PSM together with a credit low-watermark word.
 * Create parses the PSM and then the watermark from a buffer at an index passed by reference.
 * GetBytes writes them in that same order, and that order is all that fixes their positions in the
 * payload.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_REGISTER_PSM)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdRegisterPsm : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_pSM;
        
        private BelmeRixWord m_creditLowWatermark;

        /// <summary>
        /// Only Create uses this constructor, and parsing fills both fields.
        /// </summary>
        private BelmeRixCmdRegisterPsm()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_REGISTER_PSM), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Stores both words without validation. Neither may be null once GetBytes runs.
        /// </summary>
        public BelmeRixCmdRegisterPsm(BelmeRixWord pSM, BelmeRixWord creditLowWatermark)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_REGISTER_PSM), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_pSM = pSM;
            this.m_creditLowWatermark = creditLowWatermark;
        }        
        
        public BelmeRixWord PSM
        {
            get
            {
                return this.m_pSM;
            }
        }

        public BelmeRixWord CreditLowWatermark
        {
            get
            {
                return this.m_creditLowWatermark;
            }
        }

        /// <summary>
        /// Stops at the first read that fails. Because finally also runs on those early returns,
        /// failure always ends with obj null. Caught exceptions become the same false result, and
        /// index is not rewound here.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdRegisterPsm obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdRegisterPsm();

                status = BelmeRixWord.Create(data, ref index, out obj.m_pSM);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_creditLowWatermark);
                if (!status)
                {
                    return status;
                }

                status = true;
            }
            catch (Exception)
            {
                status = false;
            }
            finally
            {
                if (!status)
                {
                    obj = null;
                }
            }

            return status;
        }

        /// <summary>
        /// Writes the PSM bytes first and the watermark bytes after, mirroring Create.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_pSM.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_creditLowWatermark.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
