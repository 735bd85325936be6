using System;
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Automatically generated class. Do not edit manually.
    ///
    /// Place the class in common.dll under RensaTor.
    /// </summary>
    [BelmeRixDongleCmd("060D")]
    public class BelmeRixEvtCharacteristicValueIndication : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Connection Handle of the Dongle device
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_connectionHandle;

        /// <summary>
        /// Handle of the indicated characteristic
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_characteristicValueHandle;

        /// <summary>
        /// Status of confirmation for indication
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_status;

        /// <summary>
        /// Value of the indicated characteristic
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixData<ushort> m_indicatedValue;

        public BelmeRixEvtCharacteristicValueIndication(RensaTor.Common.Datatypes.BelmeRixWord connectionHandle, RensaTor.Common.Datatypes.BelmeRixWord characteristicValueHandle, RensaTor.Common.Datatypes.BelmeRixWord status, RensaTor.Common.Datatypes.BelmeRixData<ushort> indicatedValue)
            :
            base("EVT_CHARACTERISTIC_VALUE_INDICATION", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_characteristicValueHandle = characteristicValueHandle;
            m_status = status;
            m_indicatedValue = indicatedValue;
        }

        BelmeRixEvtCharacteristicValueIndication()
            :
            base("EVT_CHARACTERISTIC_VALUE_INDICATION", "GATT")
        {
        }

        /// <summary>
        /// Connection Handle of the Dongle device
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixWord ConnectionHandle
        {
            get
            {
                return m_connectionHandle;
            }
        }

        /// <summary>
        /// Handle of the indicated characteristic
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixWord CharacteristicValueHandle
        {
            get
            {
                return m_characteristicValueHandle;
            }
        }

        /// <summary>
        /// Status of confirmation for indication
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixWord Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// Value of the indicated characteristic
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixData<ushort> IndicatedValue
        {
            get
            {
                return m_indicatedValue;
            }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCharacteristicValueIndication obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtCharacteristicValueIndication();

                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_characteristicValueHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_status);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixData<ushort>.Create(data, ref index, out obj.m_indicatedValue);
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
            m_connectionHandle.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_characteristicValueHandle.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_status.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
            m_indicatedValue.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
        }
    }
}
