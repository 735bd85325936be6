using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using Microsoft.Win32;
using NorleNo.Common.Base;
using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.Common
{
    /// <summary>
    /// This class provides utility for handling common activities related to RensaTor and BLE.
    /// Include methods like data conversion from object to string and vice-versa.
    /// </summary>
    public static class MelreLinUtils
    {
        /// <summary>
        /// Contant defines the verb to be used to launch a program with explicit user selection of the "Open with" program..
        /// </summary>
        private const string OPEN_AS_VERB = "openas";

        /// <summary>
        /// Constant defining the Windows Explorer program name
        /// </summary>
        const string OPEN_EXPLORER = "explorer.exe";

        /// <summary>
        /// Contant defines the Format for a command line to select a file in Windows Explorer.
        /// </summary>
        const string SELECT_FILE_IN_EXPLORER = "/select,";

        ///<summary> Sets the value of the UUID of the primary service to 0x2800."/> </summary>
        public const ushort UUID_PRIMARY_SERVICE = 0x2800; // GATT UUID for primary service

        ///<summary> Sets the value of the UUID of the secondary service to 0x2801."/> </summary>
        public const ushort UUID_SECONDARY_SERVICE = 0x2801; // GATT UUID for secondary service

        ///<summary> Sets the value of the UUID of the include to 0x2802."/> </summary>
        public const ushort UUID_INCLUDE = 0x2802; // GATT UUID for include

        ///<summary> Sets the value of the UUID of the characterisitc to 0x2803."/> </summary>
        public const ushort UUID_CHARACTERISTIC = 0x2803; // GATT UUID for characteristic

        ///<summary> Sets the value of the UUID of the extended properties to 0x2900."/> </summary>
        public const ushort UUID_CHAR_EXT_PROPERTIES = 0x2900; // UUID for extended properties

        ///<summary> Sets the value of the UUID of the characterisitc user description to 0x2901."/> </summary>
        public const ushort UUID_CHAR_USER_DESC = 0x2901; // UUID for characteristic user description

        ///<summary> Provides the client characteristic configuration descriptor uuid of the 16 bit length."/> </summary>
        public static readonly IBelmeRixAutoUUID UUID_CLIENT_CHAR_CONFIG_DESC = new BelmeRixUUID(0x2902); // UUID for client characteristic configuration

        ///<summary> Sets the value of the UUID of the service characterisitc configuration to 0x2903."/> </summary>
        public const ushort UUID_SERVER_CHAR_CONFIG_DESC = 0x2903; // UUID for server characteristic configuration

        ///<summary> Sets the value of the UUID of the characterisitc format to 0x2904."/> </summary>
        public const ushort UUID_CHAR_FORMAT_DESC = 0x2904; // UUID for client Characteristic Format Descriptor

        ///<summary> Sets the value of the UUID of the characterisitc client config aggregate format to 0x2905."/> </summary>
        public const ushort UUID_CLIENT_CHAR_CONFIG_AGGR_FORMAT_DESC = 0x2905; // UUID for client Characteristic Aggregate Format Descriptor

        ///<summary> Sets the value of the UUID of the service changed characterisitc to 0x2a05."/> </summary>
        public const ushort UUID_SERVICE_CHANGED_CHARACTERISITC = 0x2a05; // Service Changed UUID

        /// <summary> Provides advertising minimum interval range in ms to 3.75ms."/> </summary>
        public const ushort ADVERTISING_INTERVAL_RANGE_MIN = 6; // 3.75 ms

        /// <summary> Provides advertising maximum interval range in ms to 2000ms."/> </summary>
        public const ushort ADVERTISING_INTERVAL_RANGE_MAX = 3200; // 2000 ms

        /// <summary> Provides advertising interval multiplier to 0.625d."/> </summary>
        public const double ADVERTISING_INTERVAL_MULTIPLIER = 0.625d; // ms to conn interval multipler

        /// <summary> Provides connection minimum interval range in ms to 7.5ms."/> </summary>
        public const ushort CONNECTION_INTERVAL_MIN_RANGE_MIN = 6; // 7.5 ms

        /// <summary> Provides connection minimum interval range in ms to 4000ms."/> </summary>
        public const ushort CONNECTION_INTERVAL_MIN_RANGE_MAX = 3200; // 4000 ms

        /// <summary> Provides connection minimum interval multiplier of 1.25d."/> </summary>
        public const double CONNECTION_INTERVAL_MIN_MULTIPLIER = 1.25d; // ms to conn interval multipler

        /// <summary> Provides connection maximum interval range in ms to 7.5ms."/> </summary>
        public const ushort CONNECTION_INTERVAL_MAX_RANGE_MIN = 6; // 7.5 ms

        /// <summary> Provides connection maximum interval range in ms to 4000ms."/> </summary>
        public const ushort CONNECTION_INTERVAL_MAX_RANGE_MAX = 3200; // 4000 ms

        /// <summary> Provides connection maximum interval multiplier of 1.25d."/> </summary>
        public const double CONNECTION_INTERVAL_MAX_MULTIPLIER = 1.25d; // ms to conn interval multipler

        /// <summary> Provides connection minimum latency as 0 ms."/> </summary>
        public const ushort CONNECTION_LATENCY_MIN = 0;  // 0 ms

        /// <summary> Provides connection Maximum latency as 499ms."/> </summary>
        public const ushort CONNECTION_LATENCY_MAX = 499; // 499 ms

        /// <summary> Provides connection supervision minimum timeout interval range in ms to 100ms."/> </summary>
        public const ushort CONNECTION_SUPERVISION_TIMEOUT_MIN = 10; // 100 ms

        /// <summary> Provides connectionsupervision maximum timeout interval range in ms to 32000ms."/>. </summary>
        public const ushort CONNECTION_SUPERVISION_TIMEOUT_MAX = 3200; // 32000 ms

        /// <summary> Provides connection supervision timeout multiplier of 10 ms."/> </summary>
        public const double CONNECTION_SUPERVISION_TIMEOUT_MULTIPLIER = 10.0d; // ms to supervision timeout multipler

        /// <summary> Provides connection minimum connection event minimum length with value of 0ms."/> </summary>
        public const ushort CONNECTION_MIN_CE_LENGTH_RANGE_MIN = 0; // 0 ms

        /// <summary> Provides connection minimum connection event maximum length with value of 40959.375ms."/> </summary>
        public const ushort CONNECTION_MIN_CE_LENGTH_RANGE_MAX = 65535; // 40959.375 ms

        /// <summary> Provides connection minimum connection event multiplier interval value of 0.625ms."/> </summary>
        public const double CONNECTION_MIN_CE_LENGTH_MULTIPLIER = 0.625d; // ms to conn event length multiplier

        /// <summary> Provides CE length result minimum length measured in units of 0.625ms."/> </summary>
        public const ushort CONNECTION_MAX_CE_LENGTH_RANGE_MIN = 0; // 0 ms

        /// <summary> Provides connection maximum connection event maximum length with value of 40959.375ms."/> </summary>
        public const ushort CONNECTION_MAX_CE_LENGTH_RANGE_MAX = 65535; // 40959.375 ms

        /// <summary> Provides connection maximum connection event multiplier interval value of 0.625ms ."/> </summary>
        public const double CONNECTION_MAX_CE_LENGTH_MULTIPLIER = 0.625d; // ms to conn event length multiplier

        /// <summary> Provides scaninterval minimum length measured in Units of 0.625ms."/> </summary>
        public const ushort SCAN_INTERVAL_MIN = 4; // 2.5ms

        /// <summary> Provides scan interval maximum length of 10.24s."/> </summary>
        public const ushort SCAN_INTERVAL_MAX = 16384; // 10.24s

        /// <summary> Provides scaninterval multiplier value of 0.625ms."/> </summary>
        public const double SCAN_INTERVAL_MULTIPLIER = 0.625d; // ms to mult param

        /// <summary> Provides scanwindow minimum length Measuredd in Units of 0.625ms."/> </summary>
        public const ushort SCAN_WINDOW_MIN = 4; // 2.5ms

        /// <summary> Provides scan WINDOW Maximum length of 10.24s."/> </summary>
        public const ushort SCAN_WINDOW_MAX = 16384; // 10.24s

        /// <summary> Provides SCAN_WINDOW multiplier value of 0.625ms."/> </summary>
        public const double SCAN_WINDOW_MULTIPLIER = 0.625d; // ms to mult param

        /// <summary> Provides SCAN_TIMEOUT Minimum length of zero."/> </summary>
        public const ushort SCAN_TIMEOUT_MIN = 0; // zero timeout

        /// <summary> Provides SCAN_TIMEOUT Maximum length of 65535."/> </summary>
        public const ushort SCAN_TIMEOUT_MAX = 65535;

        /// <summary> Provides scantimeout multiplier value of 1."/> </summary>
        public const double SCAN_TIMEOUT_MULTIPLIER = 1.0d;

        /// <summary> Provides unknown connection handle to 65535."/> </summary>
        public const ushort UNKOWN_CONNECTION_HANDLE = 65535;

        /// <summary> Represents the string length for the 16 bit UUID."/> </summary>
        public const int UUID_16BIT_STRING_LENGTH = 4;

        /// <summary> Represents the string length for the 32 bit UUID."/> </summary>
        public const int UUID_32BIT_STRING_LENGTH = 8;

        /// <summary> Represents the string length for the 128 bit UUID."/> </summary>
        public const int UUID_128BIT_STRING_LENGTH = 32;

        /// <summary> Represents the split bytes character split value to ':'."/> </summary>
        public const char DEFAULT_RAW_BYTES_SPLIT_CHAR = ':';

        /// <summary> Represents the parameter character split value to ','."/> </summary>
        public const char DEFAULT_PARAMS_SPLIT_CHAR = ',';

        /// <summary> Represents the pass key not being input by the user."/> </summary>
        public const uint DEFAULT_PASSKEY = 0x00000000;

        /// <summary> Provides GAP security level mask of 15."/> </summary>
        public const byte SECURITY_LEVEL_MASK = 0x0F;

        /// <summary> Provides GAP SECURITY mode mask of 240."/> </summary>
        public const byte SECURITY_MODE_MASK = 0xF0;

        /// <summary> Represents the invalid PSM for the L2CAP connection oriented channels."/> </summary>
        public const ushort L2CAP_INVALID_PSM = 0x00;

        /// <summary> Represents the bitmask for the 48 bit BD ADDR value."/> </summary>
        public const UInt64 PRIVATE_ADDR_TYPE_IDENTIFIER_MASK = 0x0000c00000000000;

        /// <summary> Represents the 46 bit shifting value for BD ADDR value."/> </summary>
        public const int PRIVATE_ADDR_TYPE_FIELD_SHIFT_VALUE = 46;

        /// <summary> Represents the resolvable random address."/> </summary>
        public const UInt64 PRIVATE_RESOLVABLE_RANDOM_ADDR_MASK = 0x01;

        /// <summary> Represents The non resolvable random address."/> </summary>
        public const UInt64 PRIVATE_NON_RESOLVABLE_RANDOM_ADDR_MASK = 0x00;

        /// <summary> Represents The static random address."/> </summary>
        public const UInt64 PRIVATE_STATIC_RANDOM_ADDR_MASK = 0x03;

        /// <summary> Represents The long term key length value of 16."/> </summary>
        public const int LTK_KEY_LENGTH = 16;

        /// <summary> Represents The Mid key length value of 10."/> </summary>
        public const int MID_INFO_KEY_LENGTH = 10;


        /// <summary> Represents The identity address length value of 7."/> </summary>
        public const int ID_ADDR_LENGTH = 07;

        /// <summary> Represents The client signing resolved key length value of 16."/> </summary>
        public const int CSRK_KEY_LENGTH = 16;

        /// <summary> Represents The end of string character (i.e '\0')."/> </summary>
        private const char END_OF_STR_CHAR = '\0';

        /// <summary>Gets the enum with description as dictionary.</summary>
        /// <typeparam name="T"> Declares type parameter.</typeparam>
        /// <returns> The returned value.</returns>
        public static Dictionary<string, T> GetEnumWithDescriptionAsDictionary<T>()
        {
            // Dictionary.Add throws on duplicate keys, so two enum members with the same
            // Description make this method fail.
            Dictionary<string, T> enumValues = new Dictionary<string, T>();

            FieldInfo[] fi = typeof(T).GetFields();
            foreach (FieldInfo field in fi)
            {
                // Only enum members that carry a Description attribute are returned; members
                // without one are left out of the dictionary.
                if (field.IsLiteral && field.IsDefined(typeof(DescriptionAttribute), false))
                {
                    DescriptionAttribute descAttr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    enumValues.Add(descAttr.Description, (T)Enum.Parse(typeof(T), field.Name));
                }
            }
            return enumValues;
        }

        /// <summary>Gets the enum with value description.</summary>
        /// <typeparam name="T"> Declares type parameter.</typeparam>
        /// <param name="parameter"> The input parameter.</param>
        /// <returns> The returned value.</returns>
        public static string GetEnumValueDescription<T>(this T parameter)
        {
            // When no member with a Description matches the value, the result is an empty string
            // rather than the enum name.
            string ret = string.Empty;

            FieldInfo[] fi = typeof(T).GetFields();
            foreach (FieldInfo field in fi)
            {
                if (field.IsLiteral && field.IsDefined(typeof(DescriptionAttribute), false))
                {
                    DescriptionAttribute descAttr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    // Each candidate member is parsed back by name, so an aliased value returns
                    // the description of the first matching field in declaration order.
                    if (((T)Enum.Parse(typeof(T), field.Name)).Equals(parameter))
                    {
                        ret = descAttr.Description;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>Gets the uUID bytes.</summary>
        /// <param name="uuid">The input UUID.</param>
        /// <returns>Rreturns the byte array of the given UUID.</returns>
        public static byte[] GetUUIDBytes(IBelmeRixAutoUUID uuid)
        {
            if (uuid == null)
            {
                return new byte[0];
            }

            // 16- and 32-bit UUIDs come out in machine byte order from BitConverter, little-endian
            // on Windows; for example, 0x2902 gives {0x02, 0x29}.
            if (uuid.IsUUID16Valid)
            {
                return BitConverter.GetBytes(uuid.UUID16);
            }

            if (uuid.IsUUID32Valid)
            {
                return BitConverter.GetBytes(uuid.UUID32);
            }

            // When neither short form is valid, the 128-bit array is returned as held, with no
            // copy made here.
            return uuid.UUID128;
        }

        /// <summary>Converts the bytes to uUID.</summary>
        /// <param name="uuidBytes">The uUID bytes.</param>
        /// <returns>Returns UUID based on the specified bytes.</returns>
        public static BelmeRixUUID ConvertBytesToUUID(byte[] uuidBytes)
        {
            BelmeRixUUID uuid = null;
            try
            {
                if (uuidBytes != null && uuidBytes.Length > 0)
                {
                    byte[] buffer;
                    // A 1- or 2-byte input is zero-padded into a ushort; for example, {0x0A} gives
                    // 0x000A.
                    if (uuidBytes.Length <= 2)
                    {
                        buffer = BitConverter.GetBytes((UInt16)0);
                        for (int indx = 0; indx < uuidBytes.Length; indx++)
                        {
                            buffer[indx] = uuidBytes[indx];
                        }
                        uuid = new BelmeRixUUID(BitConverter.ToUInt16(buffer, 0));
                    }
                    else if (uuidBytes.Length <= 4)
                    {
                        buffer = BitConverter.GetBytes((UInt32)0);
                        for (int indx = 0; indx < uuidBytes.Length; indx++)
                        {
                            buffer[indx] = uuidBytes[indx];
                        }
                        uuid = new BelmeRixUUID(BitConverter.ToUInt32(buffer, 0));
                    }
                    else if (uuidBytes.Length == 16)
                    {
                        uuid = new BelmeRixUUID(uuidBytes);
                    }
                    else
                    {
                        uuid = null;
                    }
                }
            }
            catch (Exception)
            {
                uuid = null;
            }

            return uuid;
        }

        /// <summary>Convert incoming array of bytes (in ASCII) to UTF-8 formatted string.</summary>
        /// <param name="data">Array of bytes containing data to be received</param>
        /// <returns>Converted string from input byte array.</returns>
        public static string ConvertBytesToAsciiString(byte[] data)
        {
            string convertedStr = string.Empty;
            if (data != null)
            {
                convertedStr = Encoding.UTF8.GetString(data, 0, data.Length);
                // Trailing NUL padding from fixed-length attribute values is stripped. Embedded
                // NULs are kept.
                convertedStr = convertedStr.TrimEnd(new char[] { END_OF_STR_CHAR });
            }
            return convertedStr;
        }

        /// <summary>Converts the bytes to unicode string.</summary>
        /// <param name="data">Array of bytes containing data to be received</param>
        /// <returns> Converted string from input byte array.</returns>
        public static string ConvertBytesToUnicodeString(byte[] data)
        {
            string convertedStr = string.Empty;
            if (data != null)
            {
                convertedStr = Encoding.Unicode.GetString(data);
            }
            return convertedStr;
        }

        /// <summary>Safes the update UI.</summary>
        /// <param name="delegateMethod">The delegate method.</param>
        public static void SafeUpdateUI(Action delegateMethod)
        {
            CyApp app = CyApp.GetCurrentApp();

            if (app != null && app.InvokeRequired)
            {
                // EndInvoke blocks the caller until the UI thread has run the delegate, so this
                // call is synchronous. Calling it while the UI thread waits on this thread would
                // deadlock.
                IAsyncResult invoke = app.BeginInvoke(delegateMethod);
                app.EndInvoke(invoke);
            }
            else
            {
                // With no current app, or when already on the UI thread, the delegate runs
                // directly on the calling thread.
                delegateMethod();
            }
        }

        /// <summary> Asynchronously Safe Updates the UI </summary>
        /// <param name="delegateMethod">The delegate method.</param>
        public static void SafeUpdateUIAsync(Action delegateMethod)
        {
            CyApp app = CyApp.GetCurrentApp();
            // Unlike SafeUpdateUI, there is no null check here, so this requires a current app.
            if (app.InvokeRequired)
            {
                // The IAsyncResult is discarded and the caller does not wait, so exceptions from
                // the delegate do not reach the caller.
                app.BeginInvoke(delegateMethod);
            }
            else
            {
                delegateMethod();
            }
        }

        /// <summary> Gets the raw data bytes as string.</summary>
        /// <param name="data">The data.</param>
        /// <param name="splitChar">The split character.</param>
        /// <returns> Returns the raw data bytes as string with the specified delimiter.</returns>
        public static string GetRawDataBytesAsString(byte[] data, char splitChar = END_OF_STR_CHAR)
        {
            string ret = string.Empty;

            StringBuilder sb = new StringBuilder();
            // Passing '\0' as the split character means no separator; for example, {0x01, 0xAB}
            // gives "01AB" rather than "01:AB".
            string toAppend = splitChar.Equals(END_OF_STR_CHAR) ? string.Empty : char.ToString(splitChar);
            // A null data array throws here; an empty array gives an empty string.
            foreach (byte b in data)
            {
                sb.Append(string.Format("{0:X2}{1}", b, toAppend));
            }
            // This removes only the separator after the last byte, because the hex digits can
            // never equal the split character.
            ret = sb.ToString().TrimEnd(new char[] { splitChar });

            return ret;
        }

        /// <summary>Tries to get security level fomr security value.</summary>
        /// <param name="securityValue">The security value.</param>
        /// <param name="level">Contains the security level on return.</param>
        /// <returns>Returns true if success.</returns>
        public static bool TryGetSecurityLevelFromSecurityValue(byte securityValue, out BelmeRixAutoSecurityLevel level)
        {
            // The low nibble holds the level and the high nibble holds the mode; for example, 0x12
            // gives level 0x02 and mode 0x10.
            byte securityLevel = (byte)(securityValue & SECURITY_LEVEL_MASK);
            return MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoSecurityLevel, byte>(securityLevel, out level);
        }

        /// <summary>Tries to get security mode from security value.</summary>
        /// <param name="securityValue">The security value.</param>
        /// <param name="mode">Contains the security mode on return.</param>
        /// <returns>Returns true if success.</returns>
        public static bool TryGetSecurityModeFromSecurityValue(byte securityValue, out BelmeRixAutoSecurityMode mode)
        {
            byte securityMode = (byte)(securityValue & SECURITY_MODE_MASK);
            return MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoSecurityMode, byte>(securityMode, out mode);
        }

        /// <summary>Gets the security value.</summary>
        /// <param name="mode">The mode.</param>
        /// <param name="level">The level.</param>
        /// <returns>Rreturns the security value for the specified mode and level.</returns>
        public static byte GetSecurityValue(BelmeRixAutoSecurityMode mode, BelmeRixAutoSecurityLevel level)
        {
            // This is the inverse of the two Try methods above, valid while the enum values stay
            // inside their own nibbles.
            return (byte)((byte)mode | (byte)level);
        }

        /// <summary>Tries to convert data byte string to raw bytes.</summary>
        /// <param name="byteString">The byte string.</param>
        /// <param name="splitChar">The split character.</param>
        /// <param name="rawBytes">Contains the raw bytes on return.</param>
        /// <returns>Returns true if success.</returns>
        public static bool TryConvertDataByteStringToRawBytes(string byteString, char splitChar, out byte[] rawBytes)
        {
            bool ret = true;
            rawBytes = new byte[0];
            // Null or empty input counts as success and yields an empty array, not null.
            if (!string.IsNullOrEmpty(byteString))
            {
                try
                {
                    string[] strArray = byteString.Trim().Split(new char[] { splitChar }, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray != null)
                    {
                        List<byte> bytes = new List<byte>();
                        foreach (string byteVal in strArray)
                        {
                            // Every token must be hex that fits in a byte; "1FF" or "zz" sends
                            // control to the catch block.
                            bytes.Add(byte.Parse(byteVal, System.Globalization.NumberStyles.HexNumber));
                        }
                        rawBytes = bytes.ToArray();
                    }
                    ret = true;
                }
                catch (Exception)
                {
                    ret = false;
                    // On failure, rawBytes is null rather than empty, so callers must check the
                    // return value before using it.
                    rawBytes = null;
                }
            }

            return ret;
        }

        /// <summary>Tries to convert string to uUID.</summary>
        /// <param name="input">The input.</param>
        /// <param name="uuid">Contains the UUID on return.</param>
        /// <returns>Returns true if success.</returns>
        public static bool TryConvertStringToUUID(string input, out BelmeRixUUID uuid)
        {
            // A null input throws at the first Trim call rather than returning false.
            bool ret = false;

            string inputBytes = input.Trim().TrimStart(new char[] { '{', '(' });
            inputBytes = inputBytes.TrimEnd(new char[] { '}', ')' });

            if (inputBytes.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                inputBytes = inputBytes.Substring(2);
            }

            int indx = -1;
            // The dashes of the canonical GUID form are removed so that a 36-character GUID
            // reduces to 32 hex digits.
            while ((indx = inputBytes.IndexOf('-')) >= 0)
            {
                inputBytes = inputBytes.Remove(indx, 1);
            }

            // Check if the length is consistent with 16-bit UUID
            int inputLength = inputBytes.Length;
            uuid = null;
            try
            {
                // Up to 4 hex digits parse as a 16-bit UUID and up to 8 as a 32-bit UUID; lengths
                // 9 to 31, or above 32, return false with a null uuid.
                if (inputLength <= UUID_16BIT_STRING_LENGTH)
                {
                    // An empty string, such as "0x" or "{}", fails to parse and is caught below.
                    UInt16 uuid16 = UInt16.Parse(inputBytes, System.Globalization.NumberStyles.HexNumber);
                    uuid = new BelmeRixUUID(uuid16);
                    ret = true;
                }
                else if (inputLength <= UUID_32BIT_STRING_LENGTH)
                {
                    UInt32 uuid32 = UInt32.Parse(inputBytes, System.Globalization.NumberStyles.HexNumber);
                    uuid = new BelmeRixUUID(uuid32);
                    ret = true;
                }
                else if (inputLength == UUID_128BIT_STRING_LENGTH)
                {
                    // The 32-digit string is split into byte pairs only so that the byte-string
                    // parser can be reused; the bytes keep the order they were typed in.
                    inputBytes = Regex.Replace(inputBytes, @"(" + DEFAULT_RAW_BYTES_SPLIT_CHAR + "{1})", "");
                    inputBytes = Regex.Replace(inputBytes, @"(.{2})", @"$1" + DEFAULT_RAW_BYTES_SPLIT_CHAR);
                    inputBytes = inputBytes.TrimEnd(new char[] { DEFAULT_RAW_BYTES_SPLIT_CHAR });
                    byte[] uuidBytes;
                    ret = TryConvertDataByteStringToRawBytes(inputBytes, DEFAULT_RAW_BYTES_SPLIT_CHAR, out uuidBytes);
                    if (ret)
                    {
                        uuid = new BelmeRixUUID(uuidBytes);
                    }
                }
            }
            catch (Exception)
            {
                uuid = null;
                ret = false;
            }

            return ret;
        }

    public static void PopulateComboBoxFromDictionary<T>(ComboBox cb, Dictionary<string, T> src)
        {
            // BindingSource over a Dictionary yields KeyValuePair items, so the display member is
            // the description key and the value member is the enum value.
            cb.DataSource = new BindingSource(src, null);
            cb.DisplayMember = "Key";
            cb.ValueMember = "Value";
        }
        public static void SetComboBoxValue(ComboBox cb, object value)
        {
            // This matches against ValueMember, so the value must be of the same type T as the
            // bound dictionary values.
            cb.SelectedValue = value;
        }

        /// <summary>Gets the combo box value.</summary>
        /// <typeparam name="T"> Declares type parameter.</typeparam>
        /// <param name="cb"> The combo box.</param>
        /// <returns> The returned value.</returns>
        public static T GetComboBoxValue<T>(ComboBox cb)
        {
            if (cb.SelectedItem != null)
            {
                // This cast assumes the combo was filled by PopulateComboBoxFromDictionary with
                // the same T; any other item type throws InvalidCastException.
                return ((KeyValuePair<string, T>)cb.SelectedItem).Value;
            }
            return default(T);
        }

        /// <summary>Opens the file.
        /// 1. If the file is executable, it will be launched with the executing assembly's working directory or working directory or folder of the executable, if working directory is not defined
        /// 2. If the executable is a document, the associated Windows application such as MS-PowerPoint will be launched.
        /// </summary>
        /// <param name="path">The file name.</param>
        public static void OpenFile(string path)
        {
            CyErr err = OpenFileInExternalApp(path);
            if (err.IsNotOk)
            {
                // The message receives only the file name as its source, while the full path fills
                // the summary text.
                cmn.ErrorOpeningFile(CyApp.GetCurrentApp().MessageManager, Path.GetFileName(path), path);
            }
        }

        /// <summary>Open a program or a document in associated application in Windows, without waiting for the process to exit.
        /// Differs from <see cref="System.Diagnostics.Process.Start(String)"/>
        /// in that exceptions are returned as a return value rather than being thrown, and the status of the operation is returned without waiting for the process to exit
        /// </summary>
        /// <param name="filePath">The full path to the file.</param>
        /// <returns>The status of the attempt to Open the file</returns>
        public static CyErr Open(string filePath)
        {
            try
            {
                // The Process handle returned by Start is disposed at once; the launched program
                // keeps running.
                using (Process.Start(filePath))
                {
                }
                return CyErr.OK;
            }
            catch (FileNotFoundException ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
            catch (InvalidOperationException ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
            catch (Win32Exception ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
        }

        /// <summary>
        /// Launch a file with the explicit user request to choose the program for "Open With"
        /// </summary>
        /// <param name="file">File to be launched</param>
        /// <returns>Any error that occurs while launching the document</returns>
        public static CyErr OpenAs(string file)
        {
            return OpenWithVerb(file, OPEN_AS_VERB);
        }

        /// <summary> Launch a file with the designated verb. This could be "open" to 
        /// launch with Windows application,
        /// or <see cref="OPEN_AS_VERB"/> to request explicit user selection of "Open With"
        /// or just a single program name such as "notepad" and it launches that application with the 
        /// specified file.
        /// </summary>
        /// <param name="file">File to be launched</param>
        /// <param name="verb">Verb to be performed on the file</param>
        /// <returns>Any error that occurs while launching the document</returns>
        public static CyErr OpenWithVerb(string file, string verb)
        {
            CyErr err;
            using (Process process = new Process())
            {
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Verb = verb;
                process.StartInfo.FileName = file;
                try
                {
                    // With UseShellExecute, the verb is resolved by the shell, and a missing
                    // association surfaces as Win32Exception.
                    process.Start();
                    err = CyErr.Ok;
                }
                catch (InvalidOperationException ioe)
                {
                    err = new CyErr("{0}: {1}", file, ioe.Message);
                }
                catch (Win32Exception win32E)
                {
                    err = new CyErr("{0}: {1}", file, win32E.Message);
                }
                catch (FileNotFoundException fne)
                {
                    err = new CyErr("{0}: {1}", file, fne.Message);
                }
            }

            return err;
        }

        /// <summary>Opens the file in external app.
        /// 1. If the file is executable, it will be launched with the executing assembly's working directory or working directory or folder of the executable, if working directory is not defined
        /// 2. If the executable is a document, the associated Windows application such as MS-PowerPoint will be launched.
        /// </summary>
        /// <param name="filePath">The full path to the file.</param>
        /// <returns>The <see cref="CyErr">status</see> of the attempt to Open the file</returns>
        public static CyErr OpenFileInExternalApp(string filePath)
        {
            try
            {
                using (Process.Start(filePath))
                {
                }
                return CyErr.Ok;
            }
            catch (InvalidOperationException ioe)
            {
                return new CyErr("{0}: {1}", filePath, ioe.Message);
            }
            catch (Win32Exception)
            {
                // A Win32Exception, typically from a file with no associated program, falls back
                // to the "Open With" chooser instead of returning an error. Mono on Linux starts no
                // program for a document, so there the file goes to the desktop's opener, xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    try
                    {
                        using (Process.Start("xdg-open", "\"" + filePath + "\""))
                        {
                        }
                        return CyErr.Ok;
                    }
                    catch (Win32Exception e)
                    {
                        return new CyErr("{0}: {1}", filePath, e.Message);
                    }
                }
                return OpenAs(filePath);
            }
            catch (FileNotFoundException fne)
            {
                return new CyErr("{0}: {1}", filePath, fne.Message);
            }
        }

        /// <summary>Opens the containing folder for the passed file in Windows explorer.</summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The <see cref="CyErr">status</see> of the attempt to Open the folder</returns>
        public static CyErr OpenContainingFolder(string filePath)
        {
            try
            {
                // The path is quoted so that explorer treats a path with spaces as a single
                // /select target.
                using (Process.Start(OPEN_EXPLORER, SELECT_FILE_IN_EXPLORER + "\"" + filePath + "\""))
                {
                }
                return CyErr.OK;
            }
            catch (FileNotFoundException ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
            catch (InvalidOperationException ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
            catch (Win32Exception ex)
            {
                return new CyErr(string.Format("{0}: {1}", filePath, ex.Message), ex, false);
            }
        }

        /// <summary>Logs the message.</summary>
        /// <param name="messages">The multiple number of messages to be logged.</param>
        public static void LogMessage(params string[] messages)
        {
            // Writes go through the UI thread and block until they are done, so messages keep
            // their order.
            SafeUpdateUI(() =>
                         {
                             // With no current message manager, the messages are dropped without
                             // any error.
                             CyStsMsgMgr msgmgr = CyApp.CurrentMsgMgr;
                             if (msgmgr != null)
                             {
                                 foreach (string message in messages)
                                 {
                                     msgmgr.Write(message);
                                 }
                             }
                         });
        }

        /// <summary>Safe call of delegated method, catches the exception if arised
        /// </summary>
        /// <param name="delegateMethod">Method to be delegated</param>
        public static void ExceptionSafeCall(Action delegateMethod)
        {
            CyApp app = CyApp.GetCurrentApp();
            CyStsMsgMgr msgManager = null;
            if (app != null)
            {
                msgManager = app.MessageManager;
            }
            try
            {
                // All exceptions are swallowed; they are logged only when an app and message
                // manager existed before the call.
                delegateMethod();
            }
            catch (Exception e)
            {
                if (msgManager != null)
                {
                    msgManager.LogFileWriteLine(e.Message);
                    msgManager.LogFileWriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>Gets the value for the client characterisitc configuration.</summary>
        /// <param name="property">The char property for which the client configuration is to be set.</param>
        /// <param name="enable">Flag to determine whether to enable or disable.</param>
        /// <returns>Value corresponding to the notifiction or the indication enabled character.</returns>
        public static byte[] GetClientCharacteristicDescValue(BelmeRixAutoBleAttrProperty property, bool enable)
        {
            // Disabling always yields {0x00, 0x00}, whatever properties the characteristic has.
            ushort value = 0;
            if (enable)
            {
                if ((property & BelmeRixAutoBleAttrProperty.BELMERIX_ATTR_PROPERTY_INDICATE) == BelmeRixAutoBleAttrProperty.BELMERIX_ATTR_PROPERTY_INDICATE)
                {
                    // When both are supported, indicate and notify are set together; for example,
                    // a property with both gives 0x0003, sent as {0x03, 0x00}.
                    value |= 0x0002;
                }
                if ((property & BelmeRixAutoBleAttrProperty.BELMERIX_ATTR_PROPERTY_NOTIFY) == BelmeRixAutoBleAttrProperty.BELMERIX_ATTR_PROPERTY_NOTIFY)
                {
                    value |= 0x0001;
                }
            }

            // The two-byte value is little-endian on Windows, as BitConverter produces.
            return BitConverter.GetBytes(value);
        }

        /// <summary> Identifies BD ADDR type from local BD ADDR type.</summary>
        /// <param name="localBdAddrType">Local BD ADDR type to be converted to BD ADDR type.</param>
        /// <returns>BD ADDR type.</returns>
        public static BelmeRixAutoBdAddrType ConvertToBdAddrType(BelmeRixAutoLocalBdAddrType localBdAddrType)
        {
            switch (localBdAddrType)
            {
                case BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_PUBLIC:
                    return BelmeRixAutoBdAddrType.PUBLIC;

                case BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_NON_RESOLVABLE_RANDOM:
                case BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_RESOLVABLE_RANDOM:
                case BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_STATIC_RANDOM:
                    return BelmeRixAutoBdAddrType.RANDOM;

                // Unknown local types are treated as public.
                default:
                    return BelmeRixAutoBdAddrType.PUBLIC;
            }
        }

        /// <summary> Gets Local BD ADDR type of the device.</summary>
        /// <param name="bdAddr">BLE Bluetooth device address from which the local BD ADDR type has to be identified.</param>
        /// <returns>Returns the local BD address.</returns>
        public static BelmeRixAutoLocalBdAddrType GetLocalBdAddrType(BelmeRixBdAddr bdAddr)
        {
            BelmeRixAutoLocalBdAddrType localBdAddrType = BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_PUBLIC;
            if (bdAddr != null)
            {
                if (bdAddr.BluetoothDeviceAddressType == BelmeRixAutoBdAddrType.PUBLIC)
                {
                    localBdAddrType = BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_PUBLIC;
                }
                else
                {
                    // The shift keeps bits 46 and up, which are only the two type bits when the
                    // address fits in 48 bits; for example, 0xC0xxxxxxxxxx gives 3, the static
                    // random type.
                    UInt64 bdaAddrMask = bdAddr.BluetoothDeviceAddress >> PRIVATE_ADDR_TYPE_FIELD_SHIFT_VALUE;
                    // The value 2 matches no case, so a random address with that pattern is
                    // reported as public.
                    switch (bdaAddrMask)
                    {
                        case PRIVATE_NON_RESOLVABLE_RANDOM_ADDR_MASK:
                            localBdAddrType = BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_NON_RESOLVABLE_RANDOM;
                            break;

                        case PRIVATE_RESOLVABLE_RANDOM_ADDR_MASK:
                            localBdAddrType = BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_RESOLVABLE_RANDOM;
                            break;

                        case PRIVATE_STATIC_RANDOM_ADDR_MASK:
                            localBdAddrType = BelmeRixAutoLocalBdAddrType.LOCAL_BD_ADDR_TYPE_STATIC_RANDOM;
                            break;
                    }
                }
            }

            return localBdAddrType;
        }

        /// <summary>Removes the text format to get value text.</summary>
        /// <param name="input">The input string.</param>
        /// <param name="splitChar">The split character.</param>
        /// <returns>Returns the string with the specified delimiter removed.</returns>
        public static string RemoveValueTextFormat(string input, char splitChar)
        {
            // The split character is inserted into the pattern without escaping, so regex
            // metacharacters such as '.' or '|' change the match.
            return Regex.Replace(input, @"(" + splitChar + "{1})", "");
        }

        /// <summary>Formats the input to value text format.</summary>
        /// <param name="input">The input string.</param>
        /// <param name="splitChar">The split character.</param>
        /// <returns>Returns the string split into byte pairs by the specified delimiter.</returns>
        public static string FormatValueText(string input, char splitChar)
        {
            string convertedAscii = string.Empty;
            convertedAscii = RemoveValueTextFormat(input, splitChar);
            // Every two characters get a separator; an odd length leaves a lone final character,
            // for example "ABC" gives "AB:C".
            convertedAscii = Regex.Replace(convertedAscii, @"(.{2})", @"$1" + splitChar);
            return convertedAscii.TrimEnd(new char[] { splitChar });
        }

        /// <summary>Gets the installed rensator versions.</summary>
        /// <returns>Returns the installed RensaTor version.</returns>
        public static List<RensaTorInstalledVersionInfo> GetInstalledRensaTorVersions()
        {
            List<RensaTorInstalledVersionInfo> rensaTorVersions = new List<RensaTorInstalledVersionInfo>();

            // The key is opened read-only from HKLM; a missing key yields an empty list.
            using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(CyApp.RensaTorInstalledToolRegPath, false))
            {
                if(rootKey != null)
                {
                    var subKeyNames = rootKey.GetSubKeyNames();

                    foreach(var ver in subKeyNames)
                    {
                        try
                        {
                            using (var regKey = rootKey.OpenSubKey(ver, false))
                            {
                                if (regKey != null)
                                {
                                    var exePathReg = regKey.GetValue(RensaTorInstalledVersionInfo.EXEPATH_REG_VALUE_NAME);
                                    if (exePathReg != null)
                                    {
                                        var exePath = exePathReg.ToString();
                                        CyErr err;
                                        if (CyFile.Exists(exePath, out err))
                                        {
                                            // The subkey name must parse as a System.Version;
                                            // names such as "latest" throw and are skipped by the
                                            // catch block.
                                            rensaTorVersions.Add(new RensaTorInstalledVersionInfo(new System.Version(ver), exePath));
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //Ignore any invalid registry entry
                        }
                    }
                }
            }

            return rensaTorVersions;
        }
    }
}
