/*
 * Holds the handle, offset and value of a GATT read result. The two-argument constructor sets
 * Offset to 0, and the value array reference is stored as given.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGattReadResult
    {
        public ushort Handle { get; private set; }

        public byte[] Value { get; private set; }

        public ushort Offset { get; private set; }

        internal CyGattReadResult(ushort handle, byte[] value) :
            this(handle, 0, value)
        { }

        internal CyGattReadResult(ushort handle, ushort offset, byte[] value)
        {
            Handle = handle;
            Offset = offset;
            Value = value;
        }
    }
}
