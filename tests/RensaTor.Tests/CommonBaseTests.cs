/*
 * Exercises the common base library through its public types: the status-message manager routing
 * questions and written text to attended and unattended displays, the console, message-box and GUI
 * displays, the application singleton with its switches and persisted per-user settings, the
 * file-name and I/O error helpers, and the validated property bag. All tests in the class share
 * the CyApp collection, so only one application exists at a time. Dispose runs after each test,
 * ending any current application and deleting that test's temporary data directory. The console
 * test swaps the process-wide console streams and puts them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using RensaTor.Common.Base;
using Xunit;
using static NorleNo.Common.Base.CyStsMsgDisp;

namespace RensaTor.Tests
{
    /// <summary>
    /// Tests that create a CyApp (a process-wide singleton) run one at a time in this collection.
    /// </summary>
    [CollectionDefinition("CyApp", DisableParallelization = true)]
    public class CyAppCollection
    {
    }

    /// <summary>
    /// The provider attribute routes persistence through the local file provider; the app test
    /// expects it to write "&lt;full type name&gt;.settings" under the application data path. Each
    /// property reads and writes the indexer under a string key that must match the property name
    /// exactly.
    /// </summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CommonBaseTestSettings : CyApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("none")]
        public string Text
        {
            get { return (string)this["Text"]; }
            set { this["Text"] = value; }
        }

        /// <summary>
        /// The default string is turned into a Rectangle by its type converter, so "0, 0, 0, 0"
        /// yields an empty rectangle until a stored value replaces it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0, 0, 0")]
        public System.Drawing.Rectangle Bounds
        {
            get { return (System.Drawing.Rectangle)this["Bounds"]; }
            set { this["Bounds"] = value; }
        }

        /// <summary>
        /// A unit-test application is expected to see this "Normal" default even after a console
        /// app has stored Maximized.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState State
        {
            get { return (FormWindowState)this["State"]; }
            set { this["State"] = value; }
        }
    }

    /// <summary>
    /// Sharing the CyApp collection keeps these tests from running alongside any other test that
    /// creates the singleton application.
    /// </summary>
    [Collection("CyApp")]
    public class CommonBaseTests : IDisposable
    {
        /// <summary>
        /// Records what the manager hands to it and answers with a fixed result.
        /// </summary>
        class RecordingDisplay : CyStsMsgDisp
        {
            /// <summary>
            /// Shown gets "module.msgId" for each displayed message and Written gets each written
            /// line, so a test can count which display a message reached; Answer, NO unless
            /// changed, is what DisplayMsg returns.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public readonly List<string> Written = new List<string>();
            public CyDialogResult Answer = CyDialogResult.NO;

            public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
            {
                Shown.Add(module + "." + msg.MsgId);
                return Answer;
            }

            public override void Write(string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs)
            {
                Written.Add(msg);
            }

            /// <summary>
            /// A new empty list is returned on each read, so this display never has nested
            /// displays.
            /// </summary>
            public override IEnumerable<ICyStsMsgDisp> Displays { get { return new List<ICyStsMsgDisp>(); } }
        }

        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own directory and
        /// no settings file carries over between tests.
        /// </summary>
        readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "rensator-base-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The application is disposed before its data directory is removed; both steps check
        /// first, so tests that created neither still pass through here.
        /// </summary>
        public void Dispose()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                app.Dispose();
            }
            if (Directory.Exists(m_dataDir))
            {
                Directory.Delete(m_dataDir, true);
            }
        }

        /// <summary>
        /// CyFormatMsg builds the summary line and also yields the document location handed to
        /// ShowMsg; the message offers yes/no answers, and the return is what the manager decides,
        /// which can be NOT_DISPLAYED.
        /// </summary>
        static CyDialogResult ShowQuestion(CyStsMsgMgr mgr, CyStsMsgLevel level, CyStsMsgType type)
        {
            CyDocLoc loc;
            string line = mgr.CyFormatMsg(out loc, "tst", "M0001", CyStsMsgFormat.SUMMARY, "Continue?");
            return mgr.ShowMsg("tst", "M0001", line, "Continue?", "", null, level, type, CyStsMsgResult.YES_NO, loc);
        }

        [Fact]
        public void MessageManagerFiltersByLevelAndHandsTypesToItsDisplays()
        {
            // This manager passes only levels up to LEVEL_5, and only errors and warnings, to its
            // unattended displays.
            CyStsMsgMgr mgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_5, CyStsMsgType.ERROR | CyStsMsgType.WARNING, false);
            RecordingDisplay log = new RecordingDisplay();
            mgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { log });

            // No attended display: nobody is asked and the first answer offered is the result.
            Assert.Same(CyDialogResult.YES, ShowQuestion(mgr, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.ERROR));
            // The log saw the question once, recorded in its "module.msgId" form.
            Assert.Equal(new[] { "tst.M0001" }, log.Shown);

            RecordingDisplay user = new RecordingDisplay();
            mgr.SetAttendedDisplay(user);
            // Registering a display as the attended one is expected to switch it to ATTENDED
            // response mode.
            Assert.Equal(CyStsMsgDisp.CyUserResponseMode.ATTENDED, user.ResponseMode);

            // A question is outside the log's type mask but is still put to the user.
            Assert.Same(CyDialogResult.NO, ShowQuestion(mgr, CyStsMsgLevel.LEVEL_0, CyStsMsgType.CYSTS_MSGTYPE_QUESTION));
            // The counts stay at one each: the log skipped the question, while the user display
            // saw it and answered with its default NO.
            Assert.Single(log.Shown);
            Assert.Single(user.Shown);

            // The registry warning of cmn is raised at LEVEL_7, above this manager's maximum.
            Assert.Same(CyDialogResult.NOT_DISPLAYED, cmn.UnableToAccessRegistryEntry(mgr, @"SOFTWARE\x", "denied"));
            Assert.Single(log.Shown);
            Assert.Single(user.Shown);

            // Written text goes to the unattended displays only, formatted only when given arguments.
            mgr.WriteLine("{0,3}ms", 7);
            mgr.LogFileWriteLine("a {brace}");
            // "{0,3}" pads 7 to width three, giving "  7ms"; the second line had no arguments, so
            // its braces stay literal; both gain a newline.
            Assert.Equal(new[] { "  7ms" + Environment.NewLine, "a {brace}" + Environment.NewLine }, log.Written);
            Assert.Empty(user.Written);

            mgr.Dispose();
            // After Dispose nothing is shown, not even an error at LEVEL_0.
            Assert.Same(CyDialogResult.NOT_DISPLAYED, ShowQuestion(mgr, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR));
        }

        [Fact]
        public void ConsoleDisplayAsksOnlyWhenAttended()
        {
            CyStsMsgMgr mgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, CyStsMsgType.ALL, true);
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetOut(output);
                // "no" sits in standard input throughout, so the two asserts below show which
                // console display actually reads it.
                Console.SetIn(new StringReader("no" + Environment.NewLine));

                CyStsMsgDispCon console = new CyStsMsgDispCon();
                mgr.AddUnattenedDisplay(new ICyStsMsgDisp[] { console });
                // An unattended console display prints the question but does not read input, so
                // the first offered answer, YES, comes back.
                Assert.Same(CyDialogResult.YES, ShowQuestion(mgr, CyStsMsgLevel.LEVEL_0, CyStsMsgType.QUESTION));

                CyStsMsgMgr attendedMgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, CyStsMsgType.ALL, true);
                attendedMgr.SetAttendedDisplay(new CyStsMsgDispCon());
                // An attended console display reads the queued "no" and returns NO.
                Assert.Same(CyDialogResult.NO, ShowQuestion(attendedMgr, CyStsMsgLevel.LEVEL_0, CyStsMsgType.QUESTION));
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            // Both console displays wrote to the captured output, which must contain the question
            // line and the answer prompt.
            Assert.Contains("Question: Continue?", output.ToString());
            Assert.Contains("[Yes/No]", output.ToString());
        }

        [Fact]
        public void MessageBoxOffersTheAnswersOfTheMessage()
        {
            // YES_NO is expected to map the accept button to Yes and the cancel button to No;
            // RETRY_CANCEL maps them to Retry and Cancel.
            using (CyMessageBox box = new CyMessageBox("tst.M0001", "Continue?", "", CyStsMsgType.QUESTION, CyStsMsgResult.YES_NO, true))
            {
                Assert.Equal(DialogResult.Yes, ((Button)box.AcceptButton).DialogResult);
                Assert.Equal(DialogResult.No, ((Button)box.CancelButton).DialogResult);
            }
            using (CyMessageBox box = new CyMessageBox("tst.M0002", "Failed", "", CyStsMsgType.ERROR, CyStsMsgResult.RETRY_CANCEL, false))
            {
                Assert.Equal(DialogResult.Retry, ((Button)box.AcceptButton).DialogResult);
                Assert.Equal(DialogResult.Cancel, ((Button)box.CancelButton).DialogResult);
            }
        }

        [Fact]
        public void GuiDisplayReturnsTheAnswerClickedInTheBox()
        {
            // The unit-test application is created with its data under this test's directory
            // before the GUI display is used.
            CyApp.CreateUnitTestApp(new[] { CyApp.CYCM_APP_DATA_PATH, m_dataDir });
            CyStsMsgMgr mgr = new CyStsMsgMgr(CyStsMsgLevel.LEVEL_9, CyStsMsgType.ERROR, false);
            mgr.SetAttendedDisplay(new CyStsMsgDispGui());

            string shownSummary = null;
            // A WinForms timer ticks on the UI thread while ShowQuestion blocks in the box's modal
            // loop, so the handler can find the visible CyMessageBox, read the summary label and
            // press cancel; stopping first keeps a later tick from clicking again.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    CyMessageBox box = f as CyMessageBox;
                    if (box != null && box.Visible)
                    {
                        timer.Stop();
                        shownSummary = box.Controls[0].Controls[1].Text;
                        ((Button)box.CancelButton).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            // Cancel maps to No, as the message-box test shows, so the result is NO.
            Assert.Same(CyDialogResult.NO, ShowQuestion(mgr, CyStsMsgLevel.LEVEL_0, CyStsMsgType.QUESTION));
            timer.Dispose();
            Assert.Equal("Continue?", shownSummary);
        }

        [Fact]
        public void AppTakesItsSwitchesAndSettingsPersistUnderAppDataPath()
        {
            // "-f my.plugins" are expected to pass through to CommandLineArgs, while the data-path
            // switch with its value and "-.testToolVersion 3.4" are consumed, setting AppDataPath
            // and AppVersion 3.4.
            string[] args = { "-f", "my.plugins", CyApp.CYCM_APP_DATA_PATH, m_dataDir, "-.testToolVersion", "3.4" };
            CyApp app = CyApp.CreateConsoleUnattendedApp(args);
            Assert.Equal(m_dataDir, CyApp.AppDataPath);
            Assert.Equal(new[] { "-f", "my.plugins" }, app.CommandLineArgs);
            Assert.Equal(new Version(3, 4), app.AppVersion);
            // The install location is expected to be the parent of the executable's folder,
            // compared with trailing separators trimmed.
            Assert.Equal(Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath)), app.InstallLocation.TrimEnd('/', '\\'));

            CommonBaseTestSettings settings = CyApp.AquireSettings<CommonBaseTestSettings>();
            // While the application lives, AquireSettings hands back the same instance on every
            // call.
            Assert.Same(settings, CyApp.AquireSettings<CommonBaseTestSettings>());
            Assert.Equal("none", settings.Text);
            // The value holds XML-special characters, so the round trip checks that they survive
            // storage intact.
            settings.Text = "a <b> & c";
            settings.State = FormWindowState.Maximized;
            settings.Bounds = new System.Drawing.Rectangle(10, 20, 300, 400);
            // Leaving the application saves the settings.
            app.Dispose();

            Assert.True(File.Exists(Path.Combine(m_dataDir, typeof(CommonBaseTestSettings).FullName + ".settings")));
            // A new application built with the same arguments is expected to load the values saved
            // when the previous one was disposed.
            CyApp.CreateConsoleUnattendedApp(args);
            settings = CyApp.AquireSettings<CommonBaseTestSettings>();
            Assert.Equal("a <b> & c", settings.Text);
            Assert.Equal(FormWindowState.Maximized, settings.State);
            Assert.Equal(new System.Drawing.Rectangle(10, 20, 300, 400), settings.Bounds);

            // ResetSetting restores only the named setting's default; State keeps its stored
            // Maximized.
            settings.ResetSetting("Text");
            Assert.Equal("none", settings.Text);
            Assert.Equal(FormWindowState.Maximized, settings.State);
            // This ends the application before a unit-test app is created with the same arguments,
            // whose settings must start from defaults even though a stored file exists.
            CyApp.GetCurrentApp().Dispose();

            // A unit-test application never starts from stored values.
            CyApp.CreateUnitTestApp(args);
            settings = CyApp.AquireSettings<CommonBaseTestSettings>();
            Assert.Equal(FormWindowState.Normal, settings.State);
        }

        [Fact]
        public void FileNameChecksReportTheResourceTexts()
        {
            // "con" is rejected as reserved even with an extension, and the empty name gets its
            // own message.
            Assert.Equal("The name is a reserved name.", CyFile.IsValidName("con.txt").Message);
            Assert.Equal("The name cannot be empty.", CyFile.IsValidName("").Message);
            Assert.True(CyFile.IsValidName("log.txt").IsOk);

            string missing = Path.Combine(m_dataDir, "missing");
            // The placeholders are filled from the arguments and the exception's own message is
            // appended after a space.
            CyErr err = CyIo.ConvertException(new IOException("gone"), "Unable to move '{0}' to '{1}'.", missing, "b");
            Assert.Equal("Unable to move '" + missing + "' to 'b'. gone", err.Message);
        }

        /// <summary>
        /// Describes a ushort property with default 1 whose validator rejects 0 and returns its
        /// reason in msg; the copy constructor and Clone let a cloned bag hold its own descriptor.
        /// </summary>
        class HandleDesc : CyPropDescriptor
        {
            public HandleDesc()
                : base("Handle", (ushort)1, "Attribute handle", "Request",
                       (PropertyDescriptor pd, object v, out string msg) =>
                       {
                           msg = (ushort)v == 0 ? "0 is not a handle" : null;
                           return msg == null;
                       }, "handle")
            {
            }

            public HandleDesc(HandleDesc orig) : base(orig) { }

            public override CyPropDescriptor Clone() { return new HandleDesc(this); }
        }

        [Fact]
        public void PropertyBagSetsValidatedValuesByInsensitiveName()
        {
            CyPropBag bag = new CyPropBag("Read", "read page");
            bag.AddProp(new HandleDesc());
            Assert.False(bag.HaveAnyValuesChanged());

            // "0" parses as a ushort but fails the validator, and the error carries the
            // validator's text; "abc" fails earlier, when parsing.
            CyErr err = bag.SetPropertyValueFromString("handle", "0", false);
            Assert.True(err.IsNotOk);
            Assert.Contains("0 is not a handle", err.Message);
            Assert.True(bag.SetPropertyValueFromString("handle", "abc", false).IsNotOk);

            Assert.True(bag.SetPropertyValueFromString("handle", "17", false).IsOk);
            Assert.True(bag.HaveAnyValuesChanged());
            object value;
            // Lookups succeed with "handle", the descriptor's last constructor argument, but
            // "Handle", its first argument, finds nothing.
            Assert.True(bag.GetPropertyObject("handle", out value));
            Assert.Equal((ushort)17, value);
            Assert.False(bag.GetPropertyObject("Handle", out value));

            // The clone holds its own values: setting 0 on the copy makes only the copy invalid.
            CyPropBag copy = bag.Clone();
            copy.SetPropertyValue("handle", (ushort)0);
            string msg;
            Assert.False(copy.PropertiesValid(out msg));
            Assert.True(bag.PropertiesValid(out msg));
            string text;
            Assert.True(bag.GetPropertyAsString("handle", out text));
            Assert.Equal("17", text);
            // The bag is expected to act as its own type descriptor, so TypeDescriptor returns the
            // very collection instance from bag.Properties.
            Assert.Same(bag.Properties, TypeDescriptor.GetProperties(bag));
        }
    }
}
