/*
 * Holds the records of a read by UUID. Passing null yields an empty array, so Records is never
 * null after construction.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyReadCharacteristicByUUIDResult
    {
        public CyGattReadResult[] Records { get; private set; }

        internal CyReadCharacteristicByUUIDResult(params CyGattReadResult[] records)
        {
            if (records == null)
            {
                Records = new CyGattReadResult[0];
                return;
            }

            Records = records;
        }
    }
}
