/*
 * Groups write records for a reliable write. Null becomes an empty array; otherwise the caller's
 * array is kept as is.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyReliableWriteInfo
    {
        public CyGattWriteInfo[] Records { get; private set; }

        public CyReliableWriteInfo(params CyGattWriteInfo[] records)
        {
            if (records == null)
            {
                Records = new CyGattWriteInfo[0];
                return;
            }

            Records = records;
        }
    }
}
