/*
 * Holds the three fields of a channel map reply: a command opcode word, a connection handle word
 * and a byte block for the map. Create reads them from a byte array in that order through one
 * shared ref index. GetBytes writes them back in the same order, so the two methods must be
 * changed together to keep a round trip intact. A read that fails or throws leaves no half-filled
 * object behind.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Host Channel Map command.
    /// 
    /// Value : 0x06A4
    /// </summary>
    [BelmeRixDongleCmd("06A4")]
    public class BelmeRixEvtGetHostChannelMapRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        private BelmeRixWord m_connectionHandle;
        private BelmeRixData<byte> m_channelMap;

        public BelmeRixEvtGetHostChannelMapRsp(BelmeRixWord commandOpCode, BelmeRixWord connectionHandle, BelmeRixData<byte> channelMap)
            : base("EVT_GET_HOST_CHANNEL_MAP_RESPONSE", "GAP")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_channelMap = channelMap;
        }

        /// <summary>
        /// Only Create uses this constructor. It yields an empty instance whose fields Create then
        /// fills in place through out arguments.
        /// </summary>
        private BelmeRixEvtGetHostChannelMapRsp()
            : base("EVT_GET_HOST_CHANNEL_MAP_RESPONSE", "GAP")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public BelmeRixData<byte> ChannelMap
        {
            get { return m_channelMap; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetHostChannelMapRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetHostChannelMapRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                // The map block is read last. Only if it also reads does the method reach the
                // final true.
                result = BelmeRixData<byte>.Create(data, ref index, out obj.m_channelMap);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                // This block also runs after the early returns inside try, because finally runs on
                // return. So a false from any field reader nulls obj, not just an exception.
                if (!result)
                {
                    obj = null;
                }
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            // index starts at zero and is passed by ref to each ArrayResizeAndCopy call. Each
            // field's bytes therefore land straight after the previous field's bytes.
            int index = 0;
            bytes = new byte[0];
            byte[] temp = null;
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            m_channelMap.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
