/*
 * Prints suite, fixture and test progress to the console, timing each level with its own stopwatch
 * and comparing memory and GC counts against baselines taken when the suite, and optionally each
 * fixture, starts. Each Started callback resets and starts its stopwatch and each Finished
 * callback stops it, so the harness must pair them in order for the printed times to mean
 * anything. TestFinished appends every test's elapsed time to a list, which SuiteFinished appends
 * to a CSV file when the CYHARNESS_TIME_LOG environment variable is set. Failed tests are passed
 * to Report, which prints the details and can stop in an attached debugger or raise a Trace.Fail
 * prompt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A simple console / stdout-based listener.
    /// </summary>
    public class CyTestConsoleListener : ICyTestListener
    {
        /// <summary>
        /// Set once in the constructor; Report and the FAIL_CHECK branch of TestFinished read it to
        /// decide whether to break or return true.
        /// </summary>
        readonly bool m_brkOnFailure;
        /// <summary>
        /// Memory and GC baselines written by the start callbacks and read by the matching finish
        /// callbacks to report the change since the start.
        /// </summary>
        long m_memoryAtSuiteStart;
        long m_memoryAtFixtureStart;
        int m_numOfGCsAtSuiteStart;
        int m_numOfGCsAtFixtureStart;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyTestConsoleListener()
            : this(false)
        {
        }

        /// <summary>
        /// One stopwatch per level, so a running test does not disturb the fixture or suite timers.
        /// </summary>
        readonly Stopwatch m_testTime = new Stopwatch();
        readonly Stopwatch m_fixtureTime = new Stopwatch();
        readonly Stopwatch m_suiteTime = new Stopwatch();
        /// <summary>
        /// Keys have the form "Suite,Fixture,Test", so each CSV row reads as three name columns
        /// followed by the time in milliseconds.
        /// </summary>
        List<KeyValuePair<string, TimeSpan>> m_testTimes = new List<KeyValuePair<string, TimeSpan>>();

        /// <summary>
        /// Constructor with the option to break on a test failure
        /// </summary>
        /// <param name="brkOnFailure"> brkOnFailure </param>
        public CyTestConsoleListener(bool brkOnFailure)
        {
            this.m_brkOnFailure = brkOnFailure;
        }

        /// <summary>
        /// The suite has started. Track the memory baseline.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void SuiteStarted(ICySuiteInfo info)
        {
            WriteLine("===========================================================================");
            WriteLine ("= Started Suite: {0} at {1}", info.SuiteName, DateTime.Now);
            WriteLine();
            // The GC count comes back through the out parameter and the memory figure as the
            // return value.
            m_memoryAtSuiteStart = CyBasic.MemoryStats(out m_numOfGCsAtSuiteStart);
            // Resetting first keeps a listener that is reused for a second suite from adding to
            // the previous suite's elapsed time.
            m_suiteTime.Reset();
            m_suiteTime.Start();
        }

        /// <summary>
        /// The suite has finished.
        /// </summary>
        /// <param name="info">the test suite information</param>
        public void SuiteFinished(ICySuiteInfo info)
        {
            m_suiteTime.Stop();
            TimeSpan finish = m_suiteTime.Elapsed;

            ReportSuiteMemoryStats(info.SuiteName, m_memoryAtSuiteStart, m_numOfGCsAtSuiteStart);

            WriteLine();
            // The {0:n0} format rounds and groups the milliseconds, so 12345.6 prints as "12,346"
            // in an English culture.
            WriteLine ("= Finished Suite: {0} ({1} pass, {2} fail) at {3} in {4} ms", 
                     info.SuiteName, info.TestsPassed, info.TestsFailed, DateTime.Now, 
                     String.Format("{0:n0}", finish.TotalMilliseconds));
            WriteLine("===========================================================================");

            // If the variable is unset the call returns null and no file is written; a write
            // failure comes back as a CyErr instead of an exception.
            String testTimelogFile = Environment.GetEnvironmentVariable("CYHARNESS_TIME_LOG");
            if(testTimelogFile != null)
            {
                DumpTestTimeCsv(testTimelogFile);
            }
        }

        /// <summary>
        /// A fixture is about to get exercised.  Track the memory baseline.
        /// </summary>
        /// <param name="info">the test fixture information</param>
        public void FixtureStarted(ICyFixtureInfo info)
        {
            WriteLine("    ======================================");
            WriteLine ("    = Started Fixture: {0}.{1} at {2}", info.SuiteName, info.FixtureName, DateTime.Now);
            WriteLine();
            // The same flag guards the report in FixtureFinished, so a baseline is read only for
            // fixtures that took one.
            if (info.GatherMemoryUsage)
            {
                m_memoryAtFixtureStart = CyBasic.MemoryStats(out m_numOfGCsAtFixtureStart);
            }
            m_fixtureTime.Reset();
            m_fixtureTime.Start();
        }

        /// <summary>
        /// This fixture has completed execution.
        /// </summary>
        /// <param name="info">the test fixture information</param>
        public void FixtureFinished(ICyFixtureInfo info)
        {
            m_fixtureTime.Stop();
            TimeSpan finish = m_fixtureTime.Elapsed;

            if (info.GatherMemoryUsage)
            {
                ReportFixtureMemoryStats(info.SuiteName, info.FixtureName, 
                                     m_memoryAtFixtureStart, m_numOfGCsAtFixtureStart);
            }
            WriteLine();
            WriteLine ("    = Finished Fixture: {0}.{1} at {2} in {3} ms", 
                     info.SuiteName, info.FixtureName, DateTime.Now, String.Format("{0:n0}", finish.TotalMilliseconds));
            WriteLine("    ======================================");
        }

        /// <summary>
        /// This test is about to get exercised.  Print some information, 
        /// something like a test ID is common to aid in parsing the Console output.
        /// </summary>
        /// <param name="info">the test information</param>
        public void TestStarted(ICyTestInfo info)
        {
            // Only hours and minutes are printed here; the elapsed time appears later on the
            // FINISH line.
            WriteLine ("    START : {0}.{1} at {2}", info.SuiteName, info.TestName, DateTime.Now.ToShortTimeString());
            m_testTime.Reset();
            m_testTime.Start();
        }

        /// <summary>
        /// This is called to report results, usually Failures.  Return true if 
        /// debugging should break here.
        /// </summary>
        /// <param name="info">the test info</param>
        [DebuggerHidden]
        public bool Report(ICyTestInfo info)
        {
            // Every failure case sets printFileAtLineNum so the file and line follow the message;
            // PASS sets neither.
            bool retval = true;
            bool printFileAtLineNum = false;

            // Written without a newline; the case below finishes the line, giving for example
            // "Suite.Test failed check: message".
            if (info.Status != CyTestStatus.PASS)
                Write("{0}.{1}", info.SuiteName, info.TestName);
            switch (info.Status)
            {
                case CyTestStatus.PASS:
                    retval = false;
                    break;
                case CyTestStatus.FAIL_CHECK:
                    retval = true;
                    if (String.IsNullOrEmpty(info.FailureMessage))
                    {
                        WriteLine (" failed check");
                    }
                    else
                    {
                        WriteLine (" failed check: " + info.FailureMessage);
                    }
                    // A single-string argument selects the non-format WriteLine overload, so
                    // braces in the stack trace print literally.
                    WriteLine (info.FailureStackTrace);
                    printFileAtLineNum = true;
                    break;
                case CyTestStatus.FAIL_EXCEPTION:
                    WriteLine (" failed with exception");
                    DumpException(info);
                    printFileAtLineNum = true;
                    break;
                case CyTestStatus.FAIL_TIMEOUT:
                    WriteLine (" failed with timeout");
                    WriteLine (String.Format ("        TIMEOUT (sec) : {0}", info.Timeout)); 
                    WriteLine (info.FailureStackTrace);
                    printFileAtLineNum = true;
                    break;
                case CyTestStatus.FAIL_NO_EXCEPTION:
                    WriteLine (" failed, expected an exception");
                    printFileAtLineNum = true;
                    break;
                case CyTestStatus.FAIL_NO_TIMEOUT:
                    WriteLine (" failed, expected to timeout");
                    printFileAtLineNum = true;
                    break;
                case CyTestStatus.FAIL_WRONG_EXCEPTION:
                    WriteLine (" failed, threw wrong exception");
                    printFileAtLineNum = true;
                    break;
                // Any status not listed above, including values added to CyTestStatus later, fails
                // this assertion.
                default:
                    Trace.Assert (false, String.Format("Test in unexpected state: {0}", 
                                                    info.Status));
                    break;
            }
            if (printFileAtLineNum)
            {
                WriteLine ("        at file={0}", info.FailureFileName);
                WriteLine ("           line={0}", info.FailureLineNumber);
            }
            // Breaking happens only for failures when the flag is set; in that case retval stays
            // true, otherwise the else branch forces false.
            if (m_brkOnFailure && (info.Status != CyTestStatus.PASS))
            {
                bool debugging = Debugger.IsAttached;
                if (debugging)
                {
                    // Without an attached debugger, the Trace.Fail call below shows the suite,
                    // fixture, test and failure location.
                    Debugger.Break();
                }
                else
                {
                    // pause/prompt for input
                    Trace.Fail (String.Format ("Unit test failed: {0}.{1}.{2}", 
                                               info.SuiteName, info.FixtureName, info.TestName),
                                "Suite    = " + info.SuiteName 
                                + "\nFixture  = " + info.FixtureName
                                + "\nTest     = " + info.TestName + "\n"
                                + "\nat " + info.FailureFileName + ":" + info.FailureLineNumber
                                + "\nAdditional details available in console window "
                                + "and/or via the debugger.");
                }
            }
            else
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// The test is complete.  You may print something here,
        /// if shorthand / terse reporting is of interest.  Return true
        /// if debugging should break here.
        /// </summary>
        /// <param name="info">the test info</param>
        public bool TestFinished(ICyTestInfo info)
        {
            // The test stopwatch is stopped before any output is written, so console time is not
            // counted in the test's duration.
            m_testTime.Stop();
            TimeSpan finish = m_testTime.Elapsed;
            m_testTimes.Add(new KeyValuePair<string, TimeSpan>(
                info.SuiteName + "," + info.FixtureName + "," + info.TestName, finish)); 

            // Written without a newline so a pass can append " pass N ms" on the same line;
            // failure text is appended to this line too.
            DoWrite (String.Format("    FINISH: {0}.{1}", info.SuiteName, info.TestName));
            if (info.Status == CyTestStatus.PASS)
                WriteLine (" pass {0} ms", String.Format("{0:n0}", finish.TotalMilliseconds));
            // A failed check is printed here and returns the break flag directly without calling
            // Report, so no debugger break or prompt happens for it; every other status, PASS
            // included, goes to Report.
            if (info.Status == CyTestStatus.FAIL_CHECK)
            {
                Write("{0}.{1}", info.SuiteName, info.TestName);
                WriteLine (" failed check");
                WriteLine ("        at file={0}", info.FailureFileName);
                WriteLine ("           line={0}", info.FailureLineNumber);
                return m_brkOnFailure;
            }
            return Report(info);
        }

        /// <summary>
        /// Prepend a tag for the sake of parsing the Console output
        /// and then print the supplied output.
        /// </summary>
        /// <param name="fmt"> fmt </param>
        /// <param name="args"> args </param>
        public void Write (string fmt, params object[] args)
        {
            // The format string is always run through String.Format, so literal braces in fmt must
            // be doubled.
            DoWrite (String.Format (fmt, args));
        }

        /// <summary>
        /// Dump timing information for tests to a file
        /// </summary>
        /// <param name="fileName"> fileName </param>
        public CyErr DumpTestTimeCsv(String fileName)
        {
            CyErr err = CyErr.Ok;
            try
            {
                // The second argument opens the file in append mode, creating it if needed, so
                // every suite adds its rows after those already there.
                using (StreamWriter sw = new StreamWriter(fileName, true))
                {
                    for(int i=0;i<m_testTimes.Count;i++)
                    {
                        sw.Write(m_testTimes[i].Key);
                        sw.Write(",");
                        // Each row ends with the raw TotalMilliseconds, for example "S,F,T,12.5".
                        sw.WriteLine(m_testTimes[i].Value.TotalMilliseconds);                        
                    }
                }
            }
            catch(Exception ex)
            {
                err = new CyErr(ex);
            }
            return err;
        }

        /// <summary>
        /// Clear test execution timings
        /// </summary>
        public CyErr ClearTestTimes()
        {
            // The list keeps growing across suites until cleared, and each dump writes the whole
            // list again.
            m_testTimes.Clear();
            return CyErr.Ok;
        }
        
        #region traditional Unity end-of-test reporting methods

        /// <summary>
        /// The suite baselines are passed in explicitly; the returned value is not used by
        /// SuiteFinished.
        /// </summary>
        static long ReportSuiteMemoryStats(string suiteName, long memoryAtStart, int numOfGCsAtStart)
        {
            return CyBasic.MemoryStatsReport ("Suite", suiteName, memoryAtStart, numOfGCsAtStart);
        }

        long ReportFixtureMemoryStats (string suiteName, string fixtureName, 
                                       long memoryAtStart, int numOfGCsAtStart)
        {
            // The report is labelled "Fixture" with the name "Suite.Fixture".
            return CyBasic.MemoryStatsReport ("Fixture", 
                                              string.Format("{0}.{1}", suiteName, fixtureName), 
                                              memoryAtStart, numOfGCsAtStart);
        }


        /// <summary>
        /// Walks the InnerException chain from the outermost exception inward, printing type,
        /// message and stack trace for each level until it reaches null.
        /// </summary>
        void DumpException (ICyTestInfo info)
        {
            Exception ex = info.Exception;
            while (ex != null)
            {
                WriteLine (String.Format ("        EXCEPTION TYPE: {0}", ex.GetType()));
                WriteLine (String.Format ("        EXCEPTION MSG : {0}", ex.Message));
                WriteLine ("        EXCEPTION TRC :");
                WriteLine (ex.StackTrace);
                ex = ex.InnerException;
            }
        }


        #endregion


        #region IO methods

        /// <summary>
        /// All output funnels through Console.Write, so redirecting Console.Out redirects this
        /// listener as well.
        /// </summary>
        static void DoWrite (string msg)
        {
            Console.Write (msg);
        }

        void WriteLine ()
        {
            // The platform's newline is used, so line endings match the host system.
            DoWrite (System.Environment.NewLine);
        }

        static void WriteLine (string msg)
        {
            // The message is written as given, without formatting.
            DoWrite (msg);
            DoWrite (System.Environment.NewLine);
        }

        static void WriteLine (string fmt, params object[] args)
        {
            // Chosen only when format arguments are supplied; the call with a bare string goes to
            // the overload above.
            DoWrite (string.Format (fmt, args));
            DoWrite (System.Environment.NewLine);
        }

        #endregion
    }
}
