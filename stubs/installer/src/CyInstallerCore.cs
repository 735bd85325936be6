// Stand-in for the core of the installer framework (namespace Galdenia.CyInstaller.Core), which is
// not available. It holds only what RensaTorInstaller's Program calls: the single-instance check,
// the product id, the data-format updates, the command line and the silent install. The payload it
// installs is the built program: the install folder that holds the installer's own bin/ folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Galdenia.CyInstaller.Core
{
    public enum CyInstallerMode
    {
        WIZARD,
        COMMAND_LINE
    }

    public static class CyInstallerCommonData
    {
        public static string ProductID { get; set; }
    }

    public class CyInstallerUtils
    {
        private const string ANOTHER_INSTANCE = "Another instance of the installer is running.";

        private static readonly CyInstallerUtils s_utils = new CyInstallerUtils();

        // Open for the life of the process; the system drops the lock when the process ends.
        private FileStream m_instanceLock;

        public static CyInstallerUtils GetUtils()
        {
            return s_utils;
        }

        /// <summary>
        /// Throws if another process of this installer runs. It takes a lock on a byte of a file in
        /// the temp folder, which holds across processes on Windows and on Mono (FileShare.None
        /// does not stop a second process on Mono), and records its process id in the file.
        /// </summary>
        public void CheckIfSingleInstance(bool showMessage)
        {
            string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                // The locked byte lies past the recorded id, so that the id stays readable.
                lockFile.Lock(64, 1);
            }
            catch (IOException)
            {
                lockFile.Dispose();
                if (showMessage)
                    MessageBox.Show(ANOTHER_INSTANCE);
                throw new InvalidOperationException(ANOTHER_INSTANCE);
            }
            byte[] id = Encoding.ASCII.GetBytes(Process.GetCurrentProcess().Id.ToString());
            lockFile.SetLength(0);
            lockFile.Write(id, 0, id.Length);
            lockFile.Flush();
            m_instanceLock = lockFile;
        }

        // The stand-in keeps no data store of its own, so there is no older format to convert.
        public void UpdateDataFormat()
        {
        }

        // The stand-in keeps no prerequisite store, so there is no older format to convert.
        public void UpdatePrerequisiteFormat(string prerequisiteId)
        {
        }
    }

    public class CyInstallerCore
    {
        private const string SILENT_OPTION = "/silent";
        private const string TARGET_OPTION = "/target=";

        /// <summary>
        /// Command line: [/silent] [/target=folder]. /silent installs into the target folder
        /// without a window; otherwise the wizard opens with the target folder filled in.
        /// </summary>
        public CyInstallerCore(string[] commandLine, int productId)
        {
            ProductId = productId;
            ExecutionMode = CyInstallerMode.WIZARD;
            TargetFolder = String.Empty;
            foreach (string option in commandLine)
            {
                if (String.Equals(option, SILENT_OPTION, StringComparison.OrdinalIgnoreCase))
                    ExecutionMode = CyInstallerMode.COMMAND_LINE;
                else if (option.StartsWith(TARGET_OPTION, StringComparison.OrdinalIgnoreCase))
                    TargetFolder = option.Substring(TARGET_OPTION.Length);
                else
                    throw new ArgumentException("Unknown option: " + option);
            }
        }

        public CyInstallerMode ExecutionMode { get; private set; }

        public int ProductId { get; private set; }

        public string TargetFolder { get; private set; }

        public void PerformSilentOp()
        {
            Install(TargetFolder);
        }

        /// <summary>
        /// Copies the install folder that holds the installer (the parent of its bin/ folder), with
        /// all its files and folders, into the target folder.
        /// </summary>
        public void Install(string targetFolder)
        {
            if (String.IsNullOrEmpty(targetFolder))
                throw new ArgumentException("No target folder given (" + TARGET_OPTION + "folder).");
            string source = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(targetFolder, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
