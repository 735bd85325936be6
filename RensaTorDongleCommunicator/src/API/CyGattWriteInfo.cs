/*
 * Describes a GATT write: the target handle, a byte offset and the bytes to write. All overloads
 * chain to the (handle, offset, value) constructor. They take the handle from a characteristic or
 * descriptor when given one and use offset 0 when none is passed.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGattWriteInfo
    {
        #region properties
        public ushort Handle { get; private set; }

        public ushort Offset { get; private set; }

        public byte[] Value { get; private set; }
        #endregion properties

        #region constructors
        public CyGattWriteInfo(CyGattCharacteristic characteristic, params byte[] value)
            : this(characteristic.Handle, 0, value)
        { }

        public CyGattWriteInfo(CyGattCharacteristic characteristic, ushort offset, params byte[] value)
            : this(characteristic.Handle, offset, value)
        { }

        public CyGattWriteInfo(CyGattDescriptor descriptor, params byte[] value)
            : this(descriptor.Handle, 0, value)
        { }

        public CyGattWriteInfo(CyGattDescriptor descriptor, ushort offset, params byte[] value)
            : this(descriptor.Handle, offset, value)
        { }

        public CyGattWriteInfo(ushort handle, params byte[] value)
            : this(handle, 0, value)
        { }

        /// <summary>
        /// Value keeps the caller's array reference, and an explicitly passed null is stored as
        /// null.
        /// </summary>
        public CyGattWriteInfo(ushort handle, ushort offset, params byte[] value)
        {
            Handle = handle;
            Offset = offset;
            Value = value;
        }
        #endregion constructors
    }
}
