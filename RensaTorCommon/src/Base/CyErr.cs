using System;

using System.Diagnostics;


namespace RensaTor.Common.Base
{
    /// <summary>
    /// This class represents an error.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Message = {Message}")]
    public class CyErr
    {
        #region Standard Messages

        private const string m_okMsg = "Success!";

        private const string m_unknownFailureMsg = "Unknown failure.";
        #endregion

        /// <summary>
        /// Okay value: 'CyErr.Ok().ErrorId == 0;'
        /// </summary>
        public const int ID_OK = 0;
        /// <summary>
        /// Standard failure code. Means "I don't know" or "I don't care".
        /// </summary>
        public const int ID_FAIL = -1;

        #region Fields
        /// <summary>
        /// Starts as ID_FAIL so any path that does not set an id reports a failure.
        /// </summary>
        private int m_errId = CyErr.ID_FAIL;
        private System.Exception m_exception;
        private string m_msg;
        private StackTrace m_trace;
        #endregion

        /// <summary>
        /// Shared success instance built once by the static constructor and returned by Ok and OK.
        /// </summary>
        static CyErr m_ok;

        /// <summary>
        /// Uses the four-argument constructor, so the success value never carries a stack trace.
        /// </summary>
        static CyErr()
        {
            m_ok = new CyErr(ID_OK, null, null, m_okMsg);
        }

        private CyErr()
        {
        }

        #region Regular Constructors
        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(string msg)
            : this(CyErr.ID_FAIL, false, 2, null, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(int errId, string msg)
            : this(errId, false, null, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(int errId, bool captureStack, string msg)
            : this(errId, captureStack, 2, null, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="fmt">Message format to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(string fmt, params object[] args)
            : this(CyErr.ID_FAIL, false, 2, null, fmt, args)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="fmt">Message to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(int errId, string fmt, params object[] args)
            : this(errId, false, 2, null, fmt, args)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="fmt">Message to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(int errId, bool captureStack, string fmt, params object[] args)
            : this(errId, captureStack, 2, null, fmt, args)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="e">Related exception</param>
        public CyErr(System.Exception e)
            : this(CyErr.ID_FAIL, false, 2, e, null, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="e">Related exception</param>
        public CyErr(int errId, System.Exception e)
            : this(errId, false, 2, e, null, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="e">Related exception</param>
        public CyErr(int errId, bool captureStack, System.Exception e)
            : this(errId, captureStack, 2, e, null, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="e">Related exception</param>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(System.Exception e, string msg)
            : this(CyErr.ID_FAIL, false, 2, e, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="e">Related exception</param>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(int errId, System.Exception e, string msg)
            : this(errId, false, 2, e, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="e">Related exception</param>
        /// <param name="msg">Message to associate with this error.</param>
        public CyErr(int errId, bool captureStack, System.Exception e, string msg)
            : this(errId, captureStack, 2, e, msg, null)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="e">Related exception</param>
        /// <param name="fmt">Message to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(System.Exception e, string fmt, params object[] args)
            : this(CyErr.ID_FAIL, false, 2, e, fmt, args)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="e">Related exception</param>
        /// <param name="fmt">Message to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(int errId, System.Exception e, string fmt, params object[] args)
            : this(errId, false, 2, e, fmt, args)
        {
        }

        /// <summary>
        /// Simple constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="e">Related exception</param>
        /// <param name="fmt">Message to associate with this error.</param>
        /// <param name="args">Format arguments.</param>
        public CyErr(int errId, bool captureStack, System.Exception e, string fmt, params object[] args)
            : this(errId, captureStack, 2, e, fmt, args)
        {
        }

        /// <summary>
        /// The basic constructor.
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="captureStack">When true, captures a stack trace, for debuging purposes. It may be expensive to capture the stack so use judiciously. Defaults to false.</param>
        /// <param name="stackFramesToSkip">The positive number of stack trace frames to skip. The current stack frame is considered zero; its caller is one, and so forth. Defaults to 2 to skip this constructor, and its caller. Typically 2 is right, and you shouldn't have to pass anything.</param>
        /// <param name="e">Related exception</param>
        /// <param name="fmtOrMsg">Message to associate with this error.</param>
        /// <param name="args">Optional format arguments of 'msg' is a format string.</param>
        protected CyErr(int errId, bool captureStack, int stackFramesToSkip, System.Exception e, string fmtOrMsg, object[] args)
        {
            // When args are given the message is treated as a format string; a format error throws
            // from the constructor.
            if (args != null)
            {
                fmtOrMsg = string.Format(fmtOrMsg,args);
            }
            // Message fallback order: the given message, then the exception message, then the
            // fixed unknown-failure text, so Message is not null here.
            if (fmtOrMsg == null)
            {
                if (e != null)
                    fmtOrMsg = e.Message;
                else
                    fmtOrMsg = m_unknownFailureMsg;
            }

            m_errId = errId;

            m_exception = e;

            m_msg = fmtOrMsg;

            // The trace is captured only on request; skipping 2 frames leaves out this constructor
            // and the public constructor that called it.
            if (captureStack)
            {
                m_trace = new StackTrace(stackFramesToSkip, true);
            }
        }


        /// <summary>
        /// Makes an error by assigning all the members
        /// </summary>
        /// <param name="errId">Id returned by ErrId method</param>
        /// <param name="stackTrace">StackTrace or Null</param>
        /// <param name="e">Exception or Null</param>
        /// <param name="msg">Message</param>
        protected CyErr(int errId, StackTrace stackTrace, System.Exception e, string msg)
        {
            // Assigns members as given with no fallbacks, so msg, trace and exception may all be
            // null.
            m_errId = errId;
            m_trace = stackTrace;
            m_exception = e;
            m_msg = msg;
        }
        #endregion

        #region ErrorInfo Interface
        /// <summary>
        /// If available and non-null, returns a stack trace. It may be expensive to capture the stack, so be judicious.
        /// </summary>
        public StackTrace StackTrace
        {
            get
            {
                return m_trace;
            }
        }
        /// <summary>
        /// Returns true if available and non-null.
        /// </summary>
        public bool HasStackTrace
        {
            get
            {
                // True only when a trace was captured or passed in.
                return m_trace == null ? false : true;
            }
        }

        /// <summary>
        /// If available and non-null, returns wrapped exception thrown by lower layers.
        /// </summary>
        public System.Exception WrappedException
        {
            get
            {
                return m_exception;
            }
        }

        /// <summary>
        /// Returns true if available and non-null.
        /// </summary>
        public bool HasWrappedException
        {
            get
            {
                return m_exception == null ? false : true;
            }
        }

        /// <summary>
        /// Error id: An integer identifying the specific error. Set using one of the various constructors. Defaults to CyErr.ID_FAIL
        /// </summary>
        public int ErrorId
        {
            get
            {
                return m_errId;
            }
        }

        /// <summary>
        /// Error message: A concrete subclass must have an error message. Set using one of hte various constructors.
        /// </summary>
        public string Message
        {
            get
            {
                return m_msg;
            }
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return m_msg;
        }

        #endregion

        #region factory methods

        /// <summary>
        /// Singleton instance of an error that denotes a successful result. This error's errId field is equal to CyErr.ID_OK.
        /// </summary>
        public static CyErr Ok
        {
            get
            {
                return m_ok;
            }
        }

        /// <summary>
        /// Singleton instance of an error that denotes a successful result. This error's errId field is equal to CyErr.ID_OK.
        /// </summary>
        public static CyErr OK
        {
            get
            {
                return Ok;
            }
        }

        /// <summary>
        /// True if this error denotes that the associated operation was successful, false otherwise.
        /// </summary>
        public bool IsOk
        {
            get
            {
                // Success is decided only by the id; message and exception are ignored.
                return m_errId == ID_OK;
            }
        }

        /// <summary>
        /// True if this error denotes that the associated operation was successful, false otherwise.
        /// </summary>
        public bool IsOK
        {
            get
            {
                return IsOk;
            }
        }

        /// <summary>
        /// True if this error denotes that the associated operation failed, false otherwise.
        /// </summary>
        public bool IsNotOk
        {
            get
            {
                // Any id other than ID_OK, including positive ids, counts as a failure.
                return m_errId != ID_OK;
            }
        }

        /// <summary>
        /// True if this error denotes that the associated operation failed, false otherwise.
        /// </summary>
        public bool IsNotOK
        {
            get
            {
                return IsNotOk;
            }
        }
        #endregion

        #region operators
        /// <summary>
        /// Checks if the passed object is a CyErr and contains the same information as this instance. All exception stack traces and inner exceptions are compared.
        /// </summary>
        /// <param name="obj">The object to compare this instance to.</param>
        /// <returns>True when this object and the passed object are the same.</returns>
        public override bool Equals(object obj)
        {
            // Requires obj to be of this instance's runtime type or derived from it, so a subclass
            // instance can equal a base one but not the other way round.
            if (!this.GetType().IsInstanceOfType(obj))
                return false;

            var self = this;
            var other = (CyErr)obj;

            // Null is already excluded by the type test; this check keeps the cast result
            // explicit.
            if (System.Object.ReferenceEquals(other, null))
                return false;

            // Ids and messages must match exactly before the costlier string comparisons below.
            if (self.m_errId != other.m_errId || self.m_msg != other.m_msg)
                return false;

            // Exceptions are compared by their full text, including stack traces and inner
            // exceptions, not by reference.
            var exceptionA = self.m_exception == null ? string.Empty : self.m_exception.ToString();
            var exceptionB = other.m_exception == null ? string.Empty : other.m_exception.ToString();
            if (exceptionA != exceptionB)
                return false;

            // A missing trace compares equal to an empty string, so two errors without traces
            // match on this step.
            var stackTraceA = self.m_trace == null ? string.Empty : self.m_trace.ToString();
            var stackTraceB = other.m_trace == null ? string.Empty : other.m_trace.ToString();
            return stackTraceA == stackTraceB;
        }

        /// <summary>
        /// Gets a hash code for this CyErr instance. All exception stack traces and inner exceptions are taken into account.
        /// </summary>
        /// <returns>A hash code for this CyErr instance.</returns>
        public override int GetHashCode()
        {
            // Built from the same fields as Equals so that equal errors give equal hash codes.
            var exceptionString = this.m_exception == null ? string.Empty : this.m_exception.ToString();
            var stackTraceString = this.m_trace == null ? string.Empty : this.m_trace.ToString();

            // Throws if the message is null, which only the member-assigning constructor allows.
            return this.m_errId.GetHashCode() ^ exceptionString.GetHashCode() ^ this.m_msg.GetHashCode() ^ stackTraceString.GetHashCode();
        }

        /// <summary>
        /// Checks if two CyErr instances contain the same information.
        /// </summary>
        /// <param name="a">First instance to compare.</param>
        /// <param name="b">Second instance to compare.</param>
        /// <returns>True when both objects contain the exact same state. False otherwise.</returns>
        public static bool operator ==(CyErr a, CyErr b)
        {
            // Two nulls are equal; null against an instance is unequal; otherwise Equals decides.
            if (object.ReferenceEquals(a, null))
            {
                if (object.ReferenceEquals(b, null))
                    return true;
                else
                    return false;
            }
            return a.Equals(b);
        }

        /// <summary>
        /// Checks if two CyErr instances don't contain the same information.
        /// </summary>
        /// <param name="a">First instance to compare.</param>
        /// <param name="b">Second instance to compare.</param>
        /// <returns>True when both objects contain the exact same state. False otherwise.</returns>
        public static bool operator !=(CyErr a, CyErr b)
        {
            // Mirror of the equality operator so that != is always its negation.
            if (object.ReferenceEquals(a, null))
            {
                if (object.ReferenceEquals(b, null))
                    return false;
                else
                    return true;
            }
            return !a.Equals(b);
        }
        #endregion

        #region internal constructors
        /// <summary>
        /// For internal use only. Only use this if you're writing CyErr
        /// </summary>
        /// <param name="errId">Id of the error.</param>
        /// <param name="stackTrace">StackTrace or null.</param>
        /// <param name="exception">Related exception or null.</param>
        /// <param name="msg">Message to associate with this error.</param>
        /// <returns>Object reference</returns>
        public static CyErr pvt_MakeErr(int errId, StackTrace stackTrace, System.Exception exception, string msg)
        {
            // Passes all members through unchanged, with no default message or stack capture.
            return new CyErr(errId, stackTrace, exception, msg);
        }
        #endregion

    }
}
