/*
 * Tests the host emulator's log file manager and its log options page. Each test runs against
 * settings held by a console unattended application whose data path is a fresh temp folder. The
 * constructor builds that application and acquires the settings, and Dispose disposes the current
 * application and deletes the folder, so every test starts from default settings. Two tests attach
 * the file log manager as an unattended display and check file names, rolling and restarting
 * through the files it leaves. Two show the options page in a form and check what it writes back
 * to the settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using NorleNo.Common.Base;
using RensaTor.Common.Base;
using RensaTor.HostEmulator;
using RensaTor.HostEmulator.GUI;
using RensaTor.HostEmulator.Properties;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one at a time, which these need since each builds and
    /// disposes the current application.
    /// </summary>
    [Collection("CyApp")]
    public class HostEmulatorLogFileTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no dashes) keeps each test instance's folder apart;
        /// the constructor passes it as the application data path, so the default log folder lands
        /// beneath it.
        /// </summary>
        readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "rensator-hst-" + Guid.NewGuid().ToString("N"));
        readonly BelmeRixHostEmulatorSettings m_settings;

        public HostEmulatorLogFileTests()
        {
            // Settings acquired after this come from the data folder just passed, which is why
            // LogOptionsPageSavesItsSettings can rebuild the application with these same arguments
            // to read saved values back.
            CyApp.CreateConsoleUnattendedApp(new[] { CyApp.CYCM_APP_DATA_PATH, m_dataDir });
            m_settings = CyApp.AquireSettings<BelmeRixHostEmulatorSettings>();
        }

        public void Dispose()
        {
            CyApp app = CyApp.GetCurrentApp();
            // GetCurrentApp may give null; only an existing application is disposed.
            if (app != null)
            {
                app.Dispose();
            }
            if (Directory.Exists(m_dataDir))
            {
                // Recursive delete removes the log files and saved settings together with the
                // folder.
                Directory.Delete(m_dataDir, true);
            }
        }

        /// <summary>
        /// Depth-first search that checks each child, then descends into it before moving to the
        /// next sibling; the first control of type T whose Text matches exactly wins, and null
        /// comes back when none does.
        /// </summary>
        static T FindControl<T>(Control parent, string text) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && c.Text == text)
                    return (T)c;
                T found = FindControl<T>(c, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        static string[] LogFiles(string folder)
        {
            // Bare file names, sorted so assertions can compare whole arrays in a fixed order.
            return Directory.GetFiles(folder, "*.log").Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void LogFileTakesPrefixStampAndSequenceNumberAndRollsAtTheSizeLimit()
        {
            string folder = m_settings.GetDefaultLogFolder();
            // The default folder lies under the data path from the constructor and already exists
            // before any file is logged.
            Assert.StartsWith(m_dataDir, folder);
            Assert.True(Directory.Exists(folder));

            m_settings.FileNamePrefix = "Trace";
            m_settings.LimitLogFileSize = true;
            // With a size of 1 and the 1024 * 1024 character write below, a single write fills the
            // first file.
            m_settings.LogFileSize = 1;
            m_settings.AppendSequenceNumberToLogFileName = true;
            // Start 5, step 3: the first file ends in _005 and the next in _008 (5 + 3),
            // zero-padded to three digits as the patterns below expect.
            m_settings.LogFileSeqNumStart = 5;
            m_settings.LogFileSeqIncrement = 3;

            string first, second;
            using (BelmeRixLogFileDispMgr fileLog = new BelmeRixLogFileDispMgr(m_settings))
            {
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { fileLog });
                CyApp.CurrentMsgMgr.WriteLine("first line");

                // Single fails unless the first line made exactly one .log file, and returns its
                // name.
                first = Assert.Single(LogFiles(folder));
                // Prefix, then a year-month-day_hour-minute-second stamp, then the sequence
                // number.
                Assert.Matches(@"^Trace_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d_005\.log$", first);

                // Once the file holds a megabyte, the next write the watcher sees makes the manager
                // roll to the next number, with the same stamp.
                fileLog.Write(new string('x', 1024 * 1024), CyStsMsgLevel.LEVEL_0, null);
                // Only the number changes between the two names, as the stamp stays the same.
                second = first.Replace("_005.log", "_008.log");
                // Polls at most 100 times, 200 ms apart (about 20 s), writing each time so the
                // watcher gets further writes to react to.
                for (int i = 0; i < 100 && !File.Exists(Path.Combine(folder, second)); i++)
                {
                    Thread.Sleep(200);
                    CyApp.CurrentMsgMgr.WriteLine("still logging");
                }
                // On failure the message lists the files that do exist.
                Assert.True(File.Exists(Path.Combine(folder, second)), string.Join(",", LogFiles(folder)));
                // The watcher's thread makes the file first and then takes it as the log's writer.
                Thread.Sleep(500);
                // Written after the switch, so this line is expected in a rolled file rather than
                // the first one.
                CyApp.CurrentMsgMgr.WriteLine("after the roll");
            }

            // The log file is opened for this writer only; it is read once closed. The watcher can
            // see the full file more than once before it rolls, so the text is in the newest file.
            Assert.StartsWith("first line", File.ReadAllText(Path.Combine(folder, first)));
            // Names share prefix and stamp and have zero-padded numbers, so the last in sorted
            // order is the highest number, e.g. _011 after _008.
            Assert.Contains("after the roll", File.ReadAllText(Path.Combine(folder, LogFiles(folder).Last())));
        }

        [Fact]
        public void SavingWithForceCreateNewLogFileStartsTheNumbersAgain()
        {
            // LogFiles lists this folder with Directory.GetFiles, which throws on a missing
            // folder.
            Directory.CreateDirectory(m_dataDir);
            m_settings.LogFolderPath = m_dataDir;
            m_settings.FileNamePrefix = "Run";
            // Without a stamp, a name is just prefix and number, e.g. "Run" and 1 give
            // Run_001.log.
            m_settings.AppendDateTimeStampToLogFileName = false;
            m_settings.LimitLogFileSize = true;
            m_settings.LogFileSeqNumStart = 1;

            using (BelmeRixLogFileDispMgr fileLog = new BelmeRixLogFileDispMgr(m_settings))
            {
                CyApp.CurrentMsgMgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { fileLog });
                CyApp.CurrentMsgMgr.WriteLine("old session");
                // The first write creates the file.
                Assert.Equal(new[] { "Run_001.log" }, LogFiles(m_dataDir));

                m_settings.FileNamePrefix = "New";
                // After Save with ForceCreateNewLogFile, the next write goes to a new file under
                // the new prefix, numbered from the start value again.
                m_settings.ForceCreateNewLogFile = true;
                m_settings.Save();
                CyApp.CurrentMsgMgr.WriteLine("new session");

                Assert.Equal(new[] { "New_001.log", "Run_001.log" }, LogFiles(m_dataDir));
                // Exact equality shows that only the old line is in the old file and that
                // WriteLine ends it with Environment.NewLine.
                Assert.Equal("old session" + Environment.NewLine, File.ReadAllText(Path.Combine(m_dataDir, "Run_001.log")));
            }
            // A disposed manager has closed its file and writes no more.
            CyApp.CurrentMsgMgr.WriteLine("after dispose");
            // Read after the using block; the file holds just "new session", so the write after
            // dispose did not reach it.
            Assert.Equal("new session" + Environment.NewLine, File.ReadAllText(Path.Combine(m_dataDir, "New_001.log")));
        }

        [Fact]
        public void LogOptionsPageSavesItsSettings()
        {
            // With the JSON folder shown as stored, the page has no restart notice to show.
            m_settings.JsonLogFolderPath = m_settings.GetDefaultJsonLogFolder();
            using (Form form = new Form())
            {
                BelmeRixHostEmulatorLogOptions page = new BelmeRixHostEmulatorLogOptions(m_settings);
                page.Dock = DockStyle.Fill;
                form.Controls.Add(page);
                form.Show();
                // Lets the shown form process its pending messages before the test reads the
                // page's controls.
                Application.DoEvents();

                bool dirty = false;
                // Subscribed after the form is shown, so only the changes made below can set the
                // flag.
                page.Dirty += (s, e) => dirty = true;
                CheckBox fileLogging = FindControl<CheckBox>(page, "Automatically log commands and responses to a file");
                // Defaults have file logging off.
                Assert.False(fileLogging.Checked);
                fileLogging.Checked = true;
                Assert.True(dirty);
                FindControl<CheckBox>(page, "Use custom log file name prefix").Checked = true;
                FindControl<CheckBox>(page, "Append date-time stamp").Checked = false;

                // OnApplyOk writes the control states into m_settings, which the assertions below
                // read after the form is disposed.
                page.OnApplyOk();
            }

            Assert.True(m_settings.FileLoggingEnabled);
            Assert.False(m_settings.UseDefaultLogFileName);
            Assert.False(m_settings.AppendDateTimeStampToLogFileName);

            // The values were saved: a new application reads them back.
            CyApp.GetCurrentApp().Dispose();
            CyApp.CreateConsoleUnattendedApp(new[] { CyApp.CYCM_APP_DATA_PATH, m_dataDir });
            BelmeRixHostEmulatorSettings saved = CyApp.AquireSettings<BelmeRixHostEmulatorSettings>();
            Assert.True(saved.FileLoggingEnabled);
            Assert.False(saved.AppendDateTimeStampToLogFileName);

            // Reset to defaults puts the log settings back.
            using (BelmeRixHostEmulatorLogOptions page = new BelmeRixHostEmulatorLogOptions(saved))
            {
                // The page is never shown; ResetToDefaults acts on the settings object it was
                // built with.
                page.ResetToDefaults();
            }
            Assert.False(saved.FileLoggingEnabled);
            Assert.True(saved.AppendDateTimeStampToLogFileName);
        }

        [Fact]
        public void LogOptionsPagePutsRejectedEntriesBack()
        {
            // The stored JSON folder is no rooted path; the sequence start box is in use.
            m_settings.JsonLoggingEnabled = true;
            // A relative path that the page rejects when its box loses the focus.
            m_settings.JsonLogFolderPath = "json";
            m_settings.FileLoggingEnabled = true;
            m_settings.LimitLogFileSize = true;
            m_settings.AppendSequenceNumberToLogFileName = true;
            m_settings.LogFileSeqNumStart = 5;
            using (Form form = new Form())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                BelmeRixHostEmulatorLogOptions page = new BelmeRixHostEmulatorLogOptions(m_settings);
                page.Dock = DockStyle.Fill;
                form.Controls.Add(page);
                form.Show();
                Application.DoEvents();
                // The user presses OK on each message box.
                int boxes = 0;
                // Every open form other than the test's own is treated as a message box; ToList
                // copies OpenForms first, as closing a form changes that collection.
                closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => { boxes++; f.Close(); });
                closer.Start();
                // Find with true searches all descendants; Single fails unless exactly one control
                // has the name.
                Control seqStart = page.Controls.Find("m_seqNumStartTxtBox", true).Single();
                Control jsonFolder = page.Controls.Find("m_jsonLogDirPathTxtBox", true).Single();
                Control other = FindControl<CheckBox>(page, "Automatically log commands and responses to a file");

                // A start number past 65535 is put back when the box loses the focus.
                seqStart.Focus();
                // 70000 exceeds 65535, the ushort maximum, so leaving the box puts back the loaded
                // 5.
                seqStart.Text = "70000";
                other.Focus();
                Application.DoEvents();
                Assert.Equal("5", seqStart.Text);

                // The rejected JSON folder goes back to the folder that was loaded.
                jsonFolder.Focus();
                other.Focus();
                Application.DoEvents();
                // Both rejections together opened exactly one message box.
                Assert.Equal(1, boxes);
                Assert.Equal("json", jsonFolder.Text);

                // After both entries were put back, OK stores the loaded values unchanged.
                page.OnApplyOk();
            }
            Assert.Equal(5, m_settings.LogFileSeqNumStart);
            Assert.Equal("json", m_settings.JsonLogFolderPath);
        }
    }
}
