using System;
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Automatically generated class. Do not edit manually.
    ///
    /// Place the class in common.dll under RensaTor.
    /// </summary>
    [BelmeRixDongleCmd("0609")]
    public class BelmeRixEvtReadMultipleCharacteristicsValueRsp : BelmeRixProtocolCmdBase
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
        /// Values read from the characteristics
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixData<ushort> m_value;

        public BelmeRixEvtReadMultipleCharacteristicsValueRsp(RensaTor.Common.Datatypes.BelmeRixWord commandOpCode, RensaTor.Common.Datatypes.BelmeRixWord connectionHandle, RensaTor.Common.Datatypes.BelmeRixData<ushort> value)
            :
            base("EVT_READ_MULTIPLE_CHARACTERISTIC_VALUES_RESPONSE", "GATT")
        {
            m_commandOpCode = commandOpCode;
            m_connectionHandle = connectionHandle;
            m_value = value;
        }

        BelmeRixEvtReadMultipleCharacteristicsValueRsp()
            :
            base("EVT_READ_MULTIPLE_CHARACTERISTIC_VALUES_RESPONSE", "GATT")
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
        /// Values read from the characteristics
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixData<ushort> Value
        {
            get
            {
                return m_value;
            }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixEvtReadMultipleCharacteristicsValueRsp obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtReadMultipleCharacteristicsValueRsp();

                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_commandOpCode);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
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
            m_value.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
        }
    }
}
