/*
 * Represents an operation's outcome as an error id, a message, an optional wrapped exception and
 * an optional captured stack trace. The public constructors supply defaults, such as ID_FAIL when
 * no id is given and no stack capture unless asked. Most of them chain into one protected
 * constructor that formats the message and chooses a fallback text. Success is a shared instance
 * with ID_OK, and IsOk tests only the id. Equality compares id, message, exception text and trace
 * text, and the hash code and both operators follow that same rule.
 */
using System;
using System.Diagnostics;

namespace RensaTor.Automation
{
    /// <summary>
    /// The debugger shows ToString's one-line summary instead of the field list.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public class BelmeRixAutoErr : MarshalByRefObject
    {
        public const int ID_OK = 0;
        public const int ID_FAIL = -1;

        const string m_okMsg = "Success!";
        const string m_unknownFailureMsg = "Unknown failure.";
        /// <summary>
        /// The shared success instance is built through the four-argument protected constructor, so
        /// it has no trace and no exception and carries the fixed success message.
        /// </summary>
        static BelmeRixAutoErr m_ok = new BelmeRixAutoErr(ID_OK, null, null, m_okMsg);

        Exception m_exception;
        string m_msg;
        StackTrace m_trace;
        /// <summary>
        /// Starts as ID_FAIL, which the private parameterless constructor leaves in place along
        /// with a null message.
        /// </summary>
        int m_errId = ID_FAIL;

        BelmeRixAutoErr()
        { }

        /// <summary>
        /// Failure with ID_FAIL and a plain message; since args is null the text never goes through
        /// string.Format, so braces in it are kept literally.
        /// </summary>
        public BelmeRixAutoErr(string msg)
            : this(ID_FAIL, false, 2, null, msg, null)
        { }

        /// <summary>
        /// Resolves to the (errId, captureStack, Exception, message) overload with captureStack
        /// false and no exception, so no stack trace is recorded.
        /// </summary>
        public BelmeRixAutoErr(int errId, string msg)
            : this(errId, false, null, msg, null)
        { }

        public BelmeRixAutoErr(int errId, bool captureStack, string msg)
            : this(errId, captureStack, 2, null, msg, null)
        { }

        /// <summary>
        /// Formats fmt with args, e.g. ("Timeout after {0} ms", 500) gives "Timeout after 500 ms",
        /// and uses ID_FAIL.
        /// </summary>
        public BelmeRixAutoErr(string fmt, params object[] args)
            : this(ID_FAIL, false, 2, null, fmt, args)
        { }

        public BelmeRixAutoErr(int errId, string fmt, params object[] args)
            : this(errId, false, 2, null, fmt, args)
        { }

        public BelmeRixAutoErr(int errId, bool captureStack, string fmt, params object[] args)
            : this(errId, captureStack, 2, null, fmt, args)
        { }

        /// <summary>
        /// With no message supplied, the exception's own Message becomes the error text.
        /// </summary>
        public BelmeRixAutoErr(Exception e)
            : this(ID_FAIL, false, 2, e, null, null)
        { }

        public BelmeRixAutoErr(int errId, Exception e)
            : this(errId, false, 2, e, null, null)
        { }

        public BelmeRixAutoErr(int errId, bool captureStack, Exception e)
            : this(errId, captureStack, 2, e, null, null)
        { }

        public BelmeRixAutoErr(Exception e, string msg)
            : this(ID_FAIL, false, 2, e, msg, null)
        { }

        public BelmeRixAutoErr(int errId, Exception e, string msg)
            : this(errId, false, 2, e, msg, null)
        { }

        public BelmeRixAutoErr(int errId, bool captureStack, Exception e, string msg)
            : this(errId, captureStack, 2, e, msg, null)
        { }

        public BelmeRixAutoErr(Exception e, string fmt, params object[] args)
            : this(ID_FAIL, false, 2, e, fmt, args)
        { }

        public BelmeRixAutoErr(int errId, Exception e, string fmt, params object[] args)
            : this(errId, false, 2, e, fmt, args)
        { }

        public BelmeRixAutoErr(int errId, bool captureStack, Exception e, string fmt, params object[] args)
            : this(errId, captureStack, 2, e, fmt, args)
        { }

        /// <summary>
        /// Steps run in order: format first, only when args is non-null; then fall back to the
        /// exception's message; then fall back to "Unknown failure." when both are missing.
        /// </summary>
        protected BelmeRixAutoErr(int errId, bool captureStack, int stackFramesToSkip, Exception e, string fmtOrMsg, object[] args)
        {
            if (args != null)
                fmtOrMsg = string.Format(fmtOrMsg, args);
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
            // Skips stackFramesToSkip frames; the value 2 passed by the public constructors drops
            // this constructor and the one that chained to it, and true asks for file and line
            // info where symbols exist.
            if (captureStack)
                m_trace = new StackTrace(stackFramesToSkip, true);
        }

        /// <summary>
        /// Stores its arguments as given, with no formatting and no fallback, so a null message
        /// stays null; CreateFromCyErr is its public route.
        /// </summary>
        protected BelmeRixAutoErr(int errId, StackTrace stackTrace, Exception e, string msg)
        {
            m_errId = errId;
            m_trace = stackTrace;
            m_exception = e;
            m_msg = msg;
        }

        /// <summary>
        /// Gets the stack trace.
        /// </summary>
        /// <value>Null if the Error does not have a stack trace.</value>
        public StackTrace StackTrace { get { return m_trace; } }

        /// <summary>
        /// Determines whether the Error has a stack trace.
        /// </summary>
        /// <value><c>true</c> if has stack trace; otherwise, <c>false</c>.</value>
        public bool HasStackTrace { get { return (m_trace != null); } }

        /// <summary>
        /// Gets the wrapped exception.
        /// </summary>
        /// <value>Null if the Error does not have a wrapped exception.</value>
        public Exception WrappedException { get { return m_exception; } }

        /// <summary>
        /// Determines whether the Error has a wrapped exception.
        /// </summary>
        /// <value><c>true</c> if has wrapped exception; otherwise, <c>false</c>.</value>
        public bool HasWrappedException { get { return (m_exception != null); } }

        /// <summary>
        /// <para>The errId is an error's Id e.g. ID_OK, ID_FAIL or some sort
        /// of application specific code.</para>
        /// <para>If the Error is Ok (i.e. IsOk == true) then the errId will be
        /// set to ID_OK, otherwise it is a number the code handling a command's result
        /// can use to indicate what type of error has been encountered, which can then
        /// be used to display and/or handle it correctly.</para>
        /// </summary>
        public int ErrorId { get { return m_errId; } }

        /// <summary>
        /// The error's descriptive message.
        /// </summary>
        public string Message { get { return m_msg; } }

        /// <summary>
        /// Example: an ID_FAIL error wrapping an IOException with message "Disk full" prints
        /// "Msg=Disk full Exp=System.IO.IOException ErrId=-1"; with no exception, Exp shows "null".
        /// </summary>
        public override string ToString()
        {
            string exceptionType = HasWrappedException ? WrappedException.GetType().ToString() : "null";
            return string.Format("Msg={0} Exp={1} ErrId={2}", Message, exceptionType, ErrorId);
        }

        /// <summary>
        /// All three names return the same shared instance.
        /// </summary>
        public static BelmeRixAutoErr Ok { get { return m_ok; } }
        public static BelmeRixAutoErr OK { get { return Ok; } }
        public static BelmeRixAutoErr NO_ERROR { get { return Ok; } }
        /// <summary>
        /// Tests only the id, so any error built with ID_OK counts as OK whatever its message;
        /// comparing with == Ok also requires the success message, no exception and no trace.
        /// </summary>
        public bool IsOk { get { return (m_errId == ID_OK); } }
        public bool IsOK { get { return IsOk; } }
        public bool IsNotOk { get { return (m_errId != ID_OK); } }
        public bool IsNotOK { get { return IsNotOk; } }

        /// <summary>
        /// Equal when id and message match and the exception and trace texts match, with a missing
        /// exception or trace treated as empty text; distinct exception objects with identical
        /// ToString output therefore compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // obj must be an instance of this object's runtime type or a subclass, and null fails
            // this test.
            if (this.GetType().IsInstanceOfType(obj) == false)
                return false;

            BelmeRixAutoErr a = this;
            BelmeRixAutoErr b = (BelmeRixAutoErr)obj;
            if (ReferenceEquals(b, null))
                return false;

            if (a.m_errId == b.m_errId && a.m_msg == b.m_msg)
            {
                string excepA = (a.m_exception == null) ? string.Empty : a.m_exception.ToString();
                string excepB = (b.m_exception == null) ? string.Empty : b.m_exception.ToString();
                if (excepA == excepB)
                {
                    string strA = (a.m_trace == null) ? string.Empty : a.m_trace.ToString();
                    string strB = (b.m_trace == null) ? string.Empty : b.m_trace.ToString();
                    return strA == strB;
                }
            }

            return false;
        }

        /// <summary>
        /// XORs the hashes of the same four parts Equals compares, using empty text or 0 for
        /// missing ones, so equal errors get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            string excepStr = (m_exception == null) ? string.Empty : m_exception.ToString();
            string traceStr = (m_trace == null) ? string.Empty : m_trace.ToString();
            
            return m_errId.GetHashCode() ^
                excepStr.GetHashCode() ^ 
                ((m_msg == null) ? 0 : m_msg.GetHashCode()) ^ 
                traceStr.GetHashCode();
        }

        /// <summary>
        /// Two null references are equal and null never equals a non-null error; otherwise the
        /// result comes from Equals on the left operand.
        /// </summary>
        public static bool operator ==(BelmeRixAutoErr a, BelmeRixAutoErr b)
        {
            if (ReferenceEquals(a, null))
            {
                if (ReferenceEquals(b, null))
                    return true;
                return false;
            }
            else
                return a.Equals(b);
        }

        /// <summary>
        /// Mirrors == with each result negated.
        /// </summary>
        public static bool operator !=(BelmeRixAutoErr a, BelmeRixAutoErr b)
        {
            if (ReferenceEquals(a, null))
            {
                if (ReferenceEquals(b, null))
                    return false;
                return true;
            }
            else
                return !a.Equals(b);
        }

        /// <summary>
        /// Rebuilds an error from its parts as given, so the trace is kept and a null message is
        /// neither formatted nor replaced.
        /// </summary>
        public static BelmeRixAutoErr CreateFromCyErr(int errId, StackTrace stackTrace, Exception exception, string msg)
        {
            return new BelmeRixAutoErr(errId, stackTrace, exception, msg);
        }
    }
}
