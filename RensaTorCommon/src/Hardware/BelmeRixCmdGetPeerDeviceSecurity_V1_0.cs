/*
 * Builds and parses the command that asks for the security state of the peer on a connection,
 * whose only payload is the connection handle. GetBytes serializes the stored handle; Create reads
 * one handle at the caller's index into a new instance and returns false with a null object on any
 * failure.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RensaTor.Common.Datatypes;

namespace RensaTor.Common.Hardware
{
    [BelmeRixDongleCmd("FE8E", "1.0", "1.0")]
    [BelmeRixDongleCmdRequestTimeout("True", "5000")]
    public class BelmeRixCmdGetPeerDeviceSecurity_V1_0 : BelmeRixProtocolCmdBase
    {
        BelmeRixWord m_connectionHandle;

        public BelmeRixCmdGetPeerDeviceSecurity_V1_0(BelmeRixWord connectionHandle) : base("CMD_GET_PEER_DEVICE_SECURITY", "GAP")
        {
            m_connectionHandle = connectionHandle;
        }

        /// <summary>
        /// Leaves the handle unset for Create to fill through an out argument.
        /// </summary>
        public BelmeRixCmdGetPeerDeviceSecurity_V1_0() : base("CMD_GET_PEER_DEVICE_SECURITY", "GAP")
        {
        }

        public BelmeRixWord ConnectionHandle
        {
            get { return m_connectionHandle; }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixCmdGetPeerDeviceSecurity_V1_0 obj)
        {
            bool retVal = false;
            obj = null;
            try
            {
                obj = new BelmeRixCmdGetPeerDeviceSecurity_V1_0();
                // An exception from the handle parser is caught below and reported as false
                // instead of reaching the caller.
                retVal = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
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

        public override void GetBytes(out byte[] bytes)
        {
            int index = 0;
            // Starts empty so the result holds only the handle's bytes, appended at index 0.
            bytes = new byte[] { };
            byte[] data = null;

            m_connectionHandle.GetBytes(out data);
            ArrayResizeAndCopy(data, 0, ref bytes, ref index, data.Length);
        }
    }
}
