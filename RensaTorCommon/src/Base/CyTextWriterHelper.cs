using System;
using System.IO;
using System.Text;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Modified version of SWIG's version to add support for targeting underneath Stream. Enables more customization
    /// </summary>
    public class CyTextWriterHelper : TextWriter
    {
        /// <summary>
        /// Remembers the last character written, so a "\r\n" split across two Write calls does not
        /// get a second '\r'.
        /// </summary>
        protected char m_lastChar;
        protected TextWriter m_strm;
        protected Encoding m_encoding;
        protected bool m_bPassThrough;

        /// <summary>
        /// Modified version of SWIG's version to add support for targeting underneath Stream.
        /// Enables more customization
        /// </summary>
        public CyTextWriterHelper(TextWriter outstrm)
        {
            m_encoding = outstrm.Encoding;
            // Conversion happens only when the target's NewLine is "\r\n"; any other target gets
            // the text unchanged.
            m_bPassThrough = outstrm.NewLine != "\r\n";
            m_strm = outstrm;
            m_lastChar = '\0';
        }

        /// <summary>
        /// Helper for doing newline conversions
        /// </summary>
        /// <param name="value"> value </param>
        public override void Write(string value)
        {
            if (m_bPassThrough)
            {
                if (value != null)
                    m_strm.Write(value);
                return;
            }

            // A null value is treated as empty, so it writes nothing and leaves m_lastChar
            // unchanged.
            int numChars = value != null ? value.Length : 0;
            for (int i = 0; i < numChars; ++i)
            {
                char c = value[i];
                switch (c)
                {
                    // A lone '\n' becomes "\r\n". For example, "a\nb" is written as "a\r\nb",
                    // while "a\r\nb" is written as is.
                    case '\n':
                        // cross-platform char to wchar_t newline conversion
                        if (m_lastChar != '\r')
                            m_strm.Write('\r');
                        m_strm.Write('\n');
                        break;
                    default:
                        m_strm.Write(c);
                        break;
                }
                // Updated for every character, so only the character just before a '\n' decides
                // whether a '\r' is added.
                m_lastChar = c;
            }
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        private void LocalWriteLine()
        {
            // The target's own line ending is used, and m_lastChar is set to '\n' so a following
            // '\n' still gets its own '\r'.
            m_strm.WriteLine();
            m_lastChar = '\n';
        }

        #region Allow Writer-helper to masquerade as the underlying TextWriter

        /// <summary>
        /// Writes the current and all future characters using the helper
        /// </summary>
        /// <param name="value"> value </param>
        public override void Write(char value)
        {
            // Every single-character and array overload goes through Write(string), so all output
            // gets the same newline conversion.
            Write(new string(value, 1));
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="value"> value </param>
        public override void Write(char[] value)
        {
            Write(new string(value));
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="value"> value </param>
        /// <param name="index"> index </param>
        /// <param name="count"> count </param>
        public override void Write(char[] value, int index, int count)
        {
            // Copies only the requested range, so the whole-array overload below never sees
            // characters outside it.
            char[] toWrite = new char[count];
            Array.Copy(value, index, toWrite, 0, count);
            Write(toWrite);
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="format"> format</param>
        /// <param name="arg"> arg </param>
        public override void Write(string format, params object[] arg)
        {
            string contentToWrite = string.Format(format, arg);
            Write(contentToWrite);
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> argo </param>
        public override void Write(string format, object arg0)
        {
            string contentToWrite = string.Format(format, arg0);
            Write(contentToWrite);
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> argo </param>
        /// <param name="arg1"> arg1 </param>
        public override void Write(string format, object arg0, object arg1)
        {
            string contentToWrite = string.Format(format, arg0, arg1);
            Write(contentToWrite);
        }

        /// <summary>
        /// Writes the current and all future strings using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> arg0 </param>
        /// <param name="arg1"> arg1 </param>
        /// <param name="arg2"> arg2 </param>
        public override void Write(string format, object arg0, object arg1, object arg2)
        {
            string contentToWrite = string.Format(format, arg0, arg1, arg2);
            Write(contentToWrite);
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        public override void WriteLine()
        {
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="value"> value </param>
        public override void WriteLine(char value)
        {
            Write(new string(value, 1));
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="value"> value </param>
        public override void WriteLine(char[] value)
        {
            Write(new string(value));
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="value"> value </param>
        /// <param name="index"> index </param>
        /// <param name="count"> count </param>
        public override void WriteLine(char[] value, int index, int count)
        {
            // Writes one character at a time; m_lastChar carries between calls, so a '\r' followed
            // by '\n' in the array still counts as a pair.
            for (int i = 0; i < count; ++i)
            {
                Write(value[i + index]);
            }
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg"> arg </param>
        public override void WriteLine(string format, params object[] arg)
        {
            string contentToWrite = string.Format(format, arg);
            Write(contentToWrite);
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> arg0 </param>
        public override void WriteLine(string format, object arg0)
        {
            string contentToWrite = string.Format(format, arg0);
            Write(contentToWrite);
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> arg0 </param>
        /// <param name="arg1"> arg1 </param>
        public override void WriteLine(string format, object arg0, object arg1)
        {
            string contentToWrite = string.Format(format, arg0, arg1);
            Write(contentToWrite);
            LocalWriteLine();
        }

        /// <summary>
        /// Writes a line using the helper
        /// </summary>
        /// <param name="format"> format </param>
        /// <param name="arg0"> arg0 </param>
        /// <param name="arg1"> arg1 </param>
        /// <param name="arg2"> arg2 </param>
        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        {
            string contentToWrite = string.Format(format, arg0, arg1, arg2);
            Write(contentToWrite);
            LocalWriteLine();
        }

        /// <summary>
        /// Flushes the stream
        /// </summary>
        public override void Flush()
        {
            m_strm.Flush();
        }

        /// <summary>
        /// Closes the stream
        /// </summary>
        public override void Close()
        {
            // Goes through TextWriter.Dispose, which calls Dispose(true) and so also closes the
            // target writer.
            base.Dispose();
        }

        /// <summary>
        /// Closes the Dispose method
        /// </summary>
        /// <param name="disposing"> disposing </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This helper owns the target writer: disposing the helper closes it as well.
                m_strm.Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Encoding used for this stream
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                // The encoding is taken from the target writer when the helper is constructed.
                return m_encoding;
            }
        }

        /// <summary>
        /// The underlying stream used for writing
        /// </summary>
        public TextWriter Stream
        {
            get
            {
                return m_strm;
            }
        }

        #endregion
    }
}
