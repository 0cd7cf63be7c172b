/*
 * Runs as an out-of-process COM server or edits its registration, chosen by command-line flags.
 * /register points the class id's LocalServer32 at this executable, and /unregister removes the
 * class and AppID keys. With neither flag, the EdiHelper type is offered to COM clients and the
 * process stays alive indefinitely. /verbose turns on console logging for every path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using PmePaieEdiHelper.Core;
using Microsoft.Win32;

namespace PmePaieEdiHelper
{
    internal class Program
    {
        /// <summary>
        /// Registry key of the COM server; it matches the Guid on EdiHelper.
        /// </summary>
        private static string CLSID = "{778147A9-C743-4AEB-A56C-EDAB31A63A8A}";
        private static string APPID = "PmePaieEdiHelper.EdiHelper";
        /// <summary>
        /// Full path of the running executable, written as the server command and used as one AppID
        /// key name.
        /// </summary>
        private static string EXE_PATH = Process.GetCurrentProcess().MainModule.FileName;

        private static void RegisterComServer()
        {
            ConsoleHelper.WriteLine("Enregistrement COM...");

            // CLSID
            Registry.ClassesRoot.DeleteSubKeyTree($@"CLSID\{CLSID}\InprocServer32", false);
            // Any InprocServer32 entry is removed first, without failing if it is absent, so the
            // class is launched through LocalServer32. Writing under HKEY_CLASSES_ROOT normally
            // needs administrator rights.
            using (var clsidKey = Registry.ClassesRoot.CreateSubKey($@"CLSID\{CLSID}"))
            {
                using (var localServerKey = clsidKey.CreateSubKey("LocalServer32"))
                {
                    localServerKey?.SetValue(null, $"{EXE_PATH}");
                }
            }

            ConsoleHelper.WriteLine("Enregistrement terminé.");
        }

        private static void UnregisterComServer()
        {
            ConsoleHelper.WriteLine("Suppression des clés COM...");

            // CLSID
            Registry.ClassesRoot.DeleteSubKeyTree($@"CLSID\{CLSID}", false);

            // AppID
            Registry.ClassesRoot.DeleteSubKeyTree($@"AppID\{APPID}", false);
            // Missing keys are ignored, so unregistering twice does not throw.
            Registry.ClassesRoot.DeleteSubKeyTree($@"AppID\{Path.GetFileName(EXE_PATH)}", false);

            ConsoleHelper.WriteLine("Désenregistrement terminé.");
        }

        private static void Main(string[] args)
        {
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.EnableLog = true;
            }
            // Register takes precedence when both flags are given, and only one action runs.
            if (args.Contains("/register"))
            {
                RegisterComServer();
            }
            else if (args.Contains("/unregister"))
            {
                UnregisterComServer();
            }
            else
            {
                ConsoleHelper.WriteLine("Launching PmePaieEdiHelper...");

                var registrationHandler = new RegistrationServices();

                var type = typeof(EdiHelper);

                // SingleUse lets the registration serve one activation, so COM starts a new
                // process for the next client.
                registrationHandler.RegisterTypeForComClients(type, RegistrationClassContext.LocalServer, RegistrationConnectionType.SingleUse);

                ConsoleHelper.WriteLine("COM service running...");
                // Forces a collection and pending finalizers every second; as a foreground thread,
                // it also keeps the process running.
                var gcThread = new Thread(() =>
                {
                    while (true)
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        Thread.Sleep(1000);
                    }
                });
                gcThread.Start();
                Thread.Sleep(Timeout.Infinite); // Keep alive
            }

            // Reached only after register or unregister, since the server path sleeps forever.
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.ReleaseConsole();
            }
        }
    }
}
