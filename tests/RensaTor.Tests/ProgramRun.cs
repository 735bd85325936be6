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
    /// An install folder of the program in the temp folder (bin links to the tests' bin, conf and
    /// dtd are copies of out/, the plugin file is the program's own with a driver plugin of the
    /// tests added), and one run of rensator.exe in it (mono, MONO_IOMAP=all, the display of
    /// xvfb-run). The driver works the program the way a user does and writes key=value lines to
    /// result.txt.
    /// </summary>
    public abstract class ProgramRun : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public readonly string Install;
        public readonly string Repo;
        public string Output { get; private set; }

        protected ProgramRun(string name, Type driver)
        {
            Install = Path.Combine(Path.GetTempPath(), "rensator-" + name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Install, "conf"));
            Directory.CreateDirectory(Path.Combine(Install, "dtd"));
            Repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Repo, "RensaTor.sln")))
            {
                Repo = Path.GetDirectoryName(Repo.TrimEnd('/'));
            }
            File.Copy(Path.Combine(Repo, "RensaTor/dtd/cyplugins.xsd"), Path.Combine(Install, "dtd/cyplugins.xsd"));
            foreach (string folder in new[] { "conf", "dtd" })
            {
                foreach (string file in Directory.Exists(Path.Combine(Repo, "out", folder)) ? Directory.GetFiles(Path.Combine(Repo, "out", folder)) : new string[0])
                {
                    File.Copy(file, Path.Combine(Install, folder, Path.GetFileName(file)), true);
                }
            }
            string plugins = File.ReadAllText(Path.Combine(Repo, "RensaTor/conf/rensator.plugins"));
            plugins = plugins.Replace("</plugins>", string.Format("  <plugin assembly=\"RensaTor.Tests.dll\" classname=\"{0}\" />\n</plugins>", driver.FullName));
            File.WriteAllText(Path.Combine(Install, "conf/rensator.plugins"), plugins);
            using (Process ln = Process.Start("ln", string.Format("-s \"{0}\" \"{1}\"", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), Path.Combine(Install, "bin"))))
            {
                ln.WaitForExit(10000);
            }
        }

        /// <summary>Runs the program once, for at most two minutes, and reads the driver's lines.</summary>
        protected void Run()
        {
            // A plugin class the build lacks stops the start with a modal message; the run is
            // not started then.
            string plugins = File.ReadAllText(Path.Combine(Install, "conf/rensator.plugins"));
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(plugins, "assembly=\"([^\"]+)\" classname=\"([^\"]+)\""))
            {
                string assembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m.Groups[1].Value);
                if (!File.Exists(assembly) || Assembly.LoadFrom(assembly).GetType(m.Groups[2].Value) == null)
                {
                    Output = "The build has no plugin " + m.Groups[2].Value;
                    return;
                }
            }

            StringBuilder text = new StringBuilder();
            int exitCode;
            RunMono(MonoStart(Path.Combine(Install, "bin/rensator.exe"), string.Format("-.appdatapath \"{0}\"", Path.Combine(Install, "data"))), 120000, text, out exitCode);
            Output = text.ToString();
            string result = Path.Combine(Install, "result.txt");
            if (File.Exists(result)) Lines.AddRange(File.ReadAllLines(result));
        }

        /// <summary>
        /// How mono starts an exe with the given arguments: MONO_IOMAP=all, standard output and
        /// error read by the test.
        /// </summary>
        public static ProcessStartInfo MonoStart(string exe, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return psi;
        }

        /// <summary>
        /// Runs the process, its standard output and error going into <paramref name="text"/>; it
        /// is killed when it runs past <paramref name="ms"/>, or once <paramref name="done"/> holds
        /// for the text so far. Returns whether it exited by itself, with its exit code.
        /// </summary>
        public static bool RunMono(ProcessStartInfo psi, int ms, StringBuilder text, out int exitCode, Func<string, bool> done = null)
        {
            using (Process p = new Process())
            {
                p.StartInfo = psi;
                p.OutputDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
                p.ErrorDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                Stopwatch sw = Stopwatch.StartNew();
                while (!p.WaitForExit(200) && sw.ElapsedMilliseconds < ms)
                {
                    lock (text)
                    {
                        if (done != null && done(text.ToString())) break;
                    }
                }
                bool exited = p.HasExited;
                if (!exited)
                {
                    p.Kill();
                }
                p.WaitForExit();
                exitCode = exited ? p.ExitCode : -1;
                return exited;
            }
        }

        public string Value(string key)
        {
            string line = Lines.LastOrDefault(l => l.StartsWith(key + "="));
            return line == null ? null : line.Substring(key.Length + 1);
        }

        public string Describe()
        {
            return string.Join("\n", Lines) + "\n--- output ---\n" + Output;
        }

        public void Expect(string key, string value)
        {
            Assert.True(value == Value(key), key + ": expected " + value + ", got " + Value(key) + "\n" + Describe());
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Install, "bin"));
            Directory.Delete(Install, true);
        }
    }

    /// <summary>
    /// A plugin of the tests that the program loads beside its own: once the main window shows, it
    /// works the program from a thread of its own (Drive), reaching the window's controls on the
    /// window's thread, and writes key=value lines to result.txt in the install folder.
    /// </summary>
    public abstract class ProgramDriverPlugin : IBelmeRixPlugin
    {
        private readonly BelmeRixPluginInfo m_info;
        protected JalriDex m_fmk;
        protected string m_install;

        protected ProgramDriverPlugin(string guid, string name, string description)
        {
            m_info = new BelmeRixPluginInfo(GetType(), new Guid(guid), new Version(1, 0), name, "Test", description);
        }

        public BelmeRixPluginInfo PluginInfo { get { return m_info; } }

        public virtual void Init(JalriDex framework)
        {
            m_fmk = framework;
            m_install = CyApp.GetCurrentApp().InstallLocation;
            framework.Form.Shown += (s, e) => new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Drives the program; what throws is recorded as the error, and at the end the dialogs
        /// still open and the main window are closed.
        /// </summary>
        private void Run()
        {
            try
            {
                Drive();
            }
            catch (Exception e)
            {
                while (e.InnerException != null) e = e.InnerException;
                Record("error", e.ToString().Replace("\n", " | "));
            }
            finally
            {
                Ui(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != m_fmk.Form).ToList()) f.Close();
                });
                m_fmk.Form.BeginInvoke(new Action(() => m_fmk.Form.Close()));
            }
        }

        public void PostPluginsLoadedInit() { }

        public CyClosingResult Closing() { return CyClosingResult.Ok; }

        public void Closed() { }

        protected abstract void Drive();

        protected void Record(string key, object value)
        {
            File.AppendAllText(Path.Combine(m_install, "result.txt"), key + "=" + value + "\n");
        }

        protected T Ui<T>(Func<T> f)
        {
            return (T)m_fmk.Form.Invoke(f);
        }

        protected void Ui(Action a)
        {
            m_fmk.Form.Invoke(a);
        }

        protected static bool WaitFor(Func<bool> condition, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                // An automation list read while the dongle's thread changes it comes back null
                // (the API's answer to a failed call); the next poll reads it again.
                try { if (condition()) return true; } catch (ArgumentNullException) { }
                Thread.Sleep(50);
            }
            return condition();
        }

        protected static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null) return p.GetValue(o, null);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        protected static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        /// <summary>
        /// Waits up to 20 s for an open form that matches; null where none came.
        /// </summary>
        protected Form OpenForm(Func<Form, bool> match)
        {
            Form found = null;
            WaitFor(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(match))) != null, 20000);
            return found;
        }

        /// <summary>
        /// Waits for the start dialog that asks for the dongle target to list the three stand-in
        /// dongles, and connects to the one whose name holds <paramref name="pick"/>. Returns the
        /// names listed, or null where no dialog came.
        /// </summary>
        protected string[] PickTarget(string pick)
        {
            Form dlg = OpenForm(f => f.Text == "Select BLE Dongle Target");
            if (dlg == null) return null;
            ListBox list = Ui(() => All(dlg).OfType<ListBox>().First());
            WaitFor(() => Ui(() => list.Items.Count) >= 3, 10000);
            return Ui(() =>
            {
                string[] names = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                list.SelectedIndex = Array.FindIndex(names, n => n.Contains(pick));
                ((Button)dlg.AcceptButton).PerformClick();
                return names;
            });
        }

        /// <summary>
        /// The host emulator's automation interface, as a script gets it.
        /// </summary>
        protected static IBelmeRixAutoHostEmulator HostEmulatorAutomation()
        {
            object plugin = Type.GetType("RensaTor.HostEmulator.BelmeRixHostEmulatorPlugin, RensaTorHostEmulator", true).GetMethod("GetAppPlugin").Invoke(null, null);
            return (IBelmeRixAutoHostEmulator)Call(Get(plugin, "HostEmulator"), "CreateAutomationProxy");
        }

        /// <summary>
        /// Records the outcome of an automation step; a failed step ends the drive.
        /// </summary>
        protected void Check(BelmeRixAutoErr err, string step)
        {
            Record(step, err.IsOK ? "OK" : err.Message);
            if (!err.IsOK) throw new InvalidOperationException(step + ": " + err.Message);
        }

        protected static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }
    }
}
