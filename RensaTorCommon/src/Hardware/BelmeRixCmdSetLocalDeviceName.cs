using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Dongle request carrying the new local device name as a byte sequence.
    /// </summary>
    public class BelmeRixCmdSetLocalDeviceName : BelmeRixProtocolCmdBase
    {
        BelmeRixData<byte> m_localDeviceName;

        public BelmeRixCmdSetLocalDeviceName(BelmeRixData<byte> localDeviceName) : base("CMD_SET_LOCAL_DEVICE_NAME", "GAP")
        {
            m_localDeviceName = localDeviceName;
        }

        private BelmeRixCmdSetLocalDeviceName() : base("CMD_SET_LOCAL_DEVICE_NAME", "GAP")
        {
        }
        
        public BelmeRixData<byte> LocalDeviceName
        {
            get { return m_localDeviceName; }
        }

        /// <summary>
        /// Reads the name as a single BelmeRixData field from index; any failure or exception yields
        /// false and a null obj.
        /// </summary>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdSetLocalDeviceName obj)
        {
            bool retVal = false;
			obj = null;
			try
			{
                obj = new BelmeRixCmdSetLocalDeviceName();
                retVal = BelmeRixData<byte>.Create(data, ref index, out obj.m_localDeviceName);
                if (!retVal)
                    return retVal;

                retVal = true;
			}
			catch (Exception)
			{
				retVal = false;
			}
			finally
			{
				if (!retVal)
				{
					obj = null;
				}
			}

			return retVal;
        }

        /// <summary>
        /// Writes the name back in the form BelmeRixData produces, so Create can read it again.
        /// </summary>
        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            bytes = new byte[] { };
            byte[] data = null;

            m_localDeviceName.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
