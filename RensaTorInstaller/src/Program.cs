using System;
using System.Windows.Forms;
using Galdenia.CyInstaller.Core;
using Galdenia.CyInstaller.Gui;
using cykitcustomizer;

namespace RensaTorInstaller
{
    // this static class contains the entry-point
    static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread; without STAThread
        /// the wizard's dialogs and clipboard calls can fail.
        /// </summary>
        [STAThread]
        static void Main(string[] commandLine)
        {
            try
            {
                // Check if single instance
                CyInstallerUtils.GetUtils().CheckIfSingleInstance(false);

                // ProductID is set before CykitDb is built and before the data format updates run.
                CyInstallerCommonData.ProductID = "213";
                CykitDb cyKitDbObject = new CykitDb();

                // Update data format to current version
                CyInstallerUtils.GetUtils().UpdateDataFormat();

                // Update prerequisite data format to current version
                CyInstallerUtils.GetUtils().UpdatePrerequisiteFormat(cyKitDbObject.PrerequisiteID);

                // Int32.Parse throws if the stored product ID is not numeric, which the catch
                // below turns into exit code 1.
                CyInstallerCore csCore = new CyInstallerCore(commandLine, Int32.Parse(cyKitDbObject.ProductID));

                // The command-line mode of execution
                if (csCore.ExecutionMode == CyInstallerMode.COMMAND_LINE)
                {
                    // Perform SILENT_INSTALL if this is the mode
                    csCore.PerformSilentOp();
                }
                else
                {               //CyInstallerMode.WIZARD
                    // Visual styles must be enabled before the wizard form is created.
                    Application.EnableVisualStyles();
                    CyInstallerWizard wizard = new CyInstallerWizard(csCore);

                    // The Wizard mode of execution, if reached here
                    Application.Run(wizard);

                    // Return exit code
                    System.Environment.Exit(wizard.ExitCode);
                }
            }
            catch (Exception)
            {
                // Any exception from any step, including the single-instance check, ends the
                // process with exit code 1.
                System.Environment.Exit(1);
            }
        }
    }
}
