/*
 * Gives the process a console on demand and writes log lines to it only while logging is switched
 * on. Each write first makes sure a console exists, so a process without a window gets one the
 * first time it logs.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.Core {
    static class ConsoleHelper {

        private const int ATTACH_PARENT_PROCESS = -1;
        private const int STD_OUTPUT_HANDLE = -11;
        private const int STD_ERROR_HANDLE = -12;
        private const int STD_INPUT_HANDLE = -10;

        [DllImport ("kernel32.dll", SetLastError = true)]
        private static extern bool AllocConsole ();

        [DllImport ("kernel32.dll", SetLastError = true)]
        private static extern bool FreeConsole ();

        [DllImport ("kernel32.dll", SetLastError = true)]
        private static extern bool AttachConsole (int dwProcessId);

        [DllImport ("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow ();

        [DllImport ("kernel32.dll")]
        private static extern IntPtr GetStdHandle (int nStdHandle);

        /// <summary>
        /// Logging switch set by /verbose; nothing is written while it is off.
        /// </summary>
        public static bool EnableLog = false;

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Attaches to the parent's console, or allocates one, when the process has none (Windows only).
        /// </summary>
        public static void EnsureConsole () {
            // On Windows with no console yet, the parent's console is tried first, and
            // AllocConsole opens a new one only when that attach fails; on other platforms nothing
            // happens.
            if (IsWindows && GetConsoleWindow () == IntPtr.Zero && !AttachConsole (ATTACH_PARENT_PROCESS))
                AllocConsole ();
        }

        public static void ReleaseConsole () {
            if (IsWindows)
                FreeConsole ();
        }

        public static void WriteLine (string format) {
            if (!EnableLog)
                return;
            EnsureConsole ();
            Console.WriteLine (format);
        }

        /// <summary>
        /// Formats the two arguments before the switch is checked, so formatting runs even with
        /// logging off, then takes the same path as the single-string overload.
        /// </summary>
        public static void WriteLine (string format, object arg0, object arg1) {
            WriteLine (string.Format (format, arg0, arg1));
        }
    }
}
