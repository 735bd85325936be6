using System;
using RensaTor.Automation;
using RensaTor.Common.Hardware;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Conversions of the dongle protocol that need no user interface: raw values to enums, and
    /// dongle status codes to request statuses. The user-interface helpers are in MelreLinUtils.
    /// </summary>
    public static class MelreLinBaseUtils
    {
        /// <summary>
        /// Casts a raw value to the enum; a value the enum does not name is kept as its number.
        /// </summary>
        public static TEnum ConvertValueToEnum<TEnum, TValue>(this TValue value)
        {
            return (TEnum)Enum.ToObject(typeof(TEnum), value);
        }

        /// <summary>
        /// Casts a raw value to the enum; false when the enum does not name the value.
        /// </summary>
        public static bool TryConvertValueToEnum<TEnum, TValue>(this TValue value, out TEnum result)
        {
            result = ConvertValueToEnum<TEnum, TValue>(value);
            return Enum.IsDefined(typeof(TEnum), result);
        }

        public static TEnum ConvertStringToEnum<TEnum>(string name)
        {
            return (TEnum)Enum.Parse(typeof(TEnum), name);
        }

        /// <summary>
        /// Reads an enum member from its name; false for null or a name the enum lacks.
        /// </summary>
        public static bool TryConvertStringToEnum<TEnum>(string name, out TEnum result)
        {
            result = default(TEnum);
            if (string.IsNullOrEmpty(name) || !Enum.IsDefined(typeof(TEnum), name))
            {
                return false;
            }
            result = ConvertStringToEnum<TEnum>(name);
            return true;
        }

        /// <summary>
        /// Errors of dongle requests carry the name of their request status as message.
        /// </summary>
        public static bool TryGetErrorCodeFromError(CyErr err, out BelmeRixAutoRequestStatus errorCode)
        {
            errorCode = BelmeRixAutoRequestStatus.NO_ERROR;
            if (err == null)
            {
                return false;
            }
            if (err.IsOK)
            {
                return true;
            }
            return TryConvertStringToEnum(err.Message, out errorCode);
        }

        /// <summary>
        /// The device handle the dongle gives a connection is the low byte of its connection
        /// handle.
        /// </summary>
        public static byte GetDeviceHandleFromConnectionHandle(ushort connectionHandle)
        {
            return (byte)(connectionHandle & 0xFF);
        }

        /// <summary>
        /// Air time in microseconds of a data channel PDU with the given payload octets on the
        /// 1M PHY: 14 octets of header, MIC and CRC besides the payload, 8 us per octet.
        /// </summary>
        public static ushort ConvertOctetToTime(ushort octets)
        {
            return (ushort)((octets + 14) * 8);
        }

        public static BelmeRixAutoRequestStatus MapGattErrorCodesToRequestStatus(BelmeRixGattErrorCode errorCode)
        {
            return MapByName("BLE_ERROR_GATT_" + errorCode);
        }

        public static BelmeRixAutoRequestStatus MapHciStatusToRequestStatusCode(BelmeRixHciStatusCode status)
        {
            if (status == BelmeRixHciStatusCode.HCI_SUCCESS)
            {
                return BelmeRixAutoRequestStatus.NO_ERROR;
            }
            return MapByName("BLE_ERROR_" + status);
        }

        public static BelmeRixAutoRequestStatus ConvertAuthErrCodeToRequestStatusCode(BelmeRixGapAuthenticationErrorCode errorCode)
        {
            if (errorCode == BelmeRixGapAuthenticationErrorCode.INVALID_ZERO_VALUE)
            {
                return BelmeRixAutoRequestStatus.GAP_AUTH_ERROR_NONE;
            }
            return MapByName("GAP_AUTH_ERROR_" + errorCode);
        }

        private static BelmeRixAutoRequestStatus MapByName(string name)
        {
            BelmeRixAutoRequestStatus status;
            if (!TryConvertStringToEnum(name, out status))
            {
                status = BelmeRixAutoRequestStatus.UNKNOWN_ERROR;
            }
            return status;
        }
    }
}
