/*
 * Describes a read by UUID over the handle range from StartHandle to EndHandle. All three values
 * are stored as given, without validation.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyReadCharacteristicByUUIDInfo
    {
        public CyUUID UUID { get; private set; }

        public ushort StartHandle { get; private set; }

        public ushort EndHandle { get; private set; }

        public CyReadCharacteristicByUUIDInfo(CyUUID uuid, ushort startHandle, ushort endHandle)
        {
            UUID = uuid;
            StartHandle = startHandle;
            EndHandle = endHandle;
        }
    }
}
