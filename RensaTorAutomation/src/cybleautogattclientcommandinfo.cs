/*
 * Defines an abstract base that holds a command id, and a UUID type that stores every UUID as a
 * byte list whatever its declared size. 16- and 32-bit values are expanded by copying
 * BLUETOOTH_SIG_BASE_UUID and writing the value's bytes from index 12, while 128-bit input is kept
 * as given. The declared size decides which Is...Valid flag is true and how ToString prints.
 * Equality compares the full byte lists, so differently sized forms with the same bytes match.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public abstract class BelmeRixAutoCommandBase : MarshalByRefObject
    {
        public string CommandID { get; private set; }
        /// <summary>
        /// Subclasses must pass the id, which cannot change afterward.
        /// </summary>
        protected BelmeRixAutoCommandBase(string commandID)
        { this.CommandID = commandID; }
    }

    [Serializable]
    public class BelmeRixAutoUuid : MarshalByRefObject, RensaTor.Automation.IBelmeRixAutoUUID
    {
        /// <summary>
        /// Both short forms start at the same offset, so a 32-bit value covers the two bytes a
        /// 16-bit value uses plus the next two.
        /// </summary>
        public const int UUID16_START_INDEX_IN_UUID128 = 12;
        public const int UUID32_START_INDEX_IN_UUID128 = 12;

        public const int UUID16_LENGTH_IN_BYTES = 2;
        public const int UUID32_LENGTH_IN_BYTES = 4;
        public const int UUID128_LENGTH_IN_BYTES = 16;

        /// <summary>
        /// The converters copy this list before writing into the copy, so the list itself is left
        /// unchanged by them.
        /// </summary>
        public static readonly System.Collections.Generic.List<byte> BLUETOOTH_SIG_BASE_UUID =
            new System.Collections.Generic.List<byte>(new byte[] { 0xFB, 0x34, 0x9B, 0x5F, 0x80, 0x00, 0x00, 0x80, 0x00, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });

        BelmeRixAutoUUIDType m_uuidType;
        System.Collections.Generic.List<byte> m_uuid;

        public BelmeRixAutoUuid(ushort uuid16)
            : this(BelmeRixAutoUUIDType.UUID_16, uuid16, 0, true)
        { }

        public BelmeRixAutoUuid(uint uuid32)
            : this(BelmeRixAutoUUIDType.UUID_32, 0, uuid32, true)
        { }

        /// <summary>
        /// The bytes are kept in the given order with no length check; UUID16 needs at least 14
        /// bytes, and UUID32 and GetHashCode need at least 16, or BitConverter throws.
        /// </summary>
        public BelmeRixAutoUuid(params byte[] uuid128)
            : this(BelmeRixAutoUUIDType.UUID_128, 0, 0, false, uuid128)
        { }

        BelmeRixAutoUuid(BelmeRixAutoUUIDType uuidType, ushort uuid16, uint uuid32, bool buildUuid128, params byte[] uuid128)
        {
            this.m_uuidType = uuidType;
            // For the 16- and 32-bit constructors uuid128 is an empty params array, so this list
            // starts empty and is replaced below; a null array passed to the 128-bit constructor
            // makes the List constructor throw.
            System.Collections.Generic.List<byte> uuidList = new System.Collections.Generic.List<byte>(uuid128);
            if (buildUuid128)
            {
                // m_uuidType must be set before this point, because IsUUID16Valid and
                // IsUUID32Valid read it.
                if (IsUUID16Valid)
                    uuidList = GetUUIDFromUUID16(uuid16);
                else if (IsUUID32Valid)
                    uuidList = GetUUIDFromUUID32(uuid32);
            }

            this.m_uuid = uuidList;
        }

        private static System.Collections.Generic.List<byte> GetUUIDFromUUID16(ushort uuid16)
        {
            // BitConverter uses the machine's byte order, e.g. 0x2A19 gives 0x19, 0x2A on a
            // little-endian machine; these land at indices 12 and 13, while 14 and 15 keep the
            // base list's bytes.
            byte[] data = BitConverter.GetBytes(uuid16);
            System.Collections.Generic.List<byte> retVal = new System.Collections.Generic.List<byte>(BLUETOOTH_SIG_BASE_UUID);
            for (int i=0;i<data.Length;++i)
                retVal[UUID16_START_INDEX_IN_UUID128 + i] = data[i];
            return retVal;
        }

        private static System.Collections.Generic.List<byte> GetUUIDFromUUID32(uint uuid32)
        {
            // The four bytes fill indices 12 through 15 of the copy.
            byte[] data = BitConverter.GetBytes(uuid32);
            System.Collections.Generic.List<byte> retVal = new System.Collections.Generic.List<byte>(BLUETOOTH_SIG_BASE_UUID);
            for (int i = 0; i < data.Length; ++i)
                retVal[UUID32_START_INDEX_IN_UUID128 + i] = data[i];
            return retVal;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits followed by splitChar, then trims the
        /// trailing splitChar; '\0' means no separator, e.g. {0x0A, 0xFF} gives "0A:FF" with ':'
        /// and "0AFF" with '\0'.
        /// </summary>
        private static string GetRawDataBytesAsString(byte[] data, char splitChar)
        {
            string result = string.Empty;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string splitCharStr = splitChar.Equals('\0') ? string.Empty : Char.ToString(splitChar);

            foreach (byte b in data)
                builder.Append(string.Format("{0:X2}{1}", b, splitCharStr));

            result = builder.ToString().TrimEnd(splitChar);
            return result;
        }

        /// <summary>
        /// Compares the full 128-bit bytes of any IBelmeRixAutoUUID, so a 16-bit UUID equals the
        /// 128-bit UUID that expands to the same bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool retVal = false;
            IBelmeRixAutoUUID rhs = obj as IBelmeRixAutoUUID;
            
            if (rhs != null)
            {
                // Lengths must match first, so a 128-bit UUID built from fewer than 16 bytes never
                // equals a short form.
                retVal = (UUID128.Length == rhs.UUID128.Length);
                if (retVal)
                {
                    for (int i = 0; i < UUID128.Length; ++i)
                    {
                        retVal = (UUID128[i] == rhs.UUID128[i]);
                        if (!retVal)
                            break;
                    }
                }
            }
            return retVal;
            
        }

        /// <summary>
        /// Uses the four bytes from index 12, which Equals also compares, so equal UUIDs share a
        /// hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)UUID32;
        }

        /// <summary>
        /// Short forms print as fixed-width hex, e.g. "0x2A19" or "0x12345678"; a 128-bit UUID
        /// prints its bytes from last to first as hex digits with no separators.
        /// </summary>
        public override string ToString()
        {
            if (IsUUID16Valid)
                return string.Format("0x{0:X4}", UUID16);
            if (IsUUID32Valid)
                return string.Format("0x{0:X8}", UUID32);
            // UUID128 returns a fresh array from ToArray, so reversing it leaves m_uuid untouched.
            byte[] reverseOrderUUID = UUID128;
            Array.Reverse(reverseOrderUUID);
            return GetRawDataBytesAsString(reverseOrderUUID, char.MinValue);
        }



        public bool IsUUID16Valid { get { return m_uuidType == BelmeRixAutoUUIDType.UUID_16; } }
        /// <summary>
        /// Reads two bytes at index 12 in the machine's byte order, the inverse of
        /// GetUUIDFromUUID16, so a 16-bit value round-trips; on a 128-bit UUID it reads whatever
        /// bytes are stored there.
        /// </summary>
        public ushort UUID16 { get { return BitConverter.ToUInt16(m_uuid.ToArray(), UUID16_START_INDEX_IN_UUID128); } }
        public bool IsUUID32Valid { get { return m_uuidType == BelmeRixAutoUUIDType.UUID_32; } }
        /// <summary>
        /// For a 16-bit UUID this also includes bytes 14 and 15 from the base list, so it differs
        /// from UUID16.
        /// </summary>
        public uint UUID32 { get { return BitConverter.ToUInt32(m_uuid.ToArray(), UUID32_START_INDEX_IN_UUID128); } }
        /// <summary>
        /// Each call returns a new copy, so callers can change the result without affecting this
        /// UUID.
        /// </summary>
        public byte[] UUID128 { get { return m_uuid.ToArray(); } }
    }
}
