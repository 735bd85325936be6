/*
 * Holds the parameters of the CMD_SET_OOB_DATA command and converts them to and from the wire: a
 * connection handle word, a flag byte, and two BelmeRixData<byte> blocks. Create parses them from
 * a received buffer into an instance from the private constructor. GetBytes writes them back in
 * the same order: handle, flag, key, data. Any change to that order must be made in both methods.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Sets the out-of-band data used when pairing on a connection (protocol 1.2 layout).
    /// </summary>
    [BelmeRixDongleCmd("FE87", "1.2", null)]
    public class BelmeRixCmdSetOOBData : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_oobFlag;
        /// <summary>
        /// The key and the data use the same block type. Create reads them back to back, so the key
        /// block has to be fully consumed before the data block starts.
        /// </summary>
        private BelmeRixData<byte> m_oobKey;
        private BelmeRixData<byte> m_oobData;

        public BelmeRixCmdSetOOBData(BelmeRixWord connectionHandle, BelmeRixByte oobFlag, BelmeRixData<byte> oobKey, BelmeRixData<byte> oobData)
            : base("CMD_SET_OOB_DATA", "GAP")
        {
            // All four values are stored as given; neither the handle nor the block contents are
            // checked here.
            m_connectionHandle = connectionHandle;
            m_oobFlag = oobFlag;
            m_oobKey = oobKey;
            m_oobData = oobData;
        }

        /// <summary>
        /// Private, so that an instance with unset fields can only come from Create.
        /// </summary>
        private BelmeRixCmdSetOOBData()
            : base("CMD_SET_OOB_DATA", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte OobFlag
        {
            get { return m_oobFlag; }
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
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetOOBData obj)
        {
            bool result = false;
            obj = null;
            try
            {
                // Made before parsing so the field reads can fill its fields directly through out.
                obj = new BelmeRixCmdSetOOBData();
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                // Every early return on failure passes through finally, which clears obj. index is
                // not restored, so it may already be past the fields that were read.
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_oobFlag);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobKey);
                if (!result) return result;
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_oobData);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from any field read becomes a false result instead of reaching the
                // caller.
                result = false;
            }
            finally
            {
                // Runs on each exit path, including the early returns, so obj is null whenever the
                // result is false.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts from an empty array and appends the handle, flag, key and data bytes in Create's
        /// order. The shared index, passed by ref, keeps each copy after the previous one.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_oobFlag.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_oobKey.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_oobData.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
