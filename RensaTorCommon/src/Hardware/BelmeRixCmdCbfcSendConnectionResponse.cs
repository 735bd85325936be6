/*
 * Holds the five BelmeRixWord fields of a CBFC connection response: local CID, response code, MTU,
 * MPS and credit. Create reads them in that order from a buffer at an index shared by reference.
 * GetBytes appends them in the same order, so the two methods must be kept in step whenever a
 * field is added or moved.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_RESPONSE)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdCbfcSendConnectionResponse : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_localCID;

        private BelmeRixWord m_responseCode;

        private BelmeRixWord m_mTU;
        
        private BelmeRixWord m_mPS;
        
        private BelmeRixWord m_credit;

        /// <summary>
        /// Parsing-only constructor. Create fills each field through out arguments, and the fields
        /// stay null before that.
        /// </summary>
        private BelmeRixCmdCbfcSendConnectionResponse()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_RESPONSE), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Takes the five words as given, without validation. Each must be non-null, because
        /// GetBytes calls GetBytes on every field.
        /// </summary>
        public BelmeRixCmdCbfcSendConnectionResponse(BelmeRixWord localCID, BelmeRixWord responseCode, BelmeRixWord mTU, BelmeRixWord mPS, BelmeRixWord credit)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_CONNECTION_RESPONSE), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_localCID = localCID;
            this.m_responseCode = responseCode;
            this.m_mTU = mTU;
            this.m_mPS = mPS;
            this.m_credit = credit;
        }

        public BelmeRixWord LocalCID
        {
            get
            {
                return this.m_localCID;
            }
        }

        public BelmeRixWord ResponseCode
        {
            get
            {
                return this.m_responseCode;
            }
        }

        public BelmeRixWord MTU
        {
            get
            {
                return this.m_mTU;
            }
        }

        public BelmeRixWord MPS
        {
            get
            {
                return this.m_mPS;
            }
        }

        public BelmeRixWord Credit
        {
            get
            {
                return this.m_credit;
            }
        }

        /// <summary>
        /// Reads local CID, response code, MTU, MPS and credit in order, stopping at the first
        /// failed read. Any failure or caught exception yields false, and the finally block sets
        /// obj to null even on the early returns. index is not restored here, so after a failure
        /// its position reflects only the reads that completed.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcSendConnectionResponse obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcSendConnectionResponse();

                status = BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_responseCode);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_mTU);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_mPS);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_credit);
                if (!status)
                {
                    return status;
                }

                // Reached only after all five reads returned true.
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
        /// Concatenates the five fields' bytes in Create's order, starting from an empty array. For
        /// example, if each word encodes to two bytes, the result is ten bytes, with the response
        /// code at offsets 2 and 3.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_localCID.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_responseCode.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_mTU.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_mPS.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_credit.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
