/*
 * Names the attribute handle and byte offset for a GATT read. Every constructor funnels into the
 * (handle, offset) form. Overloads taking a characteristic or descriptor read its Handle at
 * construction, and overloads without an offset use 0.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGattReadInfo
    {
        public ushort Handle { get; private set; }

        public ushort Offset { get; private set; }

        /// <summary>
        /// Reads characteristic.Handle directly, so a null argument throws NullReferenceException.
        /// </summary>
        public CyGattReadInfo(CyGattCharacteristic characteristic) :
            this(characteristic.Handle, 0)
        { }

        public CyGattReadInfo(CyGattCharacteristic characteristic, ushort offset) :
            this(characteristic.Handle, offset)
        { }

        public CyGattReadInfo(CyGattDescriptor descriptor) :
            this(descriptor.Handle, 0)
        { }

        public CyGattReadInfo(CyGattDescriptor descriptor, ushort offset) :
            this(descriptor.Handle, offset)
        { }

        public CyGattReadInfo(ushort handle) :
            this(handle, 0)
        { }
        
        public CyGattReadInfo(ushort handle, ushort offset)
        {
            Handle = handle;
            Offset = offset;
        }
    }
}
