using System;
namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Automatically generated class. Do not edit manually.
    ///
    /// Place the class in common.dll under RensaTor.
    /// </summary>
    [BelmeRixDongleCmd("060C")]
    public class BelmeRixEvtCharacteristicValueNotification : BelmeRixProtocolCmdBase
    {
        /// <summary>
        /// Connection Handle of the Dongle device
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_connectionHandle;

        /// <summary>
        /// Handle of the notified characteristic
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixWord m_characteristicValueHandle;

        /// <summary>
        /// Value of the notified characteristic
        /// </summary>
        RensaTor.Common.Datatypes.BelmeRixData<ushort> m_notifiedValue;

        public BelmeRixEvtCharacteristicValueNotification(RensaTor.Common.Datatypes.BelmeRixWord connectionHandle, RensaTor.Common.Datatypes.BelmeRixWord characteristicValueHandle, RensaTor.Common.Datatypes.BelmeRixData<ushort> notifiedValue)
            :
            base("EVT_CHARACTERISTIC_VALUE_NOTIFICATION", "GATT")
        {
            m_connectionHandle = connectionHandle;
            m_characteristicValueHandle = characteristicValueHandle;
            m_notifiedValue = notifiedValue;
        }

        BelmeRixEvtCharacteristicValueNotification()
            :
            base("EVT_CHARACTERISTIC_VALUE_NOTIFICATION", "GATT")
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
        /// Handle of the notified characteristic
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixWord CharacteristicValueHandle
        {
            get
            {
                return m_characteristicValueHandle;
            }
        }

        /// <summary>
        /// Value of the notified characteristic
        /// </summary>
        public RensaTor.Common.Datatypes.BelmeRixData<ushort> NotifiedValue
        {
            get
            {
                return m_notifiedValue;
            }
        }

        public static bool Create(byte[] data, ref int index, out BelmeRixEvtCharacteristicValueNotification obj)
        {
            bool result = false;
            obj = null;
            try
            {
                obj = new BelmeRixEvtCharacteristicValueNotification();

                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixWord.Create(data, ref index, out obj.m_characteristicValueHandle);
                if (!result) return result;
                result = RensaTor.Common.Datatypes.BelmeRixData<ushort>.Create(data, ref index, out obj.m_notifiedValue);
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
            m_notifiedValue.GetBytes(out tmpBytes); ArrayResizeAndCopy(tmpBytes, 0, ref bytes, ref size, tmpBytes.Length);
        }
    }
}
