namespace RensaTor.Common.Hardware
{
    using System;
    using System.IO.Ports;
    using System.Management;

    using RensaTor.Common.Base;
    using RensaTor.Common.Datatypes;



    /// <summary>
    /// Marks a message class with its opcode, written as a hex string.
    /// </summary>
    public sealed class BelmeRixDongleCmdAttribute : Attribute
    {
        public ushort OpCode
        {
            get
            {
                // The string is parsed on every read, so a malformed value throws only when OpCode
                // is used, not when the attribute is applied. For example, "068C" gives 1676, and
                // values above FFFF overflow.
                return Convert.ToUInt16(this.OpCodeStr, 16);
            }
        }

        public string OpCodeStr { get; private set; }
        public BelmeRixDongleCmdAttribute(string opCodeStr)
        {
            this.OpCodeStr = opCodeStr;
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
        /// Boolean.Parse accepts only "True" or "False" (case-insensitive, surrounding whitespace
        /// allowed) and throws on anything else. When the timeout is disabled, RequestTimeOut stays
        /// 0.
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
        {
            m_timeOutEnabled = Boolean.Parse(timeoutEnabled);
            if (m_timeOutEnabled)
            {
                m_timeOut = int.Parse(timeoutMilliSeconds);
                // A negative value disables the timeout instead of throwing, yet RequestTimeOut
                // still reports the negative number. A value of 0 stays enabled.
                if (m_timeOut < 0)
                {
                    m_timeOutEnabled = false;
                }
            }
        }
    }
}
