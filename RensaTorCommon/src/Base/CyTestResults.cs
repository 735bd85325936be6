using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// This is used by the CyQuietListener class to package up test results for each test.
    /// </summary>
    public class CyTestResults
    {
        #region Constructor

        /// <summary>
        /// The timeout is in seconds and is kept as given, with no range check.
        /// </summary>
        public CyTestResults(CyTestStatus sts, Exception e, int timeout)
        {
            m_status = sts;
            m_exception = e;
            m_timeout = timeout;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The status
        /// </summary>
        public CyTestStatus Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// The exception that was thrown during the test
        /// </summary>
        public Exception Exception
        {
            get { return m_exception; }
        }

        /// <summary>
        /// The timeout in seconds
        /// </summary>
        public int Timeout
        {
            get { return m_timeout; }
        }

        #endregion

        #region Private Member Variables

        /// <summary>
        /// The fields are set only in the constructor, so a result never changes after it is
        /// created.
        /// </summary>
        private CyTestStatus m_status;
        private Exception m_exception;
        private int m_timeout;

        #endregion

    }
}
