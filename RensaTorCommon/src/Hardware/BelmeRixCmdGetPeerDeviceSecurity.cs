using System;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Asks for the security of the link to the peer with the given device handle (protocol 1.2
    /// layout). Answered by EvtGetPeerDeviceSecurityRsp (0x0688).
    /// </summary>
    [BelmeRixDongleCmd("FE8E", "1.2", null)]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetPeerDeviceSecurity : BelmeRixProtocolCmdBase
    {
        private BelmeRixByte m_deviceHandle;

        public BelmeRixCmdGetPeerDeviceSecurity(BelmeRixByte deviceHandle)
            : base("CMD_GET_PEER_DEVICE_SECURITY", "GAP")
        {
            m_deviceHandle = deviceHandle;
        }

        private BelmeRixCmdGetPeerDeviceSecurity()
            : base("CMD_GET_PEER_DEVICE_SECURITY", "GAP")
        {
        }

        public BelmeRixByte DeviceHandle
        {
            get { return m_deviceHandle; }
        }

        /// <summary>
        /// Reads the fields in order from data at index; on failure obj is null.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerDeviceSecurity obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetPeerDeviceSecurity();
                result = BelmeRixByte.Create(data, ref index, out obj.m_deviceHandle);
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
            m_deviceHandle.GetBytes(out temp);
            ArrayResizeAndCopy(temp, 0, ref bytes, ref index, temp.Length);
        }
    }
}
