using System;
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Automatically generated class. Do not edit manually.
    ///
    /// Place the class in common.dll under RensaTor.
    /// </summary>
    [BelmeRixDongleCmd("0611")]
    public class BelmeRixEvtGattTimeoutNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Command for which response message event was sent
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_commandOpCode;

        public BelmeRixEvtGattTimeoutNotification(RensaTor.Common.Datatypes.BelmeRixWord commandOpCode)
            :
            base("EVT_GATT_TIMEOUT_NOTIFICATION", "GATT")
        {
            m_commandOpCode = commandOpCode;
        }

        BelmeRixEvtGattTimeoutNotification()
            :
            base("EVT_GATT_TIMEOUT_NOTIFICATION", "GATT")
        {
        }

        /// <summary>
        /// Command for which response message event was sent
        /// </summary>
        public new RensaTor.Common.Datatypes.BelmeRixWord CommandOpCode
        {
            get
            {
                return m_commandOpCode;
            }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGattTimeoutNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGattTimeoutNotification();

                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            finally
            {
                if (!result) obj = null;
            }
            return result;
        }

        public override void GetBytes(out byte[] bytes)
        {
            // Create an empty array and update size during each insertion
            int size = 0;
            bytes = new byte[0];
            byte[] tmpBytes = null;
            m_commandOpCode.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
        }
    }
}
