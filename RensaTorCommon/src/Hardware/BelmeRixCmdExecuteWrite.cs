/*
 * Describes the GATT request that either runs or drops the writes queued on a connection, given by
 * its handle and a response byte. Create reads the handle and then the response from a buffer, and
 * GetBytes writes them in that same order.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Executes or cancels the prepared writes of a connection (ATT Execute Write).
    /// </summary>
    [BelmeRixDongleCmd("FE14")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdExecuteWrite : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Values for the response byte: 0x00 drops the queued writes and 0x01 runs them. The field
        /// and constructor take a BelmeRixByte, not this enum, so the caller has to convert a value
        /// to that type.
        /// </summary>
        public enum BelmeRixExecuteWriteResponse : byte
        {
            Abort = 0x00,
            Execute = 0x01
        }

        private BelmeRixWord m_connectionHandle;
        private BelmeRixByte m_response;

        public BelmeRixCmdExecuteWrite(BelmeRixWord connectionHandle, BelmeRixByte response)
            : base("CMD_EXECUTE_WRITE", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_response = response;
        }

        /// <summary>
        /// Used only by Create, which then fills both fields through out arguments.
        /// </summary>
        private BelmeRixCmdExecuteWrite()
            : base("CMD_EXECUTE_WRITE", "GATT")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixByte Response
        {
            get { return m_response; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdExecuteWrite obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdExecuteWrite();
                // The handle comes first. index is passed by ref, so it carries the position on to
                // the response reader.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = BelmeRixByte.Create(data, ref index, out obj.m_response);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                // An exception from either reader is turned into false.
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
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_response.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
