/*
 * Models a CBFC disconnect request whose only payload is the local CID word. Create parses that
 * word from a buffer at a shared index into a new instance. GetBytes emits the same word's bytes,
 * so the serialized form is exactly that word's own encoding.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DISCONNECT_REQUEST)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdCbfcSendDisconnect : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_localCID;

        /// <summary>
        /// For Create only. m_localCID stays null until it is parsed.
        /// </summary>
        private BelmeRixCmdCbfcSendDisconnect()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DISCONNECT_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        public BelmeRixCmdCbfcSendDisconnect(BelmeRixWord localCID)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DISCONNECT_REQUEST), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_localCID = localCID;
        }

        public BelmeRixWord LocalCID
        {
            get
            {
                return this.m_localCID;
            }
        }

        /// <summary>
        /// Returns false with obj null when the word cannot be read or reading throws. The finally
        /// block does the nulling, even on the early return.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcSendDisconnect obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcSendDisconnect();

                status = BelmeRixWord.Create(data, ref index, out obj.m_localCID);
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
        /// The output is just the local CID's bytes, copied in after an empty starting array.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_localCID.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
