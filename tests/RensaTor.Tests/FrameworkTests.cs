/*
 * End-to-end tests that start the built rensator.exe under mono from a scratch install folder,
 * give it a plugin list and a list of driver steps, and then read back the lines the test plugins
 * wrote. The test class builds the folder, finds the repository root and links bin to the test
 * output, so rensator.exe and this test assembly load from there. Run writes conf/rensator.plugins
 * and driver.txt, clears result.txt and waits for the process. Inside that process,
 * FrameworkTestDriverPlugin runs one step per timer tick once the main form is shown; both plugins
 * and the option pages append lines through Record, which the tests read back with Value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RensaTor.Common.Base;
using RensaTor.Framework;
using RensaTor.GUI.Controls;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Starts rensator.exe the way the README does (mono, MONO_IOMAP=all, the display of
    /// xvfb-run) from a scratch install folder whose bin is the test output folder. The plugin
    /// file there loads the driver plugin below, which runs the steps named in driver.txt on the
    /// GUI thread once the window is up and writes what it sees to result.txt.
    /// </summary>
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// Scratch install root, unique to this test instance through a GUID; it is removed in
        /// Dispose.
        /// </summary>
        private readonly string m_install;
        /// <summary>
        /// Repository root, found by walking up to the solution file; only the user-guide test
        /// reads from it.
        /// </summary>
        private readonly string m_repo;

        public FrameworkTests()
        {
            // The "N" format gives 32 hex digits with no dashes or braces, which keeps the folder
            // name plain.
            m_install = Path.Combine(Path.GetTempPath(), "rensator-fmk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_install, "conf"));
            Directory.CreateDirectory(Path.Combine(m_install, "dtd"));
            // Starts at the test output folder and climbs until a folder holds RensaTor.sln.
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "RensaTor.sln")))
            {
                // Trimming the trailing slash makes each pass drop one real folder;
                // GetDirectoryName of "/a/b/" would only give "/a/b".
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            // The application reads the plugin schema from the install's dtd folder; the
            // malformed-file test expects the missing attribute reported against it.
            File.Copy(Path.Combine(repo, "RensaTor/dtd/cyplugins.xsd"), Path.Combine(m_install, "dtd/cyplugins.xsd"));
            m_repo = repo;
            // bin is a symbolic link to the test output folder, so the launched program and
            // RensaTor.Tests.dll resolve from the build without being copied.
            using (Process ln = Process.Start("ln", string.Format("-s \"{0}\" \"{1}\"", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), Path.Combine(m_install, "bin"))))
            {
                ln.WaitForExit();
            }
        }

        public void Dispose()
        {
            // The link is removed as a file before the recursive delete, so that delete does not
            // walk through it into the test output folder.
            File.Delete(Path.Combine(m_install, "bin"));
            Directory.Delete(m_install, true);
        }

        /// <summary>
        /// Builds an entry for a class in this test assembly by its full name, for example
        /// classname "RensaTor.Tests.FrameworkTestSecondPlugin".
        /// </summary>
        private static string Plugin(Type type)
        {
            return Plugin("RensaTor.Tests.dll", type.FullName);
        }

        private static string Plugin(string assembly, string classname)
        {
            return string.Format("  <plugin assembly=\"{0}\" classname=\"{1}\" />", assembly, classname);
        }

        private static string PluginsFile(params string[] plugins)
        {
            // Entries keep the order they are passed in; the closing tests show plugins asked to
            // close in the reverse of this order.
            return "<plugins xmlns=\"http://vendor.example/xsd/cyplugins\">\n" + string.Join("\n", plugins) + "\n</plugins>\n";
        }

        /// <summary>
        /// Runs rensator.exe once with the given plugin file and driver steps; gives the lines the
        /// driver wrote. With waitFor set, the run is ended as soon as its output holds that text.
        /// </summary>
        private List<string> Run(string pluginsFile, string[] steps, string[] args, out string output, string waitFor = null)
        {
            // Rewritten on every run, so two runs in one test can use different plugin lists.
            File.WriteAllText(Path.Combine(m_install, "conf/rensator.plugins"), pluginsFile);
            // One step per line; the driver plugin reads this file in its Init.
            File.WriteAllLines(Path.Combine(m_install, "driver.txt"), steps);
            string result = Path.Combine(m_install, "result.txt");
            // Record only appends, so a leftover file would mix an earlier run's lines into this
            // one.
            File.Delete(result);

            // The app-data path sits inside the scratch folder, so settings such as the window
            // placement carry from the first run to the second within one test and nowhere else.
            ProcessStartInfo psi = ProgramRun.MonoStart(Path.Combine(m_install, "bin/rensator.exe"),
                string.Format("-.appdatapath \"{0}\" {1}", Path.Combine(m_install, "data"), string.Join(" ", args)));
            // A file opener that a test puts in opener/ is found first.
            psi.EnvironmentVariables["PATH"] = Path.Combine(m_install, "opener") + ":" + Environment.GetEnvironmentVariable("PATH");
            StringBuilder text = new StringBuilder();
            int exitCode;
            // With waitFor null the predicate is always false and the run lasts until the process
            // ends or the time limit passes; the exit code is not checked.
            ProgramRun.RunMono(psi, 90000, text, out exitCode, t => waitFor != null && t.Contains(waitFor));
            output = text.ToString();
            // A run that never wrote result.txt gives an empty list, so assertions fail on missing
            // keys instead of on a file error.
            return File.Exists(result) ? File.ReadAllLines(result).ToList() : new List<string>();
        }

        private List<string> Run(string[] steps, out string output)
        {
            // Second is listed before Driver, so Driver is the newest plugin and closes first.
            return Run(PluginsFile(Plugin(typeof(FrameworkTestSecondPlugin)), Plugin(typeof(FrameworkTestDriverPlugin))), steps, new string[0], out output);
        }

        /// <summary>
        /// Returns the text after "key=" on the last matching line, so a later record wins;
        /// "bounds=40, 50, 420, 310" gives "40, 50, 420, 310", and a missing key gives null.
        /// </summary>
        private static string Value(List<string> lines, string key)
        {
            string line = lines.LastOrDefault(l => l.StartsWith(key + "="));
            return line == null ? null : line.Substring(key.Length + 1);
        }

        [Fact]
        public void MainWindowOpensWithMenusAndStripsAndKeepsItsPlacement()
        {
            string output;
            // The first run records the fresh layout, moves the window and exits so the new bounds
            // get saved.
            List<string> first = Run(new[] { "window", "move", "exit" }, out output);
            Assert.True(first.Contains("closed:Driver"), output);
            Assert.Equal(CyApp.RensaTorProductName, Value(first, "product"));
            Assert.StartsWith(CyApp.RensaTorProductName, Value(first, "title"));
            Assert.Equal("&File|&Tools|&Help", Value(first, "menus"));
            Assert.Equal("E&xit", Value(first, "&File"));
            Assert.Equal("&Options", Value(first, "&Tools"));
            Assert.Equal("Help &Topics|&About", Value(first, "&Help"));
            Assert.Equal("True", Value(first, "toolstrip"));
            Assert.Equal("True", Value(first, "progressbar"));
            // A fresh start takes two thirds of the working area, centred.
            Rectangle area = (Rectangle)new RectangleConverter().ConvertFromInvariantString(Value(first, "area"));
            Rectangle bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(Value(first, "bounds"));
            // With a working area 1200 wide the width must be 798 to 802 and X 198 to 202; two
            // pixels allow for rounding.
            Assert.InRange(bounds.Width, area.Width * 2 / 3 - 2, area.Width * 2 / 3 + 2);
            Assert.InRange(bounds.X, area.Width / 6 - 2, area.Width / 6 + 2);

            // The bounds set after Load come back at the next start. (Xvfb has no window manager,
            // so a maximized state cannot be shown there.)
            List<string> second = Run(new[] { "window", "exit" }, out output);
            // The second run has no move step, so these are the bounds the first run's move set
            // and its exit stored.
            Assert.Equal("40, 50, 420, 310", Value(second, "bounds"));
            Assert.Equal("Normal", Value(second, "state"));
        }

        [Fact]
        public void FileExitAsksEveryPluginClosingThenClosed()
        {
            string output;
            List<string> lines = Run(new[] { "exit" }, out output);
            // Newest plugin first, every Closing before any Closed.
            Assert.Equal(new[] { "closing:Driver", "closing:Second", "closed:Driver", "closed:Second" },
                lines.Where(l => l.StartsWith("closing:") || l.StartsWith("closed:")).ToArray());
            // The driver writes this line only if the main form is still visible after File Exit
            // returns.
            Assert.False(lines.Contains("window-open-after-exit"), output);
        }

        [Fact]
        public void OptionsDialogShowsRegisteredPagesAndAppliesChangedOnes()
        {
            string output;
            // Page A is made dirty and applied, then page B is selected, reset and confirmed with
            // OK.
            List<string> lines = Run(new[] { "options", "options-dirty-a", "options-apply", "options-select-b", "options-reset", "options-ok", "exit" }, out output);
            Assert.True(lines.Contains("closed:Driver"), output);
            Assert.Equal("Page A|Page B", Value(lines, "pages"));
            Assert.Equal("Help of page B", Value(lines, "help"));
            // Apply handed only the dirty page A its OnApplyOk; Reset to Defaults went to the
            // selected page B, whose reset values OK then kept.
            Assert.Equal(new[] { "apply:A", "reset:B", "apply:B" },
                lines.Where(l => l.StartsWith("apply:") || l.StartsWith("reset:")).ToArray());
        }

        [Fact]
        public void AboutBoxShowsProductEnvironmentAndLoadedPlugins()
        {
            string output;
            // The about box is read before and after the details toggle, which gives two about=
            // lines.
            List<string> lines = Run(new[] { "about", "about-read", "about-details", "about-read", "about-close", "exit" }, out output);
            Assert.True(lines.Contains("closed:Driver"), output);
            List<string> texts = lines.Where(l => l.StartsWith("about=")).ToList();
            Assert.Equal(2, texts.Count);
            Assert.Contains("About - " + CyApp.RensaTorProductName, texts[0]);
            Assert.Contains("Version: 1.0.0.0", texts[0]);
            Assert.Contains("Loaded plugins: 2", texts[0]);
            Assert.Contains("Second plugin 2.1.0.0", texts[0]);
            Assert.Contains("Driver plugin", texts[0]);
            Assert.Contains("CLR version: " + Environment.Version, texts[0]);
            Assert.Contains("details=False button=Show details...", texts[0]);
            Assert.Contains("details=True button=Hide details...", texts[1]);
        }

        [Fact]
        public void HelpTopicsWithoutUserGuideShowsTheOpenFileError()
        {
            string output;
            // The scratch install has no documentation folder, so opening the guide fails and the
            // driver's tick records the error box as message=.
            List<string> lines = Run(new[] { "helptopics", "exit" }, out output);
            Assert.True(lines.Contains("closed:Driver"), output);
            string message = Value(lines, "message");
            Assert.NotNull(message);
            Assert.Contains("rensator_user_guide.pdf", message);
        }

        [Fact]
        public void HelpTopicsHandsTheInstalledUserGuideToTheSystemOpener()
        {
            // The built guide in the install folder, and an xdg-open that writes down what it is
            // asked to open.
            string guide = Path.Combine(m_install, "documentation/rensator_user_guide.pdf");
            string opened = Path.Combine(m_install, "opened.txt");
            Directory.CreateDirectory(Path.Combine(m_install, "documentation"));
            // Uses the guide built into out/documentation of the repository; the test needs that
            // build output.
            File.Copy(Path.Combine(m_repo, "out/documentation/rensator_user_guide.pdf"), guide);
            Directory.CreateDirectory(Path.Combine(m_install, "opener"));
            // printf %s writes the argument with no trailing newline, so the file compares
            // directly with the guide path.
            File.WriteAllText(Path.Combine(m_install, "opener/xdg-open"), "#!/bin/sh\nprintf %s \"$1\" > \"" + opened + "\"\n");
            using (Process chmod = Process.Start("chmod", "+x \"" + Path.Combine(m_install, "opener/xdg-open") + "\""))
            {
                chmod.WaitForExit();
            }
            string output;
            List<string> lines = Run(new[] { "helptopics", "exit" }, out output);
            Assert.True(lines.Contains("closed:Driver"), output);
            Assert.Null(Value(lines, "message"));
            // The opener runs as its own process, so the file is polled up to 50 times at 100 ms,
            // about five seconds, before it is read.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(guide, File.ReadAllText(opened));
        }

        [Fact]
        public void BadPluginEntriesAreReportedAndTheOtherPluginsStillLoad()
        {
            string output;
            // A missing assembly and a missing class sit between two valid entries, so loading
            // must continue past each failure.
            List<string> lines = Run(PluginsFile(
                    Plugin(typeof(FrameworkTestDriverPlugin)),
                    Plugin("NoSuchAssembly.dll", "RensaTor.Tests.NoSuchPlugin"),
                    Plugin("RensaTor.Tests.dll", "RensaTor.Tests.NoSuchPlugin"),
                    Plugin(typeof(FrameworkTestSecondPlugin))),
                new[] { "exit" }, new string[0], out output);
            Assert.True(lines.Contains("init:Second"), output);
            List<string> messages = lines.Where(l => l.StartsWith("message=")).ToList();
            // Messages come in file order: the missing assembly gives fmk.M0005 naming the DLL,
            // then the missing class gives fmk.M0008.
            Assert.Equal(2, messages.Count);
            Assert.Contains("fmk.M0005", messages[0]);
            Assert.Contains("NoSuchAssembly.dll", messages[0]);
            Assert.Contains("fmk.M0008", messages[1]);
            // Driver is first in the file this time, so Second is newest and closes first.
            Assert.Equal(new[] { "closing:Second", "closing:Driver", "closed:Second", "closed:Driver" },
                lines.Where(l => l.StartsWith("closing:") || l.StartsWith("closed:")).ToArray());
        }

        [Fact]
        public void MalformedPluginFileIsReportedAndTheWindowStillOpens()
        {
            string output;
            // The plugin element lacks classname; with -nographics there is no driver, and the run
            // ends as soon as "corrupted" shows in the output.
            Run("<plugins xmlns=\"http://vendor.example/xsd/cyplugins\"><plugin assembly=\"RensaTor.Tests.dll\"/></plugins>",
                new string[0], new[] { "-nographics" }, out output, "corrupted");
            // M0006 names the schema error; without a GUI it goes to the console.
            Assert.Contains("A very important file of RensaTor is corrupted", output);
            Assert.Contains("'classname'", output);
        }
    }

    /// <summary>
    /// The test plugin that drives rensator.exe: it records its own start and close, registers
    /// two option pages, and once the window is up runs one driver step per timer tick. Message
    /// boxes that open meanwhile are recorded and closed.
    /// </summary>
    public class FrameworkTestDriverPlugin : IBelmeRixPlugin
    {
        /// <summary>
        /// Version 1.0 and the descriptive name "Driver plugin" are what the about box test looks
        /// for.
        /// </summary>
        private readonly BelmeRixPluginInfo m_info = new BelmeRixPluginInfo(typeof(FrameworkTestDriverPlugin),
            new Guid("{6D7C1E0A-3F0B-4E55-9E0C-2B8A9F6A1D01}"), new Version(1, 0), "Driver", "Test", "Driver plugin");
        /// <summary>
        /// The framework handed to Init; its Form is the main window every step works on.
        /// </summary>
        private JalriDex m_fmk;
        private Timer m_timer;
        private string[] m_steps;
        /// <summary>
        /// Index of the next step in m_steps; it only grows.
        /// </summary>
        private int m_next;
        /// <summary>
        /// Set by the form's Shown event; steps wait for it.
        /// </summary>
        private bool m_loaded;
        private FrameworkTestOptionsPage m_pageA;
        /// <summary>
        /// Both pages are kept so a step can raise Dirty on page A directly.
        /// </summary>
        private FrameworkTestOptionsPage m_pageB;

        /// <summary>
        /// Each call opens result.txt in the install folder and appends one line; it is static so
        /// the second plugin and the option pages write to the same file.
        /// </summary>
        internal static void Record(string line)
        {
            File.AppendAllText(Path.Combine(CyApp.GetCurrentApp().InstallLocation, "result.txt"), line + "\n");
        }

        public BelmeRixPluginInfo PluginInfo { get { return m_info; } }

        public void Init(JalriDex framework)
        {
            m_fmk = framework;
            m_steps = File.ReadAllLines(Path.Combine(CyApp.GetCurrentApp().InstallLocation, "driver.txt"));
            Record("init:Driver");
            m_pageA = new FrameworkTestOptionsPage("A");
            m_pageB = new FrameworkTestOptionsPage("B");
            // The test expects the tree to list the pages in this registration order, "Page A|Page
            // B".
            framework.RegisterOptionsPage(new BelmeRixOptionsTreeNode("Page A", m_pageA, "Help of page A"));
            framework.RegisterOptionsPage(new BelmeRixOptionsTreeNode("Page B", m_pageB, "Help of page B"));
            // Mono paints no part of the form itself (its children cover it), so FormLoaded does not
            // come; the steps start once the window is shown.
            framework.Form.Shown += (s, e) => m_loaded = true;
            // A Windows Forms timer ticks on the GUI thread, so steps can touch controls without
            // marshalling; it ticks every 250 ms.
            m_timer = new Timer();
            m_timer.Interval = 250;
            m_timer.Tick += Tick;
            m_timer.Start();
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            Record("closing:Driver");
            return CyClosingResult.Ok;
        }

        public void Closed()
        {
            // Stopping the timer keeps further ticks from running steps against a closing window.
            m_timer.Stop();
            Record("closed:Driver");
        }

        /// <summary>
        /// Walks the control tree depth first, each parent before its children, so First finds the
        /// outermost match.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            return items.Cast<ToolStripItem>();
        }

        private ToolStripMenuItem Menu(string top, string item)
        {
            // First throws if the strip or either item is missing; menu texts include their &
            // access markers.
            MenuStrip strip = All(m_fmk.Form).OfType<BelmeRixMenuStrip>().First();
            ToolStripMenuItem menu = Items(strip.Items).OfType<ToolStripMenuItem>().First(m => m.Text == top);
            return Items(menu.DropDownItems).OfType<ToolStripMenuItem>().First(m => m.Text == item);
        }

        private static T Open<T>() where T : Form
        {
            // Gives null when no form of that type is open.
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        private static Button ButtonOf(Form form, string text)
        {
            return All(form).OfType<Button>().First(b => b.Text == text);
        }

        private void Tick(object sender, EventArgs e)
        {
            // ToArray takes a snapshot, because closing a form changes Application.OpenForms while
            // it is being walked.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Any other visible form counts as a message box: its title and every control's
                // text go into one line with line breaks turned into spaces, it is closed, and the
                // tick ends without running a step.
                if (form != m_fmk.Form && !(form is BelmeRixOptionsDialog) && !(form is CyAboutBox) && form.Visible)
                {
                    Record("message=" + string.Join(" ", new[] { form.Text }.Concat(All(form).Select(c => c.Text))).Replace("\n", " ").Replace("\r", " "));
                    form.Close();
                    return;
                }
            }
            // Nothing runs before the window is shown or after the last step.
            if (!m_loaded || m_next >= m_steps.Length)
            {
                return;
            }
            // The step runs from the message loop, not inside this tick: a step that opens a modal
            // dialog keeps running while the following ticks handle the dialog.
            string step = m_steps[m_next++];
            // m_next moves on before the call is queued, so if the step blocks in a modal dialog,
            // later ticks can still record, drive or close that dialog.
            m_fmk.Form.BeginInvoke(new MethodInvoker(() => RunStep(step)));
        }

        private void RunStep(string step)
        {
            Form main = m_fmk.Form;
            switch (step)
            {
                case "window":
                    Record("product=" + Application.ProductName);
                    Record("title=" + main.Text);
                    MenuStrip strip = All(main).OfType<BelmeRixMenuStrip>().First();
                    Record("menus=" + string.Join("|", Items(strip.Items).Select(i => i.Text)));
                    foreach (ToolStripMenuItem menu in Items(strip.Items).OfType<ToolStripMenuItem>())
                    {
                        Record(menu.Text + "=" + string.Join("|", Items(menu.DropDownItems).Select(i => i.Text)));
                    }
                    Record("toolstrip=" + All(main).OfType<BelmeRixToolStrip>().Any(t => t.Visible));
                    Record("progressbar=" + All(main).OfType<BelmeRixStatusStrip>().Any(s => s.Visible && Items(s.Items).OfType<ToolStripProgressBar>().Any()));
                    // RectangleConverter's invariant form "x, y, width, height" is what the test
                    // parses back.
                    Record("area=" + new RectangleConverter().ConvertToInvariantString(Screen.PrimaryScreen.WorkingArea));
                    // RestoreBounds gives the normal placement when the window is maximized or
                    // minimized.
                    Record("bounds=" + new RectangleConverter().ConvertToInvariantString(main.WindowState == FormWindowState.Normal ? main.Bounds : main.RestoreBounds));
                    Record("state=" + main.WindowState);
                    break;
                case "move":
                    // A fixed rectangle the second run of the placement test expects to find
                    // restored.
                    main.Bounds = new Rectangle(40, 50, 420, 310);
                    break;
                case "exit":
                    // PerformClick returns once the exit path is done, so the check below sees
                    // whether the window stayed open.
                    Menu("&File", "E&xit").PerformClick();
                    if (!main.IsDisposed && main.Visible)
                    {
                        Record("window-open-after-exit");
                    }
                    break;
                case "options":
                    Menu("&Tools", "&Options").PerformClick();
                    break;
                case "options-dirty-a":
                    // The first TreeView in the dialog holds the page names; they are recorded
                    // before page A is marked dirty.
                    Record("pages=" + string.Join("|", All(Open<BelmeRixOptionsDialog>()).OfType<TreeView>().First().Nodes.Cast<TreeNode>().Select(n => n.Text)));
                    m_pageA.MakeDirty();
                    break;
                case "options-apply":
                    ButtonOf(Open<BelmeRixOptionsDialog>(), "&Apply").PerformClick();
                    break;
                case "options-select-b":
                    TreeView tree = All(Open<BelmeRixOptionsDialog>()).OfType<TreeView>().First();
                    // Selecting the second node shows page B; the first Label then holds its help
                    // text.
                    tree.SelectedNode = tree.Nodes[1];
                    Record("help=" + All(Open<BelmeRixOptionsDialog>()).OfType<Label>().First().Text);
                    break;
                case "options-reset":
                    ButtonOf(Open<BelmeRixOptionsDialog>(), "&Reset to Defaults").PerformClick();
                    break;
                case "options-ok":
                    ButtonOf(Open<BelmeRixOptionsDialog>(), "OK").PerformClick();
                    break;
                case "about":
                    Menu("&Help", "&About").PerformClick();
                    break;
                case "about-read":
                    CyAboutBox about = Open<CyAboutBox>();
                    // The details panel is the one holding the ListView of plugins; its Visible
                    // state shows whether details are open.
                    Panel details = All(about).OfType<Panel>().First(p => p.Controls.OfType<ListView>().Any());
                    // The toggle button's text ends in "details..." both when it says Show and
                    // when it says Hide.
                    Button detailsButton = All(about).OfType<Button>().First(b => b.Text.EndsWith("details..."));
                    // One line holds the title, every non-button control's text and each ListView
                    // row's subitems, with line breaks as spaces, followed by the details state
                    // and button text.
                    Record("about=" + string.Join(" ", new[] { about.Text }
                        .Concat(All(about).Where(c => !(c is Button)).Select(c => c.Text))
                        .Concat(All(about).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))))
                        .Replace("\r", " ").Replace("\n", " ")
                        + " details=" + details.Visible + " button=" + detailsButton.Text);
                    break;
                case "about-details":
                    All(Open<CyAboutBox>()).OfType<Button>().First(b => b.Text.EndsWith("details...")).PerformClick();
                    break;
                case "about-close":
                    ButtonOf(Open<CyAboutBox>(), "OK").PerformClick();
                    break;
                case "helptopics":
                    Menu("&Help", "Help &Topics").PerformClick();
                    break;
            }
        }
    }

    /// <summary>
    /// A second test plugin, loaded beside the driver.
    /// </summary>
    public class FrameworkTestSecondPlugin : IBelmeRixPlugin
    {
        private readonly BelmeRixPluginInfo m_info = new BelmeRixPluginInfo(typeof(FrameworkTestSecondPlugin),
            new Guid("{6D7C1E0A-3F0B-4E55-9E0C-2B8A9F6A1D02}"), new Version(2, 1, 0, 0), "Second plugin", "Test", "Second");

        public BelmeRixPluginInfo PluginInfo { get { return m_info; } }

        public void Init(JalriDex framework)
        {
            // Recorded through the driver's helper, so its lines land in the same result.txt.
            FrameworkTestDriverPlugin.Record("init:Second");
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            // Always allows closing, so a File Exit run reaches every Closed call.
            FrameworkTestDriverPlugin.Record("closing:Second");
            return CyClosingResult.Ok;
        }

        public void Closed()
        {
            FrameworkTestDriverPlugin.Record("closed:Second");
        }
    }

    /// <summary>
    /// An options page that records what the options dialog asks of it.
    /// </summary>
    public class FrameworkTestOptionsPage : UserControl, IBelmeRixOptionsControl
    {
        /// <summary>
        /// Short name such as "A" or "B", written after apply: and reset: so the test can tell the
        /// pages apart.
        /// </summary>
        private readonly string m_name;

        public FrameworkTestOptionsPage(string name)
        {
            m_name = name;
        }

        public event EventHandler Dirty;

        /// <summary>
        /// The page is its own view, so the dialog shows this UserControl itself.
        /// </summary>
        public Control View { get { return this; } }

        public void MakeDirty()
        {
            // Raising Dirty marks the page as changed, which is what makes Apply call OnApplyOk on
            // it and not on the clean page B.
            Dirty(this, EventArgs.Empty);
        }

        public void OnApplyOk()
        {
            // The test expects apply:A from Apply and apply:B from OK after the reset.
            FrameworkTestDriverPlugin.Record("apply:" + m_name);
        }

        public void ResetToDefaults()
        {
            // The test expects this only for the selected page B.
            FrameworkTestDriverPlugin.Record("reset:" + m_name);
        }
    }
}
