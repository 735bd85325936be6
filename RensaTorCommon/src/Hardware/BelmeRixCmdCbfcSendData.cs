/*
 * Wraps a CBFC data send made of a connection handle, a local CID and a BelmeRixData<UInt16>
 * block. Create parses the two words and then the block from one buffer position carried by
 * reference. GetBytes writes them back in that same order, so the data block always ends the
 * payload.
 */
namespace RensaTor.Common.Hardware
{
    using System;
    using System.Text;
    using RensaTor.Common.Datatypes;

    [BelmeRixDongleCmd(BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DATA)]
    [BelmeRixDongleCmdRequestTimeout(true, 5 * 1000)]
    public class BelmeRixCmdCbfcSendData : BelmeRixProtocolCmdBase
    {        
        private BelmeRixWord m_connectionHandle;
        
        private BelmeRixWord m_localCID;
        
        private BelmeRixData<UInt16> m_data;

        /// <summary>
        /// Used only by Create. The fields remain null until they are parsed.
        /// </summary>
        private BelmeRixCmdCbfcSendData()
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DATA), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
        }

        /// <summary>
        /// Keeps the given objects by reference, without checks. All three must be non-null for
        /// GetBytes to work.
        /// </summary>
        public BelmeRixCmdCbfcSendData(BelmeRixWord connectionHandle, BelmeRixWord localCID, BelmeRixData<UInt16> data)
            : base(Enum.GetName(typeof(BelmeRixDongleCommandId.L2CAPModuleCmds), BelmeRixDongleCommandId.L2CAPModuleCmds.CMD_CBFC_SEND_DATA), Enum.GetName(typeof(BelmeRixDongleCommandId.Group), BelmeRixDongleCommandId.Group.L2CAP))
        {
            this.m_connectionHandle = connectionHandle;
            this.m_localCID = localCID;
            this.m_data = data;
        }

        public BelmeRixWord ConnectionHandle
        {
            get
            {
                return this.m_connectionHandle;
            }
        }

        public BelmeRixWord LocalCID
        {
            get
            {
                return this.m_localCID;
            }
        }

        public BelmeRixData<UInt16> Data
        {
            get
            {
                return this.m_data;
            }
        }

        /// <summary>
        /// The data block comes last, so whatever BelmeRixData&lt;UInt16&gt; consumes ends the
        /// payload.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdCbfcSendData obj)
        {
            bool status = false;
            obj = null;

            try
            {
                obj = new BelmeRixCmdCbfcSendData();

                status = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!status)
                {
                    return status;
                }

                status = BelmeRixWord.Create(data, ref index, out obj.m_localCID);
                if (!status)
                {
                    return status;
                }

                // Read last, after both words. The index the caller sees afterwards is wherever
                // BelmeRixData<UInt16>.Create leaves it.
                status = BelmeRixData<UInt16>.Create(data, ref index, out obj.m_data);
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
                // This block also runs on the early returns above. Any failed read or caught
                // exception therefore leaves obj null rather than partly filled.
                if (!status)
                {
                    obj = null;
                }
            }

            return status;
        }

        /// <summary>
        /// Appends the handle, CID and data block bytes in the order Create reads them, growing the
        /// array through ArrayResizeAndCopy.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] byteArray = null;

            this.m_connectionHandle.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_localCID.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);

            this.m_data.GetBytes(out byteArray);
            ArrayResizeAndCopy(byteArray, 0, ref bytes, ref index, byteArray.Length);
        }
    }
}
