using System;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Small helpers used throughout the application.
    /// </summary>
    public static class CyBasic
    {
        /// <summary>
        /// Raises the event if it has subscribers.
        /// </summary>
        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Reads the handler under the given lock (the lock its subscriptions use) and raises it
        /// outside the lock.
        /// </summary>
        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e, object lockObj)
        {
            EventHandler h;
            lock (lockObj)
            {
                h = handler;
            }
            RaiseEvent(h, sender, e);
        }

        public static void RaiseEvent<T>(this EventHandler<T> handler, object sender, T e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// True when the process runs as a 64-bit process.
        /// </summary>
        public static bool Is64BitRuntime
        {
            get { return IntPtr.Size == 8; }
        }

        /// <summary>
        /// True when this library was built in the Debug configuration.
        /// </summary>
        public static bool IsDebugBuild
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// The version in the assembly's informational version attribute (its leading
        /// "major.minor[.build[.revision]]" part); the assembly version when the attribute is
        /// missing or holds no version.
        /// </summary>
        public static Version GetAssemblyInformationalVersion(Assembly assembly)
        {
            object[] attrs = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            if (attrs.Length > 0)
            {
                string text = ((AssemblyInformationalVersionAttribute)attrs[0]).InformationalVersion;
                int end = 0;
                while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
                {
                    end++;
                }
                Version version;
                if (Version.TryParse(text.Substring(0, end).TrimEnd('.'), out version))
                {
                    return version;
                }
            }
            return assembly.GetName().Version;
        }

        /// <summary>
        /// Creates (does not start) a thread whose culture is the invariant culture.
        /// </summary>
        public static Thread CreateThreadWithInvariantCulture(ParameterizedThreadStart start)
        {
            Thread t = new Thread(start);
            t.CurrentCulture = CultureInfo.InvariantCulture;
            t.CurrentUICulture = CultureInfo.InvariantCulture;
            return t;
        }

        /// <summary>
        /// The value with its byte order reversed: 0x12345678 gives 0x78563412.
        /// </summary>
        public static uint ReverseBytes(uint value)
        {
            return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
        }

        public static bool StringContainsOnlyAsciiCharacters(string str)
        {
            foreach (char c in str)
            {
                if (c > 0x7F)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
