/*
 * Gives the process optional console logging: while EnableLog is false every WriteLine returns at
 * once, and when it is true each write first makes sure a console exists, attaching to the
 * parent's or allocating one. ReleaseConsole detaches the process from its console again and, like
 * EnsureConsole, calls kernel32 only on Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace Sage.CloudID.Helper.Core
{
    static class ConsoleHelper
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("kernel32.dll")]
        static extern IntPtr GetStdHandle(int nStdHandle);

        /// <summary>
        /// ATTACH_PARENT_PROCESS (-1) makes AttachConsole use the console of the process that
        /// started this one, so output from a command prompt appears in that window.
        /// </summary>
        const int ATTACH_PARENT_PROCESS = -1;
        const int STD_OUTPUT_HANDLE = -11;
        const int STD_ERROR_HANDLE = -12;
        const int STD_INPUT_HANDLE = -10;

        public static bool EnableLog = false;

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Attaches to the parent's console, or allocates one, when the process has none; the kernel32 calls run on
        /// Windows only.
        /// </summary>
        public static void EnsureConsole()
        {
            if (IsWindows && GetConsoleWindow() == IntPtr.Zero && !AttachConsole(ATTACH_PARENT_PROCESS))
                AllocConsole();
        }

        public static void ReleaseConsole()
        {
            if (IsWindows)
                FreeConsole();
        }

        /// <summary>
        /// Writes to the console only when EnableLog is set.
        /// </summary>
        public static void WriteLine(string format)
        {
            if (!EnableLog)
                return;
            EnsureConsole();
            Console.WriteLine(format);
        }

        public static void WriteLine(string format, object arg0, object arg1)
        {
            // The string is formatted before the EnableLog check runs, even when logging is off,
            // e.g. ("{0} of {1}", 2, 5) gives "2 of 5".
            WriteLine(string.Format(format, arg0, arg1));
        }
    }
}
