/*
 * Holds the value bytes of a read-multiple result, with the array reference stored as given.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyReadMultipleCharacteristicResult
    {
        public byte[] Value { get; private set; }

        internal CyReadMultipleCharacteristicResult(byte[] value)
        {
            Value = value;
        }
    }
}
