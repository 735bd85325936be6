namespace RensaTor.Common.Datatypes
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using RensaTor.Automation;

    [DebuggerDisplay("UUID16 = {IsUUID16Valid}, UUID32 = {IsUUID32Valid}, UUID = {UUID128}")]
    public class BelmeRixUUID : BelmeRixBaseDataType<IBelmeRixAutoUUID>, IBelmeRixAutoUUID, ICloneable
    {
        #region Fields and Constants

        /// <summary>
        /// The Bluetooth base UUID held least significant byte first, so bytes 12 to 15 are where a
        /// 16- or 32-bit value is written.
        /// </summary>
        public static readonly List<byte> BLUETOOTH_SIG_BASE_UUID = new List<byte>(new byte[] { 0xfb, 0x34, 0x9b, 0x5f, 0x80, 0x00, 0x00, 0x80, 0x00, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});

        /// <summary>
        /// Both short forms start at the same offset; a 16-bit value fills bytes 12 and 13 and
        /// leaves 14 and 15 at zero from the base.
        /// </summary>
        public const int UUID16_START_INDEX_IN_UUID128 = 12;

        public const int UUID32_START_INDEX_IN_UUID128 = 12;

        public const int UUID16_LENGTH_IN_BYTES = 2;

        public const int UUID32_LENGTH_IN_BYTES = 4;

        public const int UUID128_LENGTH_IN_BYTES = 16;

        private BelmeRixAutoUUIDType m_uuidType;

        private List<byte> m_uuid;

        #endregion Fields and Constants

        #region Constructor

        /// <summary>
        /// Used only by Create, which fills the type and bytes after reading the raw data.
        /// </summary>
        private BelmeRixUUID()
            : this(BelmeRixAutoUUIDType.UNDEFINED, 0, 0, false)
        {
        }

        public BelmeRixUUID(UInt16 uuid16)
            : this(BelmeRixAutoUUIDType.UUID16, uuid16, 0, true)
        {
        }

        public BelmeRixUUID(UInt32 uuid32)
            : this(BelmeRixAutoUUIDType.UUID32, 0, uuid32, true)
        {
        }

        /// <summary>
        /// The bytes are stored as given, least significant first, with no length check; callers
        /// should pass 16 bytes.
        /// </summary>
        public BelmeRixUUID(params byte[] uuid128)
            : this(BelmeRixAutoUUIDType.UUID128, 0, 0, false, uuid128)
        {
        }

        /// <summary>
        /// Shared by all constructors. When buildUuid128 is true the short value is expanded onto
        /// the base UUID; otherwise the given 128-bit bytes are kept. The type must be set before
        /// the expansion because IsUUID16Valid and IsUUID32Valid read it.
        /// </summary>
        private BelmeRixUUID(BelmeRixAutoUUIDType uuidType, UInt16 uuid16, UInt32 uuid32, bool buildUuid128, params byte[] uuid128)
        {
            this.m_uuidType = uuidType;
            // With no bytes given this list is empty, so the UNDEFINED instance holds an empty
            // UUID until Create fills it.
            var uuid = new List<byte>(uuid128);

            if (buildUuid128)
            {
                if (this.IsUUID16Valid)
                {
                    uuid = BelmeRixUUID.GetUUIDFromUUID16(uuid16);
                }
                else if (this.IsUUID32Valid)
                {
                    uuid = BelmeRixUUID.GetUUIDFromUUID32(uuid32);
                }
            }

            this.m_uuid = uuid;
        }

        /// <summary>
        /// Copies the full 128-bit bytes and the type from any IBelmeRixAutoUUID.
        /// </summary>
        public BelmeRixUUID(IBelmeRixAutoUUID uuid)
        {
            this.SetValue(uuid);
        }

        #endregion Constructor

        #region Properties and Indexer

        public override IBelmeRixAutoUUID Value
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region Set Methods
        /// <summary>
        /// Takes a copy of the source's bytes, so later changes to either instance do not affect
        /// the other. Returns false and leaves this instance unchanged when the value is null.
        /// </summary>
        public override bool SetValue(IBelmeRixAutoUUID newValue)
        {
            // Sanity check
            if (null == newValue)
            {
                return false;
            }

            // Set the Uuid
            this.m_uuid = new List<byte>(newValue.UUID128);

            // Set the Uuid Type
            if (newValue.IsUUID16Valid)
            {
                this.m_uuidType = BelmeRixAutoUUIDType.UUID16;
            }
            else if (newValue.IsUUID32Valid)
            {
                this.m_uuidType = BelmeRixAutoUUIDType.UUID32;
            }
            else
            {
                // Anything that is neither 16- nor 32-bit, including an undefined source, becomes
                // a 128-bit UUID.
                this.m_uuidType = BelmeRixAutoUUIDType.UUID128;
            }

            return true;
        }
        #endregion

        #region Factory

        /// <summary>
        /// This method is used to create an instance of the UUID class from the raw bytes.
        /// </summary>
        /// <param name="data">The raw bytes that is used to create the instance of UUID class.</param>
        /// <param name="index">The index into the raw data.</param>
        /// <param name="obj">This is an output param, which holds the created UUID instance.</param>
        /// <returns>If successful then the return value is true else false.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixUUID obj)
        {
            bool status = false;
            obj = null;

            // The first byte is the type code and the value bytes follow it. An unknown code makes
            // GetName return null, Enum.Parse throws, and the catch turns that into a false
            // result.
            try
            {
                // Create an instance
                obj = new BelmeRixUUID();

                // Set the UUID Type
                obj.m_uuidType = (BelmeRixAutoUUIDType)Enum.Parse(typeof(BelmeRixAutoUUIDType), Enum.GetName(typeof(BelmeRixAutoUUIDType), data[index++]));

                // Create the UUID
                switch (obj.m_uuidType)
                {
                    // Each helper advances index past the bytes it consumes; on failure the index
                    // may already have moved past the type byte.
                    case BelmeRixAutoUUIDType.UUID16:
                        status = BelmeRixUUID.CreateUUID16(data, ref index, ref obj);
                        break;

                    case BelmeRixAutoUUIDType.UUID32:
                        status = BelmeRixUUID.CreateUUID32(data, ref index, ref obj);
                        break;

                    case BelmeRixAutoUUIDType.UUID128:
                        status = BelmeRixUUID.CreateUUID128(data, ref index, ref obj);
                        break;
                }
            }
            catch (Exception)
            {
                status = false; 
            }
            finally
            {
                // If any failures happen then release the created instance
                if (!status)
                {
                    obj = null;
                }
            }
            
            return status;
        }

        /// <summary>
        /// This method returns the raw bytes for the UUID16, UUID32 and UUID128 instances.
        /// </summary>
        /// <param name="bytes">The output bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            bytes = new byte[0];
            var list = new List<byte>();

            switch (this.m_uuidType)
            {
                case BelmeRixAutoUUIDType.UUID16:
                    list.Add((byte)BelmeRixAutoUUIDType.UUID16);
                    list.AddRange(BitConverter.GetBytes(this.UUID16));
                    break;

                case BelmeRixAutoUUIDType.UUID32:
                case BelmeRixAutoUUIDType.UUID128:
                    list.Add((byte)BelmeRixAutoUUIDType.UUID128);
                    list.AddRange(this.m_uuid.ToArray());
                    break;

                // An undefined type gives an empty array.
                default:
                    // Usually this case should not happen
                    list = new List<byte>();
                    break;
            }

            bytes = list.ToArray();
        }

        /// <summary>
        /// This method returns the length in bytes (the number of bytes required for UUID data)
        /// required for the given BelmeRixUUIDType.
        /// </summary>
        /// <param name="uuidType">The BelmeRixUUIDType.</param>
        /// <returns>The length as described in the description.</returns>
        public static int GetUuidLengthInBytes(BelmeRixAutoUUIDType uuidType)
        {
            int uuidLengthInBytes = -1;

            switch (uuidType)
            {
                case BelmeRixAutoUUIDType.UUID16:
                    uuidLengthInBytes = UUID16_LENGTH_IN_BYTES;
                    break;

                case BelmeRixAutoUUIDType.UUID32:
                    uuidLengthInBytes = UUID32_LENGTH_IN_BYTES;
                    break;

                case BelmeRixAutoUUIDType.UUID128:
                    uuidLengthInBytes = UUID128_LENGTH_IN_BYTES;
                    break;

                default:
                    uuidLengthInBytes = -1;
                    break;
            }

            return uuidLengthInBytes;
        }

        #endregion Factory        

        #region Object Methods

        /// <summary>
        /// Compares only the 128-bit bytes, so a 16-bit UUID and the same UUID given as 128 bits
        /// are equal even though their types differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool status = false;

            BelmeRixUUID other = obj as BelmeRixUUID;
            if (null != other)
            {
                status = (this.UUID128.Length == other.UUID128.Length);

                // Check all the elements of the UUID list
                if (status == true)
                {
                    for (int i = 0; i < this.UUID128.Length; i++)
                    {
                        if (this.UUID128[i] != other.UUID128[i])
                        {
                            status = false;
                            break;
                        }
                    }
                }
            }

            return status;
        }


        /// <summary>
        /// Uses bytes 12 to 15, so equal UUIDs always hash alike, and short UUIDs expanded from the
        /// same base spread by their value.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.UUID32;
        }


        public override string ToString()
        {
            string uuid = string.Empty;

            if (this.IsUUID16Valid)
            {
                uuid = string.Format("0x{0:X4}", this.UUID16);
            }
            else if (this.IsUUID32Valid)
            {
                uuid = string.Format("0x{0:X8}", this.UUID32);
            }
            else
            {
                // UUID128 returns a new array, so reversing it does not change the stored bytes;
                // the reversal gives the usual most-significant-first text.
                var bigEndian = this.UUID128;
                Array.Reverse(bigEndian);
                uuid = MelreLinUtils.GetRawDataBytesAsString(bigEndian);
            }

            return uuid;
        }

        #endregion Object Methods

        #region Helper Methods

        /// <summary>
        /// Writes the 2 little-endian bytes over bytes 12 and 13 of a copy of the base, so the
        /// shared base list is never modified.
        /// </summary>
        private static List<byte> GetUUIDFromUUID16(UInt16 uuid16)
        {
            var arr = BitConverter.GetBytes(uuid16);
            var uuid = new List<byte>(BelmeRixUUID.BLUETOOTH_SIG_BASE_UUID);

            for (int i = 0; i < arr.Length; i++)
            {
                uuid[BelmeRixUUID.UUID32_START_INDEX_IN_UUID128 + i] = arr[i];
            }

            return uuid;
        }

        private static List<byte> GetUUIDFromUUID32(UInt32 uuid32)
        {
            var arr = BitConverter.GetBytes(uuid32);
            var uuid = new List<byte>(BelmeRixUUID.BLUETOOTH_SIG_BASE_UUID);

            for (int i = 0; i < arr.Length; i++)
            {
                uuid[BelmeRixUUID.UUID32_START_INDEX_IN_UUID128 + i] = arr[i];
            }

            return uuid;
        }

        #endregion

        #region UUID Create Methods

        /// <summary>
        /// This method is used to create an UUID16 object from given raw data bytes.
        /// </summary>
        /// <param name="data">The input raw data bytes.</param>
        /// <param name="index">The index into the raw data bytes.</param>
        /// <param name="uuid16">The created UUID16 object</param>
        /// <returns>True, if successfully created the UUID16 object, otherwise false.</returns>
        private static bool CreateUUID16(byte[] data, ref int index, ref BelmeRixUUID uuid16)
        {
            bool status = false;

            try
            {
                // Sanity check
                if (BelmeRixUUID.IsValidRange(data.Length, index, BelmeRixUUID.UUID16_LENGTH_IN_BYTES))
                {
                    UInt16 shortUUID = BitConverter.ToUInt16(data, index);
                    index += BelmeRixUUID.UUID16_LENGTH_IN_BYTES;

                    uuid16.m_uuid = GetUUIDFromUUID16(shortUUID);
                    status = true;
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// This method is used to create an UUID32 object from given raw data bytes.
        /// </summary>
        /// <param name="data">The input raw data bytes.</param>
        /// <param name="index">The index into the raw data bytes.</param>
        /// <param name="uuid32">The created UUID32 object</param>
        /// <returns>True, if successfully created the UUID32 object, otherwise false.</returns>
        private static bool CreateUUID32(byte[] data, ref int index, ref BelmeRixUUID uuid32)
        {
            bool status = false;

            try
            {
                // Sanity check
                if (BelmeRixUUID.IsValidRange(data.Length, index, BelmeRixUUID.UUID32_LENGTH_IN_BYTES))
                {
                    var shortUUID = BitConverter.ToUInt32(data, index);
                    index += BelmeRixUUID.UUID32_LENGTH_IN_BYTES;

                    uuid32.m_uuid = GetUUIDFromUUID32(shortUUID);
                    status = true;
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// This method is used to create an UUID128 object from given raw data bytes.
        /// </summary>
        /// <param name="data">The input raw data bytes.</param>
        /// <param name="index">The index into the raw data bytes.</param>
        /// <param name="uuid128">The created UUID128 object</param>
        /// <returns>True, if successfully created the UUID128 object, otherwise false.</returns>
        private static bool CreateUUID128(byte[] data, ref int index, ref BelmeRixUUID uuid128)
        {
            bool status = false;

            try
            {
                // Sanity check
                if (BelmeRixUUID.IsValidRange(data.Length, index, BelmeRixUUID.UUID128_LENGTH_IN_BYTES))
                {
                    // Get the 16 bytes
                    byte[] uuidBytes = new byte[BelmeRixUUID.UUID128_LENGTH_IN_BYTES];
                    Array.Copy(data, index, uuidBytes, 0, BelmeRixUUID.UUID128_LENGTH_IN_BYTES);
                    index += BelmeRixUUID.UUID128_LENGTH_IN_BYTES;

                    uuid128.m_uuid = new List<byte>(uuidBytes);
                    status = true;
                }
            }
            catch (Exception)
            {
                status = false;
            }

            return status;
        }

        #endregion

        #region IBelmeRixAutoUUID Members

        public bool IsUUID16Valid
        {
            get { return this.m_uuidType == BelmeRixAutoUUIDType.UUID16; }
        }

        public UInt16 UUID16
        {
            // Reads bytes 12 and 13 even for a 128-bit UUID, so this is meaningful only when
            // IsUUID16Valid is true. It throws on the empty UUID of an undefined instance.
            get { return BitConverter.ToUInt16(this.m_uuid.ToArray(), UUID16_START_INDEX_IN_UUID128); }
        }

        public bool IsUUID32Valid
        {
            get { return this.m_uuidType == BelmeRixAutoUUIDType.UUID32; }
        }

        public UInt32 UUID32
        {
            get { return BitConverter.ToUInt32(this.m_uuid.ToArray(), UUID32_START_INDEX_IN_UUID128); }
        }

        /// <summary>
        /// Returns a fresh copy each time, so callers may modify it freely.
        /// </summary>
        public byte[] UUID128
        {
            get { return this.m_uuid.ToArray(); }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// This method creates a clone of this instance.
        /// </summary>        
        /// <returns>The clone of the this instance.</returns>
        public object Clone()
        {
            // The one-byte placeholder is replaced at once by SetValue.
            var clone = new BelmeRixUUID(new byte[1]);
            clone.SetValue(this.Value);

            return clone;
        }

        #endregion
    }
}
