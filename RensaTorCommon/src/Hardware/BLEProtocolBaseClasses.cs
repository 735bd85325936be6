/*
 * Declares two attributes that describe dongle protocol messages. BelmeRixDongleCmdAttribute keeps
 * a message's opcode as a hex string, turns it into a number on each read, and records the range
 * of protocol versions that contain the message. BelmeRixDongleCmdRequestTimeoutAttribute records
 * whether a request uses a timeout and how many milliseconds it is; both values can be given as
 * strings, which are parsed when the attribute is constructed.
 */
namespace RensaTor.Common.Hardware
{
    using System;

    using RensaTor.Common.Base;
    using RensaTor.Common.Datatypes;



    public sealed class BelmeRixDongleCmdAttribute : Attribute
    {
        /// <summary>
        /// Parses OpCodeStr in base 16 on every read, so "068B" gives 0x068B. Text that is not hex,
        /// or a value above FFFF, makes this getter throw; the constructor does not check it.
        /// </summary>
        public ushort OpCode
        {
            get
            {
                return Convert.ToUInt16(this.OpCodeStr, 16);
            }
        }

        /// <summary>
        /// The newest protocol version the tool speaks.
        /// </summary>
        public static readonly Version LATEST_VERSION = new Version(1, 2);

        public string OpCodeStr { get; private set; }

        /// <summary>
        /// The protocol version that brought this message in.
        /// </summary>
        public Version InitialProtocolVersion { get; private set; }

        /// <summary>
        /// False for a message that a later protocol version replaced.
        /// </summary>
        public bool IsActive { get { return m_lastActiveProtocolVersion == null; } }

        /// <summary>
        /// Null means the message has no end version, and that is the only case in which IsActive
        /// is true.
        /// </summary>
        private Version m_lastActiveProtocolVersion;

        public BelmeRixDongleCmdAttribute(string opCodeStr)
            : this(opCodeStr, "1.0", null)
        {
        }

        /// <summary>
        /// Formats the enum value as four upper-case hex digits, so a value of 0x0694 becomes
        /// "0694" and OpCode reads back the same number. The message gets version 1.0 and no end
        /// version.
        /// </summary>
        public BelmeRixDongleCmdAttribute(BelmeRixDongleCommandId.L2CAPModuleCmds opCode)
            : this(((ushort)opCode).ToString("X4"))
        {
        }

        /// <summary>
        /// A message of protocol versions initialProtocolVersion up to lastActiveProtocolVersion
        /// (null: up to the latest).
        /// </summary>
        public BelmeRixDongleCmdAttribute(string opCodeStr, string initialProtocolVersion, string lastActiveProtocolVersion)
        {
            this.OpCodeStr = opCodeStr;
            this.InitialProtocolVersion = new Version(initialProtocolVersion);
            // Version parsing throws for text such as "1" or "a.b", so a malformed version string
            // fails when the attribute is constructed.
            m_lastActiveProtocolVersion = (lastActiveProtocolVersion == null) ? null : new Version(lastActiveProtocolVersion);
        }

        /// <summary>
        /// The last protocol version that has this message; null while it is active.
        /// </summary>
        public Version GetLastActiveInProtocolVersion()
        {
            return m_lastActiveProtocolVersion;
        }
    }

    public sealed class BelmeRixDongleCmdRequestTimeoutAttribute : Attribute
    {
        private const int DEFAULT_REQUEST_TIMEOUT_IN_MS = 1000;
        public bool RequestTimeOutEnabled { get { return m_timeOutEnabled; } }
        public int RequestTimeOut { get { return m_timeOut; } }


        private bool m_timeOutEnabled;
        private int m_timeOut;

        /// <summary>
        /// Boolean.Parse accepts "true" or "false" in any case and throws on other text. When
        /// enabled, the timeout is the 1000 ms default; when disabled, m_timeOut keeps its default
        /// of 0.
        /// </summary>
        public BelmeRixDongleCmdRequestTimeoutAttribute(string timeoutEnabled)
        {
            m_timeOutEnabled = Boolean.Parse(timeoutEnabled);
            if (m_timeOutEnabled)
            {
                m_timeOut = DEFAULT_REQUEST_TIMEOUT_IN_MS;
            }
        }

        public BelmeRixDongleCmdRequestTimeoutAttribute(string timeoutEnabled, string timeoutMilliSeconds)
            : this(Boolean.Parse(timeoutEnabled), timeoutMilliSeconds)
        {
        }

        /// <summary>
        /// Turns the number back into a string so it goes through the same parse and sign check as
        /// the string form.
        /// </summary>
        public BelmeRixDongleCmdRequestTimeoutAttribute(bool timeoutEnabled, int timeoutMilliSeconds)
            : this(timeoutEnabled, timeoutMilliSeconds.ToString())
        {
        }

        private BelmeRixDongleCmdRequestTimeoutAttribute(bool timeoutEnabled, string timeoutMilliSeconds)
        {
            m_timeOutEnabled = timeoutEnabled;
            if (m_timeOutEnabled)
            {
                m_timeOut = int.Parse(timeoutMilliSeconds);
                // A negative value turns the timeout off but keeps the number: "-5" leaves
                // RequestTimeOut at -5 while RequestTimeOutEnabled reads false.
                if (m_timeOut < 0)
                {
                    m_timeOutEnabled = false;
                }
            }
        }
    }
}
