/*
 * Result wrappers for dongle commands: a plain read-only value holder, a response packet with a
 * handled flag that starts false, and an I/O result that adds a caller-supplied tag and request
 * state to the value-or-error type.
 */
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    public class BelmeRixCommandResult<T>
    {
        private readonly T m_value;

        public T Value
        {
            get { return m_value; }
        }

        public BelmeRixCommandResult(T value)
        {
            m_value = value;
        }
    }

    public class BelmeRixResponseData : BelmeRixCommandResult<BelmeRixDonglePacket>
    {
        public bool ResponseHandled { get; set; }

        public BelmeRixResponseData(BelmeRixDonglePacket rspData)
            : base(rspData)
        {
            ResponseHandled = false;
        }
    }
    
    /// <summary>
    /// Either data or an error, as in the base type, plus the tag and request state given at
    /// construction; the two-argument constructors leave RequestState at the enum's default value,
    /// so IsRequestCompleted is true for them only if that default is COMPLETED. Packet and
    /// AdditionalData are settable and are not set by any constructor.
    /// </summary>
    public class BelmeRixCommandIoResult<Tdata, Ttag> : CyResultOrError<Tdata>
    {
        private readonly Ttag m_tag;
        private readonly BelmeRixCommandRequestState m_requestState;

        public Ttag TagData
        {
            get { return m_tag; }
        }

        /// <summary>
        /// The frame the result was read from.
        /// </summary>
        public BelmeRixDonglePacket Packet { get; set; }

        /// <summary>
        /// The parsed event that ended the request, such as a command status or a GATT error.
        /// </summary>
        public object AdditionalData { get; set; }

        public BelmeRixCommandRequestState RequestState
        {
            get { return m_requestState; }
        }

        public bool IsRequestCompleted
        {
            get { return this.RequestState == BelmeRixCommandRequestState.COMPLETED; }
        }

        public BelmeRixCommandIoResult(Tdata data, Ttag tag)
            : base(data)
        {
            m_tag = tag;
        }

        public BelmeRixCommandIoResult(Tdata data, Ttag tag, BelmeRixCommandRequestState requestState)
            : this(data, tag)
        {
            m_requestState = requestState;
        }

        public BelmeRixCommandIoResult(CyErr err, Ttag tag)
            : base(err)
        {
            m_tag = tag;
        }

        public BelmeRixCommandIoResult(CyErr err, Ttag tag, BelmeRixCommandRequestState requestState)
            : this(err, tag)
        {
            m_requestState = requestState;
        }
    }
}
