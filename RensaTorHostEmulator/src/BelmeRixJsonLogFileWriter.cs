using System;
using System.IO;
using System.Text;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.HostEmulator
{
    /// <summary>
    /// Writes the JSON entries of the command log into one file, as a JSON array:
    /// "&lt;JsonLogFolderPath&gt;/&lt;JsonFileNamePrefix&gt;[_yyyy-MM-dd_HH-mm-ss].json". The file is
    /// named from the settings when the writer is created, so changed settings apply from the next
    /// start.
    /// </summary>
    internal class BelmeRixJsonLogFileWriter : BelmeRixCmdJsonLogHelper.IJsonLogWriter, IDisposable
    {
        #region CONSTANTS

        private const string DATE_TIMESTAMP_FORMAT = "yyyy-MM-dd_HH-mm-ss";
        private const string FILE_NAME_WITH_DATE_TIMESTAMP_FORMAT = "{0}_{1}";
        private const string JSON_LOG_FILE_EXT = ".json";

        #endregion

        #region PRIVATE MEMBERS

        private readonly object m_lock = new object();
        private TextWriter m_writer;
        private bool m_firstEntry;

        #endregion

        #region CONSTRUCTION

        public BelmeRixJsonLogFileWriter(Properties.BelmeRixHostEmulatorSettings settings)
        {
            string folder = settings.JsonLogFolderPath;
            if (String.IsNullOrEmpty(folder))
                folder = settings.GetDefaultJsonLogFolder();

            string fileName = settings.JsonFileNamePrefix;
            if (settings.AppendDateTimeStampToJsonLogFileName)
                fileName = String.Format(FILE_NAME_WITH_DATE_TIMESTAMP_FORMAT, fileName, DateTime.Now.ToString(DATE_TIMESTAMP_FORMAT));

            FilePath = Path.Combine(folder, fileName + JSON_LOG_FILE_EXT);

            CyErr openError;
            // If the file cannot be opened the writer stays null and the entries are dropped.
            Stream fileStream = CyFile.Create(FilePath, FileMode.Create, FileAccess.Write, out openError);
            if (openError.IsOK)
            {
                m_writer = new StreamWriter(fileStream, new UTF8Encoding(false));
                m_writer.Write("[");
                m_writer.Flush();
                m_firstEntry = true;
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The path of the JSON log file.
        /// </summary>
        internal string FilePath { get; private set; }

        #endregion

        #region IJsonLogWriter

        public void Write(string json)
        {
            lock (m_lock)
            {
                if (m_writer != null)
                {
                    try
                    {
                        m_writer.Write((m_firstEntry ? "" : ",") + Environment.NewLine + json);
                        m_writer.Flush();
                        m_firstEntry = false;
                    }
                    catch
                    {
                        // Don't abort emulator if log file write fails.
                    }
                }
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            lock (m_lock)
            {
                if (m_writer != null)
                {
                    m_writer.Write(Environment.NewLine + "]" + Environment.NewLine);
                    m_writer.Close();
                    m_writer = null;
                }
            }
        }

        #endregion
    }
}
