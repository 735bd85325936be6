/*
 * Models the L2CAP command that unregisters a PSM, and the PSM word is its whole payload. Create
 * reads that word at a buffer index shared by reference, and GetBytes writes its bytes back out.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_UNREGISTER_PSM)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdUnregisterPsm : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_pSM;

        /// <summary>
        /// Parsing-only constructor. Create sets m_pSM.
        /// </summary>
        private BelmeRixCmdUnregisterPsm()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_UNREGISTER_PSM), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        public BelmeRixCmdUnregisterPsm(BelmeRixWord pSM)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_UNREGISTER_PSM), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_pSM = pSM;
        }

        public BelmeRixWord PSM
        {
            get
            {
                return this.m_pSM;
            }
        }

        /// <summary>
        /// Returns false with obj null when the PSM word cannot be read or reading throws. The
        /// finally block does the clearing on every failing path.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdUnregisterPsm obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdUnregisterPsm();

                status = BelmeRixWord.Create(data, ref index, out obj.m_pSM);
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
        /// The encoded command is the PSM word's bytes and nothing else.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_pSM.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
