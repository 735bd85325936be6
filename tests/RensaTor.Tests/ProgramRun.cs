using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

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
            File.Copy(Path.Combine(Repo, "015_RensaTor/dtd/cyplugins.xsd"), Path.Combine(Install, "dtd/cyplugins.xsd"));
            foreach (string folder in new[] { "conf", "dtd" })
            {
                foreach (string file in Directory.Exists(Path.Combine(Repo, "out", folder)) ? Directory.GetFiles(Path.Combine(Repo, "out", folder)) : new string[0])
                {
                    File.Copy(file, Path.Combine(Install, folder, Path.GetFileName(file)), true);
                }
            }
            string plugins = File.ReadAllText(Path.Combine(Repo, "015_RensaTor/conf/rensator.plugins"));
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

            ProcessStartInfo psi = new ProcessStartInfo("mono");
            psi.Arguments = string.Format("\"{0}\" -.appdatapath \"{1}\"", Path.Combine(Install, "bin/rensator.exe"), Path.Combine(Install, "data"));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            StringBuilder text = new StringBuilder();
            using (Process p = new Process())
            {
                p.StartInfo = psi;
                p.OutputDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
                p.ErrorDataReceived += (s, e) => { lock (text) text.AppendLine(e.Data); };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                }
                p.WaitForExit(10000);
            }
            lock (text) Output = text.ToString();
            string result = Path.Combine(Install, "result.txt");
            if (File.Exists(result)) Lines.AddRange(File.ReadAllLines(result));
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

        public void Dispose()
        {
            File.Delete(Path.Combine(Install, "bin"));
            Directory.Delete(Install, true);
        }
    }
}
