using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Universally Unique Identifier. UUID has either a 16bit format or a 128bit format.
    /// </summary>
    public class CyUUID
    {
        /// <summary>
        /// Sizes and offset for placing a 16-bit UUID inside a 16-byte little-endian base UUID.
        /// </summary>
        public const Int32 UUID_16_LENGTH_IN_BYTES = 2;
        public const Int32 UUID_128_LENGTH_IN_BYTES = 16;
        /// <summary>
        /// Bytes 12 and 13 of the 128-bit form hold the 16-bit value, low byte first.
        /// </summary>
        public const Int32 UUID16_START_INDEX_IN_UUID128 = 12;

        private static readonly List<byte> BLUETOOTH_SIG_BASE_UUID = new List<byte> { 
                    0xFB, 0x34, 0x9B, 0x5F, 0x80, 0x00, 0x00, 0x80,
                    0x00, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Get the 16bit format of this UUID.
        /// </summary>
        public UInt16 UUID16 { get { return BitConverter.ToUInt16(m_uuid, UUID16_START_INDEX_IN_UUID128); } }

        /// <summary>
        /// True only when every byte outside positions 12 and 13 matches the base UUID, so the
        /// 128-bit value could be written as a 16-bit one.
        /// </summary>
        public bool IsUUID16Valid
        {
            get
            {
                bool valid = true;

                /* Ensure we can extract the UUID16. */
                if (null != m_uuid && m_uuid.Length > UUID16_START_INDEX_IN_UUID128)
                {
                    /* Ensure this is a UUID16 and not a UUID128 */
                    for (Int32 i = 0; i < UUID16_START_INDEX_IN_UUID128; ++i)
                    {
                        // Any mismatch in bytes 0 to 11 means a full 128-bit UUID, not a shortened
                        // one.
                        if (m_uuid[i] != BLUETOOTH_SIG_BASE_UUID[i])
                        {
                            valid = false;
                            break;
                        }
                    }

                    if (valid)
                    {
                        /* Ensure bytes after the two-byte UUID16, index 14 to index 15, are zeroed. */
                        Int32 startIndex = UUID16_START_INDEX_IN_UUID128 + UUID_16_LENGTH_IN_BYTES;
                        for (Int32 i = startIndex; i < BLUETOOTH_SIG_BASE_UUID.Count; ++i)
                        {
                            if (m_uuid[i] != BLUETOOTH_SIG_BASE_UUID[i])
                            {
                                valid = false;
                                break;
                            }
                        }
                    }
                }
                // Handle bad UUID.
                else
                {
                    // A null array or one of 12 bytes or fewer cannot hold a 16-bit value.
                    valid = false;
                }

                return valid;
            }
        }

        /// <summary>
        /// Get the 128bit format of this UUID.
        /// </summary>
        public Byte[] UUID128 { get { return m_uuid; } }

        /// <summary>
        /// Always kept in 128-bit form, even when built from a 16-bit value.
        /// </summary>
        private Byte[] m_uuid;

        /// <summary>
        /// Instantiates an instance of the <code>CyUUID</code> class.
        /// </summary>
        /// <param name="uuid16">16-bit UUID.</param>
        public CyUUID(UInt16 uuid16) : this(true, uuid16, null) { }

        /// <summary>
        /// Instantiates an instance of the <code>CyUUID</code> class.
        /// </summary>
        /// <param name="uuid128">16-byte UUID.</param>
        public CyUUID(params Byte[] uuid128) : this(false, 0, uuid128) { }

        /// <summary>
        /// The 16-bit path ignores uuid128; the 128-bit path stores the caller's array as given,
        /// with no length check.
        /// </summary>
        private CyUUID(bool isUUID16, UInt16 uuid16, params Byte[] uuid128)
        {
            Byte[] _uuid = uuid128;

            if (isUUID16)
            {
                // Convert UUID16 into UUID128
                _uuid = BuildUUID128(uuid16);
            }

            m_uuid = _uuid;
        }

        private Byte[] BuildUUID128(UInt16 uuid16)
        {
            // GetBytes follows machine byte order, which is little-endian on the usual .NET
            // Framework platforms; for 0x180D this gives 0x0D then 0x18.
            Byte[] uuidBytes = BitConverter.GetBytes(uuid16);
            // A copy of the base list, so the shared static list is never modified.
            List<Byte> uuid128 = new List<Byte>(BLUETOOTH_SIG_BASE_UUID);

            for (int i = 0; i < uuidBytes.Length; ++i)
            {
                uuid128[UUID16_START_INDEX_IN_UUID128 + i] = uuidBytes[i];
            }

            return uuid128.ToArray();
        }
    }
}
