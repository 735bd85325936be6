using System;
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Automatically generated class. Do not edit manually.
    ///
    /// Place the class in common.dll under RensaTor.
    /// </summary>
    [BelmeRixDongleCmd("060E")]
    public class BelmeRixEvtGattErrorNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Command for which response message event was sent
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_commandOpCode;

        /// <summary>
        /// Connection Handle of the Dongle device
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_connectionHandle;

        /// <summary>
        /// OpCode of the GATT procedure ignored
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixByte m_gattPduOpCodeIgnored;

        /// <summary>
        /// Handle of the attribute on which operation was performed
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_attributeHandle;

        /// <summary>
        /// Bluetooth specification error code of the error encountered
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixByte m_errorCode;

        public BelmeRixEvtGattErrorNotification(RensaTor.Common.Datatypes.BelmeRixWord commandOpCode, RensaTor.Common.Datatypes.BelmeRixWord connectionHandle, RensaTor.Common.Datatypes.BelmeRixByte gattPduOpCodeIgnored, RensaTor.Common.Datatypes.BelmeRixWord attributeHandle, RensaTor.Common.Datatypes.BelmeRixByte errorCode)
            :
            base("EVT_GATT_ERROR_NOTIFICATION", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_gattPduOpCodeIgnored = gattPduOpCodeIgnored;
            m_attributeHandle = attributeHandle;
            m_errorCode = errorCode;
        }

        BelmeRixEvtGattErrorNotification()
            :
            base("EVT_GATT_ERROR_NOTIFICATION", "GATT")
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

        /// <summary>
        /// Connection Handle of the Dongle device
        /// </summary>
        public new RensaTor.Common.Datatypes.BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        /// <summary>
        /// OpCode of the GATT procedure ignored
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixByte GattPduOpCodeIgnored
        {
            get
            {
                return m_gattPduOpCodeIgnored;
            }
        }

        /// <summary>
        /// Handle of the attribute on which operation was performed
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixWord AttributeHandle
        {
            get
            {
                return m_attributeHandle;
            }
        }

        /// <summary>
        /// Bluetooth specification error code of the error encountered
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixByte ErrorCode
        {
            get
            {
                return m_errorCode;
            }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixEvtGattErrorNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtGattErrorNotification();

                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_gattPduOpCodeIgnored);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixByte.Create(data, ref index, out obj.m_errorCode);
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
            m_connectionHandle.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_gattPduOpCodeIgnored.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_attributeHandle.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_errorCode.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
        }
    }
}
