using System;

namespace RensaTor.Common
{
    /// <summary>This class contains the information about a version of RensaTor
    /// installed on a computer.</summary>
    public class RensaTorInstalledVersionInfo
    {
        /// <summary>
        /// This is the registry value name read under each version subkey; it must match what the
        /// installer writes.
        /// </summary>
        internal const string EXEPATH_REG_VALUE_NAME = "exepath";

        /// <summary>Gets the tools version.</summary>
        /// <value>The tool version.</value>
        public Version ToolVersion { get; private set; }

        /// <summary>Gets the file path.</summary>
        /// <value>The file path.</value>
        public string ExePath { get; private set; }

        /// <summary>
        /// Instances are created only inside this assembly, from registry entries whose executable
        /// exists.
        /// </summary>
        internal RensaTorInstalledVersionInfo(Version toolVersion, string exePath)
        {
            ToolVersion = toolVersion;
            ExePath = exePath;
        }
    }
}
