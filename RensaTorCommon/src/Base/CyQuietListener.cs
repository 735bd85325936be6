using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A listener that records everything and generates no output.
    /// </summary>
    public class CyQuietListener : ICyTestListener
    {
        /// <summary>
        /// Only used by TestFinished, and only when a debugger is attached; unlike the console
        /// listener there is no prompt otherwise.
        /// </summary>
        bool m_brkOnTestFail;
        bool m_suiteStarted = false;
        bool m_suiteFinished = false;
        /// <summary>
        /// Names are stored without their suite, so two fixtures with the same name in different
        /// suites give duplicate entries.
        /// </summary>
        List<String> m_fixturesStarted = new List<string>();
        List<String> m_fixturesFinished = new List<string>();
        List<String> m_testsStarted = new List<string>();
        /// <summary>
        /// Keyed by test name alone, so it relies on CyDictionary.Add's handling of a repeated key
        /// when two tests share a name.
        /// </summary>
        CyDictionary<String, CyTestResults> m_testsFinished = new CyDictionary<string, CyTestResults>();

        /// <summary>
        /// Constructor
        /// </summary>
        public CyQuietListener()
            : this(false)
        {
        }

        /// <summary>
        /// Constructor when breaking on first test failure
        /// </summary>
        /// <param name="brkOnTestFail"> brkOnTestFail </param>
        public CyQuietListener(bool brkOnTestFail)
        {
            this.m_brkOnTestFail = brkOnTestFail;

        }

        /// <summary>
        /// The suite has started - track value.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void SuiteStarted(ICySuiteInfo info)
        {
            m_suiteStarted = true;
        }

        /// <summary>
        /// The suite has finished - track value.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void SuiteFinished(ICySuiteInfo info)
        {
            m_suiteFinished = true;
        }

        /// <summary>
        /// A fixture is about to get exercised.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void FixtureStarted(ICyFixtureInfo info)
        {
            m_fixturesStarted.Add(info.FixtureName);
        }

        /// <summary>
        /// A fixture has stopped.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void FixtureFinished(ICyFixtureInfo info)
        {
            m_fixturesFinished.Add(info.FixtureName);
        }

        /// <summary>
        /// A test is about to get exercised.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void TestStarted(ICyTestInfo info)
        {
            m_testsStarted.Add(info.TestName);
        }

        /// <summary>
        /// The test is complete.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public bool TestFinished(ICyTestInfo info)
        {
            // The status, exception and timeout are copied into a CyTestResults so the caller can
            // inspect them after the run.
            m_testsFinished.Add(info.TestName, new CyTestResults(info.Status, info.Exception, info.Timeout));
            if (info.Status != CyTestStatus.PASS)
            {
                if (Debugger.IsAttached &&	m_brkOnTestFail)
                {
                    Debugger.Break();
                }
            }
            // Always false: any break has already happened here, so the caller should not break
            // again.
            return false;
        }

        /// <summary>
        /// Report the results of the tests.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public bool Report(ICyTestInfo info)
        {
            // Always true, but the harness never calls this through TestFinished, since
            // TestFinished returns on its own.
            return true;
        }


        /// <summary>
        /// A no-op.  This Listener writes nothing to the console.
        /// </summary>
        /// <param name="fmt"></param>
        /// <param name="args"></param>
        public void Write(string fmt, params object[] args)
        {
        }


        /// <summary>
        /// If a test suite was started.  Useful for testing the harness.
        /// </summary>
        public bool DidSuiteStart
        {
            // The flags are set only to true and never reset, so a reused listener keeps reporting
            // the first run.
            get { return m_suiteStarted; }
        }

        /// <summary>
        /// If a test suite was finished.  Useful for testing the harness.
        /// </summary>
        public bool DidSuiteFinish
        {
            get { return m_suiteFinished; }
        }

        /// <summary>
        /// A list of all Fixtures that were started.  Useful for testing the harness.
        /// </summary>
        public List<String> FixturesStarted
        {
            // The live list is returned, so a caller that changes it changes the listener's
            // record.
            get { return m_fixturesStarted; }
        }

        /// <summary>
        /// A list of all Fixtures that finished.  Useful for testing the harness.
        /// </summary>
        public List<String> FixturesFinished
        {
            get { return m_fixturesFinished; }
        }

        /// <summary>
        /// A list of all Tests that were started.  Useful for testing the harness.
        /// </summary>
        public List<String> TestsStarted
        {
            get { return m_testsStarted; }
        }

        /// <summary>
        /// A dictionary of all Tests that finished with the test status and 
        /// any  exception that was thrown.  Useful for testing the harness.
        /// </summary>
        public CyDictionary<String, CyTestResults> TestsFinished
        {
            get { return m_testsFinished; }
        }
    }
}
