using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using RensaTor.Common.Base;
using RensaTor.Framework;
using RensaTor.HostEmulator;
using Xunit;

namespace RensaTor.Tests
{
    /// <summary>
    /// Runs the automation example (examples/AutomationExample) the way a script runs: from a
    /// scratch install folder whose bin is the test output folder, so rensator.exe lies beside
    /// it and the launcher starts the app in a second AppDomain of the example's process.
    /// </summary>
    public class AutomationSessionTests : IDisposable
    {
        private readonly string m_install;

        public AutomationSessionTests()
        {
            m_install = Path.Combine(Path.GetTempPath(), "rensator-auto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_install, "conf"));
            Directory.CreateDirectory(Path.Combine(m_install, "dtd"));
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "RensaTor.sln")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            File.Copy(Path.Combine(repo, "RensaTor/dtd/cyplugins.xsd"), Path.Combine(m_install, "dtd/cyplugins.xsd"));
            using (Process ln = Process.Start("ln", string.Format("-s \"{0}\" \"{1}\"", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), Path.Combine(m_install, "bin"))))
            {
                ln.WaitForExit();
            }
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(m_install, "bin"));
            Directory.Delete(m_install, true);
        }

        /// <summary>
        /// Runs the example with a plugin file that loads only the test plugin below; gives the
        /// example's output and whether it ended by itself within the time limit.
        /// </summary>
        private bool RunExample(out string output)
        {
            File.WriteAllText(Path.Combine(m_install, "conf/rensator.plugins"),
                "<plugins xmlns=\"http://vendor.example/xsd/cyplugins\">\n" +
                "  <plugin assembly=\"RensaTor.Tests.dll\" classname=\"" + typeof(AutomationSessionTestPlugin).FullName + "\" />\n" +
                "</plugins>\n");
            ProcessStartInfo psi = ProgramRun.MonoStart(Path.Combine(m_install, "bin/AutomationExample.exe"), "\"" + Path.Combine(m_install, "log.txt") + "\"");
            // Under Mono the app's domain resolves its assemblies only when the script runs from
            // the folder of rensator.exe (the launcher puts the current folder on its probing path).
            psi.WorkingDirectory = Path.Combine(m_install, "bin");
            StringBuilder text = new StringBuilder();
            int exitCode;
            bool exited = ProgramRun.RunMono(psi, 60000, text, out exitCode);
            output = text.ToString();
            return exited;
        }

        private string[] Recorded()
        {
            string file = Path.Combine(m_install, "result.txt");
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        [Fact]
        public void LaunchHandsBackTheAppAndCloseEndsTheSession()
        {
            string output;
            bool exited = RunExample(out output);

            // The script's select-target handler needs the host emulator, which this plugin file
            // does not load: the launch says so and still hands back the app to close.
            Assert.Contains("Launch: failed: The host emulator is not loaded", output);
            Assert.Contains("Close: OK", output);
            // The GUI thread of the launch is a foreground thread: the process only ends once the
            // closed app has left its message loop.
            Assert.True(exited, output);
            Assert.Equal(new[] { "shown", "closed" }, Recorded().Where(l => l == "shown" || l == "closed").ToArray());
        }

        [Fact]
        public void StatusMessageIsAnsweredByTheScriptHandler()
        {
            string output;
            RunExample(out output);

            string line = output.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Status message hst.M0000 "));
            Assert.NotNull(line);
            Assert.Contains(", YES_NO): ", line);
            Assert.EndsWith("-> YES", line);
            Assert.Contains("answer=YES", Recorded());
        }
    }

    /// <summary>
    /// Runs the automation example once as the README says (from out/bin, with the install
    /// folder's own plugin file, on the stand-in dongles) and keeps what it printed.
    /// </summary>
    public class AutomationExampleRun : IDisposable
    {
        public readonly string Output;
        public readonly bool Exited;
        public readonly string LogFile = Path.Combine(Path.GetTempPath(), "rensator-auto-" + Guid.NewGuid().ToString("N") + ".log");

        public AutomationExampleRun()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "RensaTor.sln")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            string bin = Path.Combine(repo, "out/bin");
            ProcessStartInfo psi = ProgramRun.MonoStart(Path.Combine(bin, "AutomationExample.exe"), "\"" + LogFile + "\"");
            psi.WorkingDirectory = bin;
            StringBuilder text = new StringBuilder();
            int exitCode;
            Exited = ProgramRun.RunMono(psi, 120000, text, out exitCode) && exitCode == 0;
            Output = text.ToString();
        }

        public void Dispose()
        {
            File.Delete(LogFile);
        }
    }

    public class AutomationExampleTests : IClassFixture<AutomationExampleRun>
    {
        private readonly AutomationExampleRun m_run;

        public AutomationExampleTests(AutomationExampleRun run)
        {
            m_run = run;
        }

        /// <summary>
        /// The first line the example printed that holds all the given parts.
        /// </summary>
        private string Line(params string[] parts)
        {
            string line = m_run.Output.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => parts.All(l.Contains));
            Assert.True(line != null, "No line with " + string.Join(", ", parts) + " in:\n" + m_run.Output);
            return line;
        }

        [Fact]
        public void ExampleRunsToItsEnd()
        {
            Assert.True(m_run.Exited, m_run.Output);
            Assert.Equal("Close: OK", Line("Close:"));
        }

        [Fact]
        public void ScanAndConnectGiveTheSimulatedPeer()
        {
            Assert.Equal("Select target handler: first target", Line("Select target handler:"));
            Assert.StartsWith("Found: Stand-in Peripheral A ", Line("Found: Stand-in Peripheral A"));
            Assert.Equal("Connect: OK", Line("Connect:"));
        }

        [Fact]
        public void DiscoveryReadWriteAndNotificationGiveThePeersData()
        {
            // The stand-in peer's GATT database: the device name, the battery level (100, included
            // by the custom service), the custom characteristic 0xFFF1 (01 02 03 04) and its user
            // description (0x0013); the battery level drains by one before each notification.
            Assert.EndsWith(": " + Hex("Stand-in Peripheral A"), Line("Characteristic 0x", " 0x2A00 "));
            Assert.EndsWith(": 64", Line("Characteristic 0x", " 0x2A19 "));
            Assert.EndsWith(": " + Hex("Value"), Line("Descriptor 0x0013 ", " 0x2901 "));
            Assert.EndsWith(": 01-02-03-04", Line("Read 0x", ": "));
            Assert.EndsWith(": CA-FE", Line("Read 0x", "after write"));
            Assert.EndsWith(": 63", Line("Notification 0x000C:"));
        }

        private static string Hex(string text)
        {
            return BitConverter.ToString(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void LogIsSaved()
        {
            Assert.Equal("Save log: OK", Line("Save log:"));
            Assert.True(new FileInfo(m_run.LogFile).Length > 0);
        }
    }

    /// <summary>
    /// Asks the host emulator's question whether to leave the current target once the window
    /// shows, and records the answer it gets.
    /// </summary>
    public class AutomationSessionTestPlugin : IBelmeRixPlugin
    {
        private readonly BelmeRixPluginInfo m_info = new BelmeRixPluginInfo(typeof(AutomationSessionTestPlugin),
            new Guid("{0E3F6C1D-5A2B-4C7E-8D90-1B2C3D4E5F60}"), new Version(1, 0), "Automation test", "Test", "Automation test plugin");

        private static void Record(string line)
        {
            File.AppendAllText(Path.Combine(CyApp.GetCurrentApp().InstallLocation, "result.txt"), line + "\n");
        }

        public BelmeRixPluginInfo PluginInfo { get { return m_info; } }

        public void Init(JalriDex framework)
        {
            framework.Form.Shown += (s, e) =>
            {
                Record("shown");
                CyStsMsgDisp.CyDialogResult answer = hst.DisconnectCurrentTarget(CyApp.CurrentMsgMgr, "Dongle 1", "Dongle 2");
                Record("answer=" + answer.StsMsgResponse);
            };
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.Ok;
        }

        public void Closed()
        {
            Record("closed");
        }
    }
}
