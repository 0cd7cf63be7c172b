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

        const int ATTACH_PARENT_PROCESS = -1;
        const int STD_OUTPUT_HANDLE = -11;
        const int STD_ERROR_HANDLE = -12;
        const int STD_INPUT_HANDLE = -10;

        /// <summary>
        /// Logging methods here have empty bodies, so this flag and all log calls have no visible
        /// effect.
        /// </summary>
        public static bool EnableLog = false;

        public static void EnsureConsole(){}

        public static void ReleaseConsole(){}

        public static void WriteLine(string format)
        {
        }

        public static void WriteLine(string format, object arg0, object arg1)
        {
        }
    }
}
