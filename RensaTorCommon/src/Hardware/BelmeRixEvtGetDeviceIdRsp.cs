/*
 * Reads and writes the dongle event tagged 040D: a command opcode word followed by a double-word
 * device identifier. Create reads the two in order from data at index and returns false with a
 * null object on any failed read or exception. GetBytes writes them back in the same order. Its
 * base constructor is given the group label General rather than GAP.
 */
using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Response to the Get Device Id command.
    /// 
    /// Value : 0x040D
    /// </summary>
    [BelmeRixDongleCmd("040D")]
    public class BelmeRixEvtGetDeviceIdRsp : BelmeRixProtocolCmdBase
    {
        private BelmeRixWord m_commandOpCode;
        /// <summary>
        /// Holds the identifier that follows the opcode both when read and when written.
        /// </summary>
        private BelmeRixDword m_deviceId;

        public BelmeRixEvtGetDeviceIdRsp(BelmeRixWord commandOpCode, BelmeRixDword deviceId)
            : base("EVT_GET_DEVICE_ID_RESPONSE", "General")
        {
            m_commandOpCode = commandOpCode;
            m_deviceId = deviceId;
        }

        private BelmeRixEvtGetDeviceIdRsp()
            : base("EVT_GET_DEVICE_ID_RESPONSE", "General")
        {
        }

        public BelmeRixWord CommandOpCode
        {
            get { return m_commandOpCode; }
        }

        public BelmeRixDword DeviceId
        {
            get { return m_deviceId; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGetDeviceIdRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGetDeviceIdRsp();
                result = BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                // Reads the identifier from where the opcode read left index. A failure here fails
                // the whole event.
                result = BelmeRixDword.Create(data, ref index, out obj.m_deviceId);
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
            m_commandOpCode.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
            // The identifier's bytes go after the opcode's, matching the order in Create.
            m_deviceId.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
