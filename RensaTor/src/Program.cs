using System;
using System.Windows.Forms;
using RensaTor.Framework;

namespace RensaTor
{
    static class Program
    {
        /// <summary>
        /// The main entry point of rensator.exe. The arguments reach the app (-nographics,
        /// -f plugin file, -.appdatapath, -.automation and the plugins' own switches).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (RensaTorApp app = new RensaTorApp(args))
            {
                using (JalriDex fmk = app.StartFramework())
                {
                    Application.Run(fmk.Form);
                }
            }
        }
    }
}
