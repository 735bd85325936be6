using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Turns exceptions of file system calls into CyErr values.
    /// </summary>
    public static class CyIo
    {
        /// <summary>
        /// An error whose message is the formatted text (the paths fill its placeholders) followed
        /// by the exception's message; the exception is kept in the error.
        /// </summary>
        public static CyErr ConvertException(Exception exc, string fmt, params string[] paths)
        {
            string msg = string.Format(fmt, (object[])paths);
            return new CyErr(exc, "{0} {1}", msg, exc.Message);
        }
    }
}
