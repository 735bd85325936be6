/*
 * Runs rensator.exe twice from a throwaway install folder and checks what a driver plugin inside
 * the program recorded. HostEmulatorRun builds that folder from the repository's schema and filter
 * files, a generated plugin file and a link to the test build output. It then starts the program
 * with run.txt set to "first" and then "second", collecting each run's exit result and the
 * key=value lines the driver leaves in result.txt. HostEmulatorTestDriverPlugin reads run.txt to
 * pick its pass. The first pass works the view, target selection, log and settings, and turns on
 * file and JSON logging so that the second pass can see the JSON file. HostEmulatorRunTests look
 * the recorded values up through Value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Framework;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Runs rensator.exe twice (mono, MONO_IOMAP=all, the display of xvfb-run) with the plugins the
    /// host emulator uses, the stand-in dongles and the driver plugin below, which works the host
    /// emulator the way a user does and writes what it sees to result.txt. The second run, on the
    /// same settings, shows the JSON log that the first run turned on.
    /// </summary>
    public class HostEmulatorRun : IDisposable
    {
        /// <summary>
        /// Holds key=value records: the result.txt lines first, then one exit line per run. Value
        /// reads the last match, so a key recorded twice yields its later value.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Everything both runs printed, or the missing-plugin message when no run was started;
        /// Describe appends it to each failed expectation.
        /// </summary>
        public readonly StringBuilder Output = new StringBuilder();
        public readonly string Install;

        /// <summary>
        /// Each entry is an assembly file name and a class name separated by '|'. They are written
        /// to the plugin file in this order, with the driver plugin last.
        /// </summary>
        private static readonly string[] PLUGINS =
        {
            "RensaTorHardwareMgrTargetsDongle.dll|RensaTor.HardwareMgr.BelmeRixTransportMgrPlugin",
            "RensaTorHardwareMgrTargetsDongle.dll|RensaTor.HardwareMgr.LanneRioPlugin",
            "RensaTorHardwareMgrTargetsDongle.dll|RensaTor.HardwareMgr.Targets.Dongle.BelmeRixDongleTransportPlugin",
            "RensaTorStandInDonglePlugin.dll|RensaTor.Stubs.DonglePlugin.BelmeRixStandInDonglePlugin",
            "RensaTorProfileMgr.dll|RensaTor.ProfileMgr.BelmeRixHostProfileMgrPlugin",
            "RensaTorProfilesGenericProfile.dll|RensaTor.Profiles.GenericProfile.CyneRenPlugin",
            "RensaTorHostEmulator.dll|RensaTor.HostEmulator.BelmeRixHostEmulatorPlugin",
            "RensaTor.Tests.dll|" + typeof(HostEmulatorTestDriverPlugin).FullName,
        };

        public HostEmulatorRun()
        {
            // A fresh folder per fixture, so the two runs share it but separate test sessions do
            // not.
            Install = Path.Combine(Path.GetTempPath(), "rensator-hstrun-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Install, "conf"));
            Directory.CreateDirectory(Path.Combine(Install, "dtd"));
            // The trailing '/' is trimmed so that the first Path.GetDirectoryName step goes to the
            // parent folder, and so the link target has no trailing separator.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string repo = bin;
            // Walks up from the build output until the folder holding RensaTor.sln is found. At
            // the file system root GetDirectoryName gives null, and Path.Combine then throws
            // instead of looping.
            while (!File.Exists(Path.Combine(repo, "RensaTor.sln")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            // The plugin schema is copied unconditionally, so a missing file makes File.Copy throw
            // and the fixture fails. The filter and its schema that follow are copied only when
            // they exist.
            File.Copy(Path.Combine(repo, "RensaTor/dtd/cyplugins.xsd"), Path.Combine(Install, "dtd/cyplugins.xsd"));
            foreach (string data in new[] { "conf/rensator_device_filter.xml", "dtd/rensatordevicefilter.xsd" })
            {
                if (File.Exists(Path.Combine(repo, "RensaTor", data)))
                    File.Copy(Path.Combine(repo, "RensaTor", data), Path.Combine(Install, data));
            }

            StringBuilder plugins = new StringBuilder("<plugins xmlns=\"http://vendor.example/xsd/cyplugins\">\n");
            foreach (string p in PLUGINS)
            {
                string[] parts = p.Split('|');
                // A plugin class the build lacks stops the start with a modal message; the run is
                // not started then.
                string assembly = Path.Combine(bin, parts[0]);
                // GetType returns null for an absent class rather than throwing. When a plugin is
                // missing, no run happens, Lines stays empty, and every Expect fails showing this
                // message.
                if (!File.Exists(assembly) || Assembly.LoadFrom(assembly).GetType(parts[1]) == null)
                {
                    Output.Append("The build has no plugin " + parts[1]);
                    return;
                }
                plugins.AppendFormat("  <plugin assembly=\"{0}\" classname=\"{1}\" />\n", parts[0], parts[1]);
            }
            File.WriteAllText(Path.Combine(Install, "conf/rensator.plugins"), plugins + "</plugins>\n");
            // The bin folder is a symbolic link to the test build output, so the program runs the
            // freshly built assemblies, including this one.
            using (Process ln = Process.Start("ln", string.Format("-s \"{0}\" \"{1}\"", bin, Path.Combine(Install, "bin"))))
            {
                ln.WaitForExit();
            }

            // The order matters: both runs use the same appdatapath, so the second run starts with
            // the settings the first run saved.
            Start("first");
            Start("second");
            // Inserted at index 0 so the two exit lines stay after the driver's records.
            string result = Path.Combine(Install, "result.txt");
            if (File.Exists(result))
                Lines.InsertRange(0, File.ReadAllLines(result));
        }

        private void Start(string run)
        {
            // The driver plugin reads this file to choose which pass to drive.
            File.WriteAllText(Path.Combine(Install, "run.txt"), run);
            int exitCode;
            // The flag returned by RunMono, waiting at most 120000 ms, is recorded as exit.first
            // or exit.second. Output collects what the program writes.
            bool exited = ProgramRun.RunMono(ProgramRun.MonoStart(Path.Combine(Install, "bin/rensator.exe"), string.Format("-.appdatapath \"{0}\"", Path.Combine(Install, "data"))),
                120000, Output, out exitCode);
            Lines.Add("exit." + run + "=" + exited);
        }

        public string Value(string key)
        {
            // For example, with the line "exit.first=True" and the key "exit.first", this returns
            // "True". An absent key gives null.
            string line = Lines.LastOrDefault(l => l.StartsWith(key + "="));
            return line == null ? null : line.Substring(key.Length + 1);
        }

        public string Describe()
        {
            return string.Join("\n", Lines) + "\n--- output ---\n" + Output;
        }

        public void Dispose()
        {
            // The link is removed with File.Delete first, so the link itself is deleted rather
            // than the build folder it points to.
            File.Delete(Path.Combine(Install, "bin"));
            Directory.Delete(Install, true);
        }
    }

    /// <summary>
    /// As a class fixture, one HostEmulatorRun and its two runs serve all the tests below.
    /// </summary>
    public class HostEmulatorRunTests : IClassFixture<HostEmulatorRun>
    {
        private readonly HostEmulatorRun m_run;

        public HostEmulatorRunTests(HostEmulatorRun run)
        {
            m_run = run;
        }

        private void Expect(string key, string value)
        {
            // All expected values are non-null, so a key the driver never recorded fails. The
            // message carries every record and the program output.
            Assert.True(value == m_run.Value(key), key + ": expected " + value + ", got " + m_run.Value(key) + "\n" + m_run.Describe());
        }

        [Fact]
        public void ProgramClosesWithAProfileSelectedAndWithout()
        {
            Expect("exit.first", "True");
            Expect("exit.second", "True");
        }

        [Fact]
        public void ViewFillsTheMainWindowWithTheProfileAreaAboveTheLog()
        {
            Expect("view.dock", "Fill");
            Expect("view.split", "Horizontal");
            Expect("view.logCaption", "Log");
            Expect("view.logViewer", "True");
        }

        [Fact]
        public void UserPicksATargetAndItsProfileIsLoaded()
        {
            Expect("start.dialogTargets", "BLE 4.1 stand-in dongle (STANDIN1)|BLE 4.2 stand-in dongle (STANDIN2)|BLE 4.1 stand-in dongle (STANDIN3)");
            Expect("start.target", "BLE 4.2 stand-in dongle (STANDIN2)");
            Expect("start.profileView", "CyneRenView");
            Expect("start.handshake", "True");
        }

        [Fact]
        public void ResetDongleTargetAsksBeforeLeavingTheConnectedTarget()
        {
            Expect("reset.dialog", "True");
            Expect("reset.question", "True");
            Expect("reset.switched", "True");
            Expect("reset.oldProfileDisposed", "True");
            // reset.stackInitFailed is recorded only when a message box appeared after the switch.
            // That branch expects the failure text and the target's release; otherwise the new
            // profile view is expected.
            if (m_run.Value("reset.stackInitFailed") != null)
            {
                Expect("reset.stackInitFailed", "True");
                Expect("reset.releasedAfterFailure", "True");
            }
            else
            {
                Expect("reset.profileView", "CyneRenView");
            }
        }

        [Fact]
        public void LogClearsSavesAndKeepsItsBufferLimit()
        {
            Expect("log.cleared", "True");
            Expect("log.saved", "True");
            Expect("log.limited", "True");
            Expect("log.unlimited", "True");
        }

        [Fact]
        public void FileLoggingAndJsonLoggingFollowTheLogSettings()
        {
            Expect("options.logPage", "True");
            // The log file, closed with the program, holds the commands sent to the second target.
            string log = File.ReadAllText(Path.Combine(m_run.Install, "Run.log"));
            Assert.Contains("Command:", log);
            // JSON logging is switched on during the first pass, so its file is absent when that
            // pass ends and present in the second run.
            Expect("json.firstRun", "False");
            Expect("json.secondRun", "True");
            // The closed file is expected to be a JSON array, opening with '[' and ending with
            // ']'.
            string json = File.ReadAllText(Path.Combine(m_run.Install, "json", "Json.json")).Trim();
            Assert.StartsWith("[", json);
            Assert.EndsWith("]", json);
        }
    }

    /// <summary>
    /// Drives the running program from its own thread; UI work goes to the GUI thread. The host
    /// emulator's classes are reached by reflection, as a plugin of another assembly sees them.
    /// </summary>
    public class HostEmulatorTestDriverPlugin : ProgramDriverPlugin
    {
        /// <summary>
        /// Passes the plugin's GUID, name and description to the driver base class.
        /// </summary>
        public HostEmulatorTestDriverPlugin()
            : base("{6E0C2B7D-9A41-4F3B-8C15-2D7E9B4A6F20}", "HostEmulatorDriver", "Host emulator driver plugin")
        {
        }

        /// <summary>
        /// Waits for the target selection dialog, records its targets and connects to the one
        /// whose name holds <paramref name="pick"/>.
        /// </summary>
        private bool PickTarget(string pick, string key)
        {
            // A null list from the base class's PickTarget records false and leaves the targets
            // key unset.
            string[] targets = PickTarget(pick);
            if (targets == null) return false;
            Record(key, string.Join("|", targets));
            return true;
        }

        protected override void Drive()
        {
            // Any content other than "first" leads to the second pass.
            if (File.ReadAllText(Path.Combine(m_install, "run.txt")) == "first")
                FirstRun();
            else
                SecondRun();
        }

        private void FirstRun()
        {
            // throwOnError is true, so a missing assembly or type throws here rather than giving
            // null.
            Type pluginType = Type.GetType("RensaTor.HostEmulator.BelmeRixHostEmulatorPlugin, RensaTorHostEmulator", true);
            object hostEmulator = Get(pluginType.GetMethod("GetAppPlugin").Invoke(null, null), "HostEmulator");
            // The automation proxy gives typed access to ProfileMgr, TargetMgr and LogViewer; the
            // rest is reached by reflection.
            IBelmeRixAutoHostEmulator he = (IBelmeRixAutoHostEmulator)hostEmulator.GetType().GetMethod("CreateAutomationProxy").Invoke(hostEmulator, null);
            Control view = (Control)Get(hostEmulator, "View");
            // The private settings object is used later to change and save the log settings.
            object settings = Get(hostEmulator, "m_settings");

            // 1. The view fills the main window: the profile area on top, the Log panel below.
            SplitContainer split = Ui(() => All(view).OfType<SplitContainer>().First());
            Record("view.dock", Ui(() => view.Dock));
            Record("view.split", Ui(() => split.Orientation));
            // Takes the caption of the first CyPanelWithHeader in the lower panel, or null when
            // there is none.
            Record("view.logCaption", Ui(() => All(split.Panel2).Select(c => c.GetType().Name == "CyPanelWithHeader" ? (string)Get(c, "Caption") : null).FirstOrDefault(c => c != null)));
            Record("view.logViewer", Ui(() => All(split.Panel2).Any(c => c.GetType().Name == "BelmeRixLogViewer")));

            // 2. At start the user picks a target; its stack is initialized and its profile loaded.
            Record("start.dialog", PickTarget("STANDIN2", "start.dialogTargets"));
            // The profile is loaded once one is selected and the upper panel holds a control; the
            // wait is up to 20 s.
            WaitFor(() => he.ProfileMgr.SelectedProfile != null && Ui(() => split.Panel1.Controls.Count) > 0, 20000);
            Record("start.target", he.TargetMgr.SelectedTarget == null ? null : Ui(() => SelectedTargetName()));
            // Kept so the second profile view can be told apart from it and its disposal checked
            // after the reset.
            Control firstProfileView = Ui(() => split.Panel1.Controls.Count > 0 ? split.Panel1.Controls[0] : null);
            Record("start.profileView", firstProfileView == null ? null : firstProfileView.GetType().Name);
            // The handshake counts as done when the log shows the stack version command within 5
            // s.
            Record("start.handshake", WaitFor(() => he.LogViewer.Log.Contains("Command: Get Ble Stack Version"), 5000));

            // 3. The log: Clear Log empties it, the log is saved to a file, the buffer limit holds.
            Ui(() =>
            {
                // The item is found by its text, including the '&' mnemonic. First throws if no
                // tool strip has it.
                All(view).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == "&Clear Log").PerformClick();
                return 0;
            });
            Record("log.cleared", WaitFor(() => he.LogViewer.Log.Length == 0, 5000));
            CyApp.CurrentMsgMgr.WriteLine("a line to save");
            string saved = Path.Combine(m_install, "saved.log");
            Record("log.saved", he.LogViewer.SaveLog(saved).IsOK && File.ReadAllText(saved).Contains("a line to save"));
            // The buffer limit of the settings reaches the log viewer.
            Control logViewer = Ui(() => All(view).First(c => c.GetType().Name == "BelmeRixLogViewer"));
            // Read before any setting changes, so it reflects the settings the run started with.
            Record("log.limited", Ui(() => Get(logViewer, "LimitBuffer")));
            SetSetting(settings, "LimitLogWindowBufferSize", false);
            Save(settings);
            // Recorded negated, so True means the saved setting turned the viewer's limit off.
            Record("log.unlimited", Ui(() => !(bool)Get(logViewer, "LimitBuffer")));

            // 4. The Log page is in Tools > Options; with file logging on, the log goes to a file.
            Record("options.logPage", Ui(() => FindOptionsNode("Log")));
            SetSetting(settings, "FileLoggingEnabled", true);
            SetSetting(settings, "LogFolderPath", m_install);
            SetSetting(settings, "FileNamePrefix", "Run");
            // Without a time stamp the file names stay fixed, so the tests can open Run.log and
            // Json.json directly.
            SetSetting(settings, "AppendDateTimeStampToLogFileName", false);
            SetSetting(settings, "JsonLoggingEnabled", true);
            // The folder is created before the setting points to it.
            Directory.CreateDirectory(Path.Combine(m_install, "json"));
            SetSetting(settings, "JsonLogFolderPath", Path.Combine(m_install, "json"));
            SetSetting(settings, "JsonFileNamePrefix", "Json");
            SetSetting(settings, "AppendDateTimeStampToJsonLogFileName", false);
            Save(settings);

            // 5. Reset Dongle Target: the user picks the other dongle, and is asked before the
            // connected one is left.
            m_fmk.Form.BeginInvoke(new Action(() => m_fmk.RaiseCommand(BelmeRixCommandID.ObtainID("HostEmulator", "Reset Dongle Target"), null,
                new BelmeRixCommandClickedEventArgs(BelmeRixCommandID.ObtainID("HostEmulator", "Reset Dongle Target")))));
            Record("reset.dialog", PickTarget("STANDIN1", "reset.dialogTargets"));
            Form question = OpenForm(f => f.GetType().Name == "CyMessageBox");
            // The question is expected to mention disconnecting; its accept button is clicked so
            // the switch goes ahead.
            Record("reset.question", question != null && Ui(() => All(question).Any(c => c.Text.Contains("disconnect from"))));
            if (question != null)
                Ui(() => { ((Button)question.AcceptButton).PerformClick(); return 0; });
            Record("reset.switched", WaitFor(() => SelectedTargetName() != null && SelectedTargetName().Contains("STANDIN1"), 20000));
            // The new target's profile is loaded, or, when it fails to initialize the BLE stack, M0001
            // says so and the target is let go.
            Form failed = null;
            // Ends on whichever comes first: a CyneRenView other than the first view, or a message
            // box. The predicate assigns failed as it looks.
            WaitFor(() => Ui(() => split.Panel1.Controls.Count > 0 && split.Panel1.Controls[0].GetType().Name == "CyneRenView" && split.Panel1.Controls[0] != firstProfileView)
                || (failed = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CyMessageBox"))) != null, 20000);
            if (failed != null)
            {
                Record("reset.stackInitFailed", Ui(() => All(failed).Any(c => c.Text.Contains("Failed to initialize the BLE stack"))));
                Ui(() => { ((Button)failed.AcceptButton).PerformClick(); return 0; });
                // After the failure message is accepted, no target should stay selected.
                Record("reset.releasedAfterFailure", WaitFor(() => SelectedTargetName() == null, 5000));
            }
            Control secondProfileView = Ui(() => split.Panel1.Controls.Count > 0 ? split.Panel1.Controls[0] : null);
            Record("reset.profileView", secondProfileView == null ? null : secondProfileView.GetType().Name);
            Record("reset.oldProfileDisposed", Ui(() => firstProfileView.IsDisposed));
            // Checked at the end of the first pass, where the test expects the file not to exist
            // yet.
            Record("json.firstRun", File.Exists(Path.Combine(m_install, "json", "Json.json")));
        }

        private void SecondRun()
        {
            // The target dialog is closed if it appears, so the second run can finish without a
            // pick.
            Form dlg = OpenForm(f => f.Text == "Select BLE Dongle Target");
            if (dlg != null)
                Ui(() => { dlg.Close(); return 0; });
            Record("json.secondRun", File.Exists(Path.Combine(m_install, "json", "Json.json")));
        }

        private string SelectedTargetName()
        {
            // Read by reflection on each call; null when no target is selected.
            Type lanneRioPlugin = Type.GetType("RensaTor.HardwareMgr.LanneRioPlugin, RensaTorHardwareMgrTargetsDongle", true);
            object hwm = Get(lanneRioPlugin.GetMethod("GetAppPlugin").Invoke(null, null), "HardwareMgr");
            object target = Get(hwm, "SelectedTarget");
            return target == null ? null : (string)Get(target, "DisplayName");
        }

        private bool FindOptionsNode(string text)
        {
            // The framework's private options dialog is searched for a tree node with the given
            // text.
            object dialog = Get(m_fmk, "m_optionsDialog");
            return All((Control)dialog).OfType<TreeView>().Any(t => t.Nodes.Cast<TreeNode>().Any(n => n.Text == text));
        }

        private void SetSetting(object settings, string name, object value)
        {
            // An unknown name makes GetProperty return null, so the call throws a
            // NullReferenceException.
            settings.GetType().GetProperty(name).SetValue(settings, value, null);
        }

        private void Save(object settings)
        {
            // Save is invoked on the GUI thread through Ui.
            Ui(() => { settings.GetType().GetMethod("Save").Invoke(settings, null); return 0; });
        }
    }
}
