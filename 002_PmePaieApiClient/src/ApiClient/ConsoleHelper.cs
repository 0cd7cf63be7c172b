using System;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.ApiClient;

/// <summary>
/// All public members are empty; calling them has no effect.
/// </summary>
internal static class ConsoleHelper
{
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool AllocConsole();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool FreeConsole();

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool AttachConsole(int dwProcessId);

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetConsoleWindow();

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetStdHandle(int nStdHandle);

    private const int ATTACH_PARENT_PROCESS = -1;

    private const int STD_OUTPUT_HANDLE = -11;
    private const int STD_ERROR_HANDLE = -12;
    private const int STD_INPUT_HANDLE = -10;
    /// <summary>
    /// Not read by any of the shown members.
    /// </summary>
    public static bool EnableLog = false;
    /// <summary>
    /// Does nothing; the kernel32 imports above are not called from here.
    /// </summary>
    public static void EnsureConsole()
    {
        
    }

    public static void ReleaseConsole()
    {
        
    }

    /// <summary>
    /// Discards its text, so nothing written here reaches a console.
    /// </summary>
    public static void WriteLine(string format)
    {
        
    }

    public static void WriteLine(string format, object arg0, object arg1)
    {
        
    }
}
