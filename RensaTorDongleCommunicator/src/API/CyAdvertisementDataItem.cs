/*
 * Turns one element of an advertisement payload into a typed item. Create hands the buffer and the
 * shared index to BelmeRixData<byte>.Create. It then treats the first byte of the returned block
 * as the AD type and copies the remaining bytes into Data. The constants give the AD type codes
 * that callers can compare against Type.
 */
using RensaTor.Common.Datatypes;
using System;
using System.Collections.Generic;

namespace RensaTor.DongleCommunicator.API
{
    public class CyAdvertisementDataItem
    {
        #region AD Type Constants
        public const byte FLAGS = 0x01;

        public const byte INCOMPLETE_16_BIT_SERVICE_UUID = 0x02;

        public const byte COMPLETE_16_BIT_SERVICE_UUID = 0x03;

        public const byte INCOMPLETE_32_BIT_SERVICE_UUID = 0x04;

        public const byte COMPLETE_32_BIT_SERVICE_UUID = 0x05;

        public const byte INCOMPLETE_128_BIT_SERVICE_UUID = 0x06;
        
        public const byte COMPLETE_128_BIT_SERVICE_UUID = 0x07;

        public const byte SHORTENED_LOCAL_NAME = 0x08;

        public const byte COMPLETE_LOCAL_NAME = 0x09;

        public const byte TX_POWER_LEVEL = 0x0A;

        public const byte DEVICE_ID = 0x10;

        public const byte SLAVE_CONNECTION_INTERVAL_RANGE = 0x12;

        public const byte SERVICE_SOLICITATION_16_BIT_UUID = 0x14;

        public const byte SERVICE_SOLICITATION_32_BIT_UUID = 0x1F;

        public const byte SERVICE_SOLICITATION_128_BIT_UUID = 0x15;

        public const byte SERVICE_DATA_16_BIT_UUID = 0x16;

        public const byte SERVICE_DATA_32_BIT_UUID = 0x20;

        public const byte SERVICE_DATA_128_BIT_UUID = 0x21;

        public const byte PUBLIC_TARGET_ADDRESS = 0x17;

        public const byte RANDOM_ADDRESS = 0x18;

        public const byte APPEARANCE = 0x19;

        public const byte ADVERTISING_INTERVAL = 0x1A;

        public const byte LE_BLUETOOTH_DEVICE_ADDRESS = 0x1B;

        public const byte LE_ROLE = 0x1C;

        public const byte URI = 0x24;

        public const byte MANUFACTURER_SPECIFIC_DATA = 0xFF;
        #endregion AD Type Constants

        #region Private Constants
        private const int ADV_DATA_TYPE_FIELD_INDEX = 0;

        private const int ADV_DATA_FIELD_START_INDEX = 1;
        #endregion Private Constants

        #region Properties
        public int Type { get; private set; }

        public int Length { get; private set; }

        public List<byte> Data { get; private set; }
        #endregion Properties

        #region Internals
        /// <summary>
        /// Returns false and sets item to null on any failure, including an exception during
        /// parsing. The index is passed by ref, so the caller's position advances by whatever
        /// BelmeRixData&lt;byte&gt;.Create consumed.
        /// </summary>
        internal static bool Create(byte[] data, ref int index, out CyAdvertisementDataItem item)
        {
            bool success = false;
            item = new CyAdvertisementDataItem();
            try
            {
                // Create items dynamic object
                BelmeRixData<byte> results = null;
                success = BelmeRixData<byte>.Create(data, ref index, ref results);
                if(!success)
                    return success;

                // Setup produced item
                item.Length = results.Data.Length;
                // An empty block makes this index read throw, and the catch turns that into a
                // false result.
                item.Type = results.Data[ADV_DATA_TYPE_FIELD_INDEX];
                item.Data = new List<byte>();
                for(int i = 1; i < results.DataLength; ++i)
                    item.Data.Add(results.Data[i]);

                // Indicate success.
                success = true;
            }
            catch(Exception)
            {
                // Any exception, such as an out-of-range read on a short block, is reported as
                // failure instead of propagating.
                success = false;
            }
            finally
            {
                // Destroy item if creation failed.
                if(!success)
                    item = null;
            }

            // Return success state
            return success;
        }
        #endregion Internals
    }
}
