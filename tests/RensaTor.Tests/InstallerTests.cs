/*
 * Tests the installer executable built into out/bin, either by starting it as a child process or
 * by hosting its wizard form inside the test process. Start launches the executable, through the
 * mono host when the tests run on Mono, and Run waits up to two minutes for its exit code. Each
 * test installs into a fresh temporary folder from NewTarget and checks the result with
 * AssertInstalled. The wizard test loads WizardDriver into a second application domain rooted at
 * out/bin. The lock test keeps one wizard open and expects a silent second instance to exit with
 * 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galdenia.CyInstaller.Core;
using Galdenia.CyInstaller.Gui;
using Xunit;

namespace RensaTor.Tests
{
    public class InstallerTests
    {
        // The test assembly may run from a shadow copy; its code base is tests/RensaTor.Tests/bin/.
        private static readonly string OutBin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(
            new Uri(typeof(InstallerTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "out", "bin"));
        /// <summary>
        /// The executable under test, inside the out/bin folder worked out above.
        /// </summary>
        private static readonly string Installer = Path.Combine(OutBin, "RensaTorInstaller.exe");

        private static Process Start(params string[] args)
        {
            // Each argument is wrapped in double quotes, so a temp path with spaces stays one
            // argument; for example ("/silent", "/target=C:\a b") becomes "\"/silent\"
            // \"/target=C:\a b\"".
            string quoted = String.Join(" ", args.Select(a => "\"" + a + "\""));
            // The Mono.Runtime type exists only when running on Mono, and then the executable is
            // passed to the mono host as its first, quoted argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = mono
                ? new ProcessStartInfo("mono", "\"" + Installer + "\" " + quoted)
                : new ProcessStartInfo(Installer, quoted);
            // The executable is started directly rather than through the shell.
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        private static int Run(params string[] args)
        {
            using (Process p = Start(args))
            {
                // 120000 ms is two minutes, so a hung installer fails the test with a message
                // instead of blocking it; the using block disposes the process either way.
                Assert.True(p.WaitForExit(120000), "installer did not end");
                return p.ExitCode;
            }
        }

        private static string NewTarget()
        {
            // A new GUID in "N" form (32 hex digits, no dashes) gives each call a folder name no
            // other run uses.
            return Path.Combine(Path.GetTempPath(), "rensator-install-" + Guid.NewGuid().ToString("N"));
        }

        private static void AssertInstalled(string target)
        {
            // The source is out, the parent of out/bin, so every file of the whole out tree must
            // appear in the target.
            string source = Path.GetDirectoryName(OutBin);
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            // This guards against an empty or wrong source folder, where the loop below would pass
            // without checking anything.
            Assert.Contains(files, f => f.EndsWith("RensaTorInstaller.exe"));
            foreach (string file in files)
            {
                // For example, source /x/out and file /x/out/bin/a.dll give the relative part
                // bin/a.dll, which is looked for at target/bin/a.dll.
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Assert.True(File.Exists(copy), copy);
                // Only file lengths are compared, not contents.
                Assert.Equal(new FileInfo(file).Length, new FileInfo(copy).Length);
            }
        }

        [Fact]
        public void SilentInstallCopiesProgramAndExitsZero()
        {
            string target = NewTarget();
            try
            {
                // A silent install into the new folder must exit with 0.
                Assert.Equal(0, Run("/silent", "/target=" + target));
                AssertInstalled(target);
            }
            finally
            {
                // The target is removed even when an assertion fails, so runs do not fill the temp
                // folder.
                if (Directory.Exists(target))
                    Directory.Delete(target, true);
            }
        }

        // The wizard runs in a domain based in out/bin, as it does in the installer's process.
        public class WizardDriver : MarshalByRefObject
        {
            /// <summary>
            /// Runs one wizard on its own STA thread with its own message loop, clicks the button
            /// with the given text once the form is shown, and returns the wizard's ExitCode after
            /// Application.Run returns. Any exception on that thread is kept and rethrown here with
            /// its full text.
            /// </summary>
            public int Run(string target, string buttonText)
            {
                // Stays -1 when the wizard throws before Application.Run returns.
                int exitCode = -1;
                Exception failure = null;
                Thread ui = new Thread(() =>
                {
                    try
                    {
                        CyInstallerWizard wizard = new CyInstallerWizard(new CyInstallerCore(new[] { "/target=" + target }, 213));
                        // Single throws when no button, or more than one, has the given text; that
                        // exception is reported through failure.
                        Button button = wizard.Controls.OfType<Button>().Single(b => b.Text == buttonText);
                        // BeginInvoke queues the click, so it runs after the Shown handlers have
                        // returned and while the message loop is running.
                        wizard.Shown += (s, e) => wizard.BeginInvoke((MethodInvoker)button.PerformClick);
                        Application.Run(wizard);
                        exitCode = wizard.ExitCode;
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                });
                // Windows Forms needs a single-threaded apartment for its controls and message
                // loop.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // The wizard gets two minutes to close before the test gives up.
                if (!ui.Join(120000))
                    throw new TimeoutException("wizard did not close");
                if (failure != null)
                    throw new InvalidOperationException(failure.ToString());
                return exitCode;
            }
        }

        [Fact]
        public void WizardInstallsOnInstallAndNotOnCancel()
        {
            // With the application base set to out/bin, the installer's assemblies load from
            // there, as they do next to RensaTorInstaller.exe.
            AppDomain domain = AppDomain.CreateDomain("installer", null, new AppDomainSetup { ApplicationBase = OutBin });
            string installed = NewTarget();
            string cancelled = NewTarget();
            try
            {
                // The test assembly is loaded into the new domain by path; because WizardDriver is
                // a MarshalByRefObject, the caller gets a proxy and Run executes inside that
                // domain.
                WizardDriver driver = (WizardDriver)domain.CreateInstanceFromAndUnwrap(
                    new Uri(typeof(WizardDriver).Assembly.CodeBase).LocalPath, typeof(WizardDriver).FullName);

                Assert.Equal(0, driver.Run(installed, "Install"));
                AssertInstalled(installed);

                // Cancel must give a nonzero exit code and leave the target folder uncreated, so
                // no cleanup is needed for it.
                Assert.NotEqual(0, driver.Run(cancelled, "Cancel"));
                Assert.False(Directory.Exists(cancelled));
            }
            finally
            {
                if (Directory.Exists(installed))
                    Directory.Delete(installed, true);
            }
        }

        [Fact]
        public void SecondInstanceWhileWizardRunsExitsOne()
        {
            // The lock file lives in the shared temp folder, so every installer instance on the
            // machine sees the same path.
            string lockFile = Path.Combine(Path.GetTempPath(), "RensaTorInstaller.lock");
            string target = NewTarget();
            using (Process first = Start())
            {
                try
                {
                    // The first instance records its process id once it holds the lock.
                    DateTime end = DateTime.Now.AddSeconds(60);
                    // The loop stops when the first instance exits, after 60 seconds, or once the
                    // lock file holds its process id; ReadShared gives null while the file is
                    // missing or cannot be opened.
                    while (!first.HasExited && DateTime.Now < end && ReadShared(lockFile) != first.Id.ToString())
                        Thread.Sleep(100);
                    Assert.Equal(first.Id.ToString(), ReadShared(lockFile));
                    // After a one-second pause the wizard must still be running, so the second
                    // instance below meets a held lock.
                    Thread.Sleep(1000);
                    Assert.False(first.HasExited, "the wizard did not stay open");

                    // A second, silent instance must exit with 1 and create nothing.
                    Assert.Equal(1, Run("/silent", "/target=" + target));
                    Assert.False(Directory.Exists(target));
                }
                finally
                {
                    // The first instance waits for user input, so it is killed rather than
                    // awaited.
                    if (!first.HasExited)
                        first.Kill();
                }
            }
        }

        /// <summary>
        /// Opens the file with FileShare.ReadWrite so it can be read while the installer keeps it
        /// open for writing. Any IOException, including a missing file, gives null.
        /// </summary>
        private static string ReadShared(string path)
        {
            try
            {
                using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader r = new StreamReader(s))
                    return r.ReadToEnd();
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
