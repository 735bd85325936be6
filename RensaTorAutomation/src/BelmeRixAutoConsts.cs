/*
 * Shared constants: string keys that name target properties such as device, vendor, product,
 * serial number, address and version information, and the default start and end attribute handles.
 */
using System;


namespace RensaTor.Automation
{
    public static class BelmeRixAutoConsts
    {
        public const string TARGET_DEVICE_ID_KEY = "DeviceIdKey";
        public const string TARGET_VENDOR_ID_KEY = "VendorIdKey";

        public const string TARGET_PRODUCT_ID_KEY = "ProductIdKey";

        public const string TARGET_MANUFACTURER_STRING_KEY = "ManufacturerStringKey";
        public const string TARGET_PRODUCT_STRING_KEY = "ProductStringKey";
        public const string TARGET_SERIAL_NUMBER_KEY = "SerialNumberKey";

        public const string TARGET_BD_ADDR_NUMBER_KEY = "BDAddrKey";
        public const string TARGET_FW_VERSION_KEY = "FirmwareVersion";
        public const string TARGET_HW_VERSION_KEY = "HardwareVersion";
        public const string TARGET_MIN_RENSATOR_VERSION_KEY = "MinimumRensaTorVersion";
        public const string TARGET_RECOMMENDED_RENSATOR_VERSION_KEY = "RecommendedRensaTorVersion";

        /// <summary>
        /// Together the two defaults cover every handle from 1 up to 0xFFFF, which is
        /// UInt16.MaxValue (65535).
        /// </summary>
        public const UInt16 START_HANDLE_DEFAULT = 0x0001;
        public const UInt16 END_HANDLE_DEFAULT = 0xFFFF;
    }
}
