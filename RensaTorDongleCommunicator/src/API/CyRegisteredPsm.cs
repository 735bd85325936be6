/*
 * Reports a registered PSM and its receive low watermark back to callers; only this assembly
 * constructs it.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyRegisteredPsm
    {
        public ushort PSM { get; private set; }

        public ushort ReceiveLowWatermark { get; private set; }

        internal CyRegisteredPsm(ushort psm, ushort receiveLowWatermark)
        {
            PSM = psm;
            ReceiveLowWatermark = receiveLowWatermark;
        }
    }
}
