/*
 * Carries a handle and a settable Response that chooses ABORT or EXECUTE. Response starts as ABORT
 * unless the internal creator passes another default, so leaving it untouched answers ABORT.
 */
namespace RensaTor.DongleCommunicator.API
{
    public class CyWriteBufferFullResponse
    {
        #region enums
        /// <summary>
        /// Write buffer full response code
        /// </summary>
        public enum ResponseCode
        {
            ABORT = 0x00,

            EXECUTE = 0x01
        }
        #endregion enums

        #region properties
        public ushort Handle { get; private set; }

        /// <summary>
        /// The public setter lets a handler change the answer after construction.
        /// </summary>
        public ResponseCode Response { get; set; }
        #endregion properties

        #region constructors
        internal CyWriteBufferFullResponse(ushort handle) :
            this(handle, ResponseCode.ABORT)
        { }

        internal CyWriteBufferFullResponse(ushort handle, ResponseCode defaultResponse)
        {
            Handle = handle;
            Response = defaultResponse;
        }
        #endregion constructors
    }
}
