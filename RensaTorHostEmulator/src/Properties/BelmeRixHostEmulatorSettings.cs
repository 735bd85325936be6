using System;
using System.Configuration;
using System.IO;
using RensaTor.Common.Base;

namespace RensaTor.HostEmulator.Properties
{
    /// <summary>
    /// The host emulator's log settings. The Log options page edits them, and the host emulator and
    /// the log file manager read them.
    /// </summary>
    [SettingsProviderAttribute(typeof(CyLocalFileSettingsProvider))]
    public sealed class BelmeRixHostEmulatorSettings : CyApplicationSettingsBase
    {
        private const String LOG_FOLDER_NAME = "Logs";
        private const String JSON_LOG_FOLDER_NAME = "JsonLogs";

        /// <summary>
        /// Command and response logging is on.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool GlobalLoggingEnabled
        {
            get
            {
                return ((bool)(this["GlobalLoggingEnabled"]));
            }
            set
            {
                this["GlobalLoggingEnabled"] = value;
            }
        }

        /// <summary>
        /// The log window keeps a limited buffer.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool LimitLogWindowBufferSize
        {
            get
            {
                return ((bool)(this["LimitLogWindowBufferSize"]));
            }
            set
            {
                this["LimitLogWindowBufferSize"] = value;
            }
        }

        /// <summary>
        /// Commands and responses are also written to a log file.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        public bool FileLoggingEnabled
        {
            get
            {
                return ((bool)(this["FileLoggingEnabled"]));
            }
            set
            {
                this["FileLoggingEnabled"] = value;
            }
        }

        /// <summary>
        /// The folder of the log files; empty means GetDefaultLogFolder().
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string LogFolderPath
        {
            get
            {
                return ((string)(this["LogFolderPath"]));
            }
            set
            {
                this["LogFolderPath"] = value;
            }
        }

        /// <summary>
        /// The log file name uses the default prefix and date-time stamp.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool UseDefaultLogFileName
        {
            get
            {
                return ((bool)(this["UseDefaultLogFileName"]));
            }
            set
            {
                this["UseDefaultLogFileName"] = value;
            }
        }

        /// <summary>
        /// The log file name prefix.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("Trace")]
        public string FileNamePrefix
        {
            get
            {
                return ((string)(this["FileNamePrefix"]));
            }
            set
            {
                this["FileNamePrefix"] = value;
            }
        }

        /// <summary>
        /// A date-time stamp follows the prefix.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool AppendDateTimeStampToLogFileName
        {
            get
            {
                return ((bool)(this["AppendDateTimeStampToLogFileName"]));
            }
            set
            {
                this["AppendDateTimeStampToLogFileName"] = value;
            }
        }

        /// <summary>
        /// A new log file is started when the file reaches LogFileSize.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        public bool LimitLogFileSize
        {
            get
            {
                return ((bool)(this["LimitLogFileSize"]));
            }
            set
            {
                this["LimitLogFileSize"] = value;
            }
        }

        /// <summary>
        /// The log file size limit in MB (1 to 2048).
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("512")]
        public ushort LogFileSize
        {
            get
            {
                return ((ushort)(this["LogFileSize"]));
            }
            set
            {
                this["LogFileSize"] = value;
            }
        }

        /// <summary>
        /// A sequence number follows the file name when the size is limited.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool AppendSequenceNumberToLogFileName
        {
            get
            {
                return ((bool)(this["AppendSequenceNumberToLogFileName"]));
            }
            set
            {
                this["AppendSequenceNumberToLogFileName"] = value;
            }
        }

        /// <summary>
        /// The first sequence number.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("1")]
        public ushort LogFileSeqNumStart
        {
            get
            {
                return ((ushort)(this["LogFileSeqNumStart"]));
            }
            set
            {
                this["LogFileSeqNumStart"] = value;
            }
        }

        /// <summary>
        /// The step between sequence numbers (1 to 100).
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("1")]
        public ushort LogFileSeqIncrement
        {
            get
            {
                return ((ushort)(this["LogFileSeqIncrement"]));
            }
            set
            {
                this["LogFileSeqIncrement"] = value;
            }
        }

        /// <summary>
        /// Saving the settings closes the log file and starts a new one.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        public bool ForceCreateNewLogFile
        {
            get
            {
                return ((bool)(this["ForceCreateNewLogFile"]));
            }
            set
            {
                this["ForceCreateNewLogFile"] = value;
            }
        }

        /// <summary>
        /// Commands and responses are also written as a JSON log, from the next start.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        public bool JsonLoggingEnabled
        {
            get
            {
                return ((bool)(this["JsonLoggingEnabled"]));
            }
            set
            {
                this["JsonLoggingEnabled"] = value;
            }
        }

        /// <summary>
        /// The folder of the JSON logs; empty means GetDefaultJsonLogFolder().
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        public string JsonLogFolderPath
        {
            get
            {
                return ((string)(this["JsonLogFolderPath"]));
            }
            set
            {
                this["JsonLogFolderPath"] = value;
            }
        }

        /// <summary>
        /// The JSON log file name uses the default prefix and date-time stamp.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool UseDefaultJsonLogFileName
        {
            get
            {
                return ((bool)(this["UseDefaultJsonLogFileName"]));
            }
            set
            {
                this["UseDefaultJsonLogFileName"] = value;
            }
        }

        /// <summary>
        /// The JSON log file name prefix.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("Trace")]
        public string JsonFileNamePrefix
        {
            get
            {
                return ((string)(this["JsonFileNamePrefix"]));
            }
            set
            {
                this["JsonFileNamePrefix"] = value;
            }
        }

        /// <summary>
        /// A date-time stamp follows the JSON prefix.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        public bool AppendDateTimeStampToJsonLogFileName
        {
            get
            {
                return ((bool)(this["AppendDateTimeStampToJsonLogFileName"]));
            }
            set
            {
                this["AppendDateTimeStampToJsonLogFileName"] = value;
            }
        }

        /// <summary>
        /// The folder used when LogFolderPath is empty: "Logs" under the application data folder.
        /// It is created if it does not exist, so a log file can be opened in it.
        /// </summary>
        public string GetDefaultLogFolder()
        {
            return CreateFolder(Path.Combine(CyApp.AppDataPath, LOG_FOLDER_NAME));
        }

        /// <summary>
        /// The folder used when JsonLogFolderPath is empty: "JsonLogs" under the application data
        /// folder, created if it does not exist.
        /// </summary>
        public string GetDefaultJsonLogFolder()
        {
            return CreateFolder(Path.Combine(CyApp.AppDataPath, JSON_LOG_FOLDER_NAME));
        }

        private static string CreateFolder(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
            }
            catch (Exception)
            {
                // The path is still returned; opening a file in it then fails and is reported there.
            }
            return folder;
        }
    }
}
