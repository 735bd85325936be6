/*
 * Builds and parses the command that requests a connection's channel map, whose only payload is a
 * connection handle. A caller either builds it with a handle and calls GetBytes for the payload,
 * or passes raw bytes to Create, which reads the handle at the given index into a fresh instance.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the channel map of a connection.
    /// Answered by EvtGetHostChannelMapRsp (0x06A4).
    /// </summary>
    [BelmeRixDongleCmd("FEB5")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetHostChannelMap : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_connectionHandle;

        public BelmeRixCmdGetHostChannelMap(BelmeRixWord connectionHandle)
            : base("CMD_GET_HOST_CHANNEL_MAP", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        /// Left empty so Create can fill m_connectionHandle afterwards through an out argument.
        /// </summary>
        private BelmeRixCmdGetHostChannelMap()
            : base("CMD_GET_HOST_CHANNEL_MAP", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetHostChannelMap obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetHostChannelMap();
                // Writing straight into the new instance's field works because Create is a member
                // of the class; an exception from the handle parser is caught below and turned
                // into false.
                result = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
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
                    // Also reached after the early return above, since finally runs on return, so
                    // a caller never gets a half-filled object.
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
            // The payload is the handle's bytes alone, appended to the empty array at index 0.
            m_connectionHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
