/*
 * Carries the handle of a GATT write result; only this assembly creates it.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyGattWriteResult
    {
        public ushort Handle { get; private set; }

        internal CyGattWriteResult(ushort handle)
        {
            Handle = handle;
        }
    }
}
