using System;
using System.Diagnostics;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Ends the program after an unrecoverable internal error.
    /// </summary>
    public static class CyDebug
    {
        public static void Abort()
        {
            Abort("The application aborted.");
        }

        /// <summary>
        /// Reports the message through the trace listeners and ends the process.
        /// </summary>
        public static void Abort(string msg)
        {
            Trace.WriteLine(msg);
            Trace.Flush();
            Environment.FailFast(msg);
        }
    }
}
