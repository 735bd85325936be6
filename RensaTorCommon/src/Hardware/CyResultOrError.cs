/*
 * A value or an error: constructors taking a CyErr or an Exception store only the error and leave
 * the value at its default, and Value throws unless the error is null or reports OK.
 */
using System;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    public class CyResultOrError<Tdata>
    {
        private readonly Tdata m_value;

        public Tdata Value
        {
            get
            {
                if (!IsSuccessful)
                {
                    throw new InvalidOperationException("Value is not available due to an error.");
                }
                return m_value;
            }
        }

        /// <summary>
        /// Only checks for null, so for a non-nullable value type Tdata it is true even after an
        /// error constructor left the default value.
        /// </summary>
        public bool IsValueValid
        {
            get
            {
                return m_value != null;
            }
        }

        public CyErr Error { get; private set; }

        public bool IsSuccessful
        {
            get { return this.Error == null || this.Error.IsOK; }
        }

        public bool IsError
        {
            get { return this.Error.IsNotOK; }
        }

        public CyResultOrError(Tdata value)
        {
            m_value = value;
            Error = CyErr.OK;
        }

        public CyResultOrError(CyErr error)
        {
            if (error == null)
            {
                throw (new ArgumentNullException("error"));
            }
            Error = error;
        }

        public CyResultOrError(Exception error)
        {
            if (error == null)
            {
                throw (new ArgumentNullException("error"));
            }
            Error = new CyErr(error);
        }

        /// <summary>
        /// An error result prints the error instead of reading Value, which would throw for it.
        /// </summary>
        public override string ToString()
        {
            if (!IsError)
            {
                return Convert.ToString(Value);
            }
            else
            {
                return Error.ToString();
            }
        }
    }
}
