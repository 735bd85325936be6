/*
 * Represents the outcome of an API call as an error id, a message, an optional wrapped exception
 * and an optional stack trace. The public constructors all funnel into one protected constructor
 * that formats the message, fills in a fallback text and captures a trace on request. Success is a
 * single shared instance with id ID_OK, built once in the static constructor. Two instances are
 * equal when id, message, exception text and trace text all match, and the operators handle null
 * on either side.
 */
using System;
using System.Diagnostics;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Data structure to return API error results.
    /// </summary>
    [DebuggerDisplay("Message = {Message}")]
    public class ZalbeVoErr
    {
        /// <summary>
        /// <para>Standard "OK" result id.  </para>
        /// <para>Not used often as Ok instance is to relied upon instead.</para>
        /// </summary>
        public const int ID_OK = 0;
        /// <summary>
        /// Standard "fail" result id.
        /// </summary>
        public const int ID_FAIL = -1;

        /// <summary>
        /// Message of the shared success instance.
        /// </summary>
        private const string m_okMsg = "Success!";
        /// <summary>
        /// Fallback message when neither a message nor an exception was given.
        /// </summary>
        private const string m_unknownFailureMsg = "Unknown failure.";
        /// <summary>
        /// Shared success instance; Ok and OK both return this same object.
        /// </summary>
        private static readonly ZalbeVoErr m_ok;

        private System.Exception m_exception;
        private string m_msg;
        private System.Diagnostics.StackTrace m_trace;

        /// <summary>
        /// Uses the non-formatting constructor, so the success instance has no exception and no
        /// trace.
        /// </summary>
        static ZalbeVoErr()
        {
            m_ok = new ZalbeVoErr(ID_OK, null, null, m_okMsg);
        }

        /// <summary>
        /// Field initializers run before each constructor body, so an instance starts as a failure
        /// until a constructor sets the id; the private parameterless constructor leaves it at
        /// ID_FAIL with a null message.
        /// </summary>
        private int m_errId = ID_FAIL;

        private ZalbeVoErr()
        {
        }

        /// <summary>
        /// Overloads without an id use ID_FAIL, and those without captureStack record no trace.
        /// </summary>
        public ZalbeVoErr(string msg)
            :this(ID_FAIL, false, 2, null, msg, null)
        { }

        public ZalbeVoErr(int errId, string msg)
            :this(errId, false, 2, null, msg, null)
        { }

        public ZalbeVoErr(int errId, bool captureStack, string msg)
            : this(errId, captureStack, 2, null, msg, null)
        { }

        /// <summary>
        /// When extra arguments are passed, the text goes through string.Format, so literal braces
        /// must be doubled; called with a string alone, the single-string overload is chosen and
        /// the text is kept as written.
        /// </summary>
        public ZalbeVoErr(string fmt, params object[] args)
            :this(ID_FAIL, false, 2, null, fmt, args)
        { }

        public ZalbeVoErr(int errId, string fmt, params object[] args)
            :this(errId, false, 2, null, fmt, args)
        { }

        public ZalbeVoErr(int errId, bool captureStack, string fmt, params object[] args)
            : this(errId, captureStack, 2, null, fmt, args)
        { }

        public ZalbeVoErr(System.Exception e)
            :this(ID_FAIL, false, 2, e, null, null)
        { }

        public ZalbeVoErr(int errId, System.Exception e)
            : this(errId, false, 2, e, null, null)
        { }

        public ZalbeVoErr(int errId, bool captureStack, System.Exception e)
            : this(errId, captureStack, 2, e, null, null)
        { }

        public ZalbeVoErr(System.Exception e, string msg)
            : this(ID_FAIL, false, 2, e, msg, null)
        { }

        public ZalbeVoErr(int errId, System.Exception e, string msg)
            : this(errId, false, 2, e, msg, null)
        { }

        public ZalbeVoErr(int errId, bool captureStack, System.Exception e, string msg)
            : this(errId, captureStack, 2, e, msg, null)
        { 
        }

        public ZalbeVoErr(System.Exception e, string fmt, params object[] args)
            :this(ID_FAIL, false, 2, e, fmt, args)
        { }

        public ZalbeVoErr(int errId, System.Exception e, string fmt, params object[] args)
            :this(errId, false, 2, e, fmt, args)
        { }

        public ZalbeVoErr(int errId, bool captureStack, System.Exception e, string fmt, params object[] args)
            :this(errId, captureStack, 2, e, fmt, args)
        { }

        /// <summary>
        /// Every public constructor passes stackFramesToSkip as 2: frame 0 is this constructor and
        /// frame 1 the public one that chained to it, so a captured trace begins at the code that
        /// created the error.
        /// </summary>
        protected ZalbeVoErr(int errId, bool captureStack, int stackFramesToSkip, System.Exception e, 
            string fmtOrMsg, object[] args)
        {
            // Example: fmtOrMsg "Port {0} failed" with args { "COM3" } becomes "Port COM3 failed".
            // With a null format and non-null args, string.Format throws.
            if (args != null)
                fmtOrMsg = string.Format(fmtOrMsg, args);
            // A missing message falls back first to the exception's message, then to the
            // unknown-failure text, so instances built here always have a non-null message.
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

            // The second argument asks for file and line details where they are available.
            if (captureStack)
                m_trace = new StackTrace(stackFramesToSkip, true);
        }

        /// <summary>
        /// Stores the values exactly as given, with no formatting, no message fallback and no trace
        /// capture.
        /// </summary>
        protected ZalbeVoErr(int errId, StackTrace stackTrace, System.Exception e, string msg)
        {
            m_errId = errId;
            m_trace = stackTrace;
            m_exception = e;
            m_msg = msg;
        }

        /// <summary> Gets the API error's associated stack trace </summary>
        public StackTrace StackTrace
        {
            get { return m_trace; }
        }

        /// <summary> Determines if API error instance has an associated stack trace </summary>
        public bool HasStackTrace
        {
            // True only when captureStack was set, or a non-null trace was handed to the storing
            // constructor.
            get { return (m_trace != null); }
        }

        /// <summary> Gets the instance's wrapped API exception </summary>
        public System.Exception WrappedException
        {
            get { return m_exception; }
        }

        /// <summary> Determines if API error instance has wrapped API error </summary>
        public bool HasWrappedException
        {
            get { return (m_exception != null); }
        }

        /// <summary>
        /// Gets the API error id
        /// </summary>
        public int ErrorId
        {
            get { return m_errId; }
        }

        /// <summary>
        /// Gets the API error message
        /// </summary>
        public string Message
        {
            get { return m_msg; }
        }

        /// <summary>
        /// Returns only the message, without the id or the exception.
        /// </summary>
        public override string ToString()
        {
            return m_msg;
        }

        public static ZalbeVoErr Ok
        {
            get { return m_ok; }
        }

        public static ZalbeVoErr OK
        {
            get { return Ok; }
        }

        /// <summary>
        /// Only the id is checked, so any instance with id 0 counts as OK whatever its message.
        /// </summary>
        public bool IsOk
        {
            get { return (m_errId == ID_OK); }
        }

        public bool IsOK
        {
            get { return IsOk; }
        }

        public bool IsNotOk
        {
            get { return !(m_errId == ID_OK); }
        }

        public bool IsNotOK
        {
            get { return IsNotOk; }
        }

        /// <summary>
        /// Value equality over id, message, exception and trace, compared as strings.
        /// </summary>
        public override bool Equals(object obj)
        {
            // obj passes only when it is of this instance's runtime type or derives from it; a
            // null obj returns false here.
            if (this.GetType().IsInstanceOfType(obj) == false)
                return false;

            ZalbeVoErr thisErr = this;
            ZalbeVoErr otherErr = (ZalbeVoErr)obj;

            if (object.ReferenceEquals(otherErr, null))
                return false;

            // Exceptions are compared by their ToString text, which includes type, message and
            // stack trace, so two distinct exception objects with the same text compare equal; a
            // missing exception or trace counts as empty text. Example: two new ZalbeVoErr(-1,
            // "x") without traces are equal.
            if (thisErr.m_errId == otherErr.m_errId
                && thisErr.m_msg == otherErr.m_msg)
            {
                string thisExStr = (thisErr.m_exception == null) ? "" : thisErr.m_exception.ToString();
                string otherExStr = (otherErr.m_exception == null) ? "" : otherErr.m_exception.ToString();
                if (thisExStr == otherExStr)
                {
                    string thisTraceStr = (thisErr.m_trace == null) ? "" : thisErr.m_trace.ToString();
                    string otherTraceStr = (otherErr.m_trace == null) ? "" : otherErr.m_trace.ToString();

                    return (thisTraceStr == otherTraceStr);
                }
            }

            return false;
        }

        /// <summary>
        /// XORs the hashes of the same four parts Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            string exStr = (m_exception == null) ? "" : m_exception.ToString();
            string traceStr = (m_trace == null) ? "" : m_trace.ToString();

            return m_errId.GetHashCode() ^ exStr.GetHashCode() ^ m_msg.GetHashCode() ^ traceStr.GetHashCode();
        }

        /// <summary>
        /// Two nulls are equal and a null left side never equals a non-null right; otherwise Equals
        /// decides, which returns false for a null right side.
        /// </summary>
        public static bool operator ==(ZalbeVoErr a, ZalbeVoErr b)
        {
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
        /// Mirrors == with the result negated.
        /// </summary>
        public static bool operator !=(ZalbeVoErr a, ZalbeVoErr b)
        {
            if (object.ReferenceEquals(a, null))
            {
                if (object.ReferenceEquals(b, null))
                    return false;
                else
                    return true;
            }

            return (!a.Equals(b));
        }

        /// <summary>
        /// Internal way to build an error around a trace taken elsewhere; it uses the storing
        /// constructor, so the message is kept exactly as passed.
        /// </summary>
        internal static ZalbeVoErr pvt_MakeErr(int errId, System.Diagnostics.StackTrace stackTrace, System.Exception exception, string msg)
        {
            return new ZalbeVoErr(errId, stackTrace, exception, msg);
        }
    }
}
