/*
 * Holds the attribute handle and the kind of request behind an execute write. RequestType takes
 * one of the three constants, which tell apart a long characteristic write, a long descriptor
 * write and a reliable write.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.DongleCommunicator.API
{
    #region Execute Write Helper classes
    internal class CyExecuteWriteCallbackData
    {
        internal const int WRITE_LONG_CHARACTERISTIC_REQUEST = 1;
        internal const int WRITE_LONG_DESCRIPTOR_REQUEST = 2;
        internal const int RELIABLE_WRITE_REQUEST = 3;

        public ushort Handle
        {
            get;
            private set;
        }

        public int RequestType
        {
            get;
            private set;
        }

        public CyExecuteWriteCallbackData(ushort handle, int requestType)
        {
            this.Handle = handle;
            this.RequestType = requestType;
        }
    }
    #endregion
}
