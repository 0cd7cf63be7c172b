/*
 * Entry point of an out-of-process COM server. The /register and /unregister switches edit the
 * class's registry entries and then return. With neither switch, Main publishes SageCloudIdManager
 * to COM clients and parks the main thread, and the process ends through ComLifetimeManager once
 * the last manager is finalized. /verbose turns on console logging in every mode.
 */
using Sage.CloudID.Helper.Core;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace Sage.CloudID.Helper
{
    class Program
    {
        /// <summary>
        /// Must match the Guid attribute on SageCloudIdManager, because COM locates the executable
        /// through this CLSID's registry key.
        /// </summary>
        private static readonly string CLSID = "{211047EF-AF05-4C8A-9E77-6906801C3A42}";
        private static readonly string EXE_PATH = Process.GetCurrentProcess().MainModule.FileName;

        private static void RegisterComServer()
        {
            ConsoleHelper.WriteLine("Enregistrement COM...");
            // Removing any in-process entry first leaves LocalServer32 as the only server entry,
            // so clients start this executable as a separate process.
            Registry.ClassesRoot.DeleteSubKeyTree($"CLSID\\{CLSID}\\InprocServer32", false);

            using (RegistryKey clsid = Registry.ClassesRoot.CreateSubKey($"CLSID\\{CLSID}")){
                using (RegistryKey localServer = clsid.CreateSubKey("LocalServer32")){
                    localServer?.SetValue(null, EXE_PATH);
                }
            }

            ConsoleHelper.WriteLine("Enregistrement terminé.");
        }

        private static void UnregisterComServer()
        {
            ConsoleHelper.WriteLine("Suppression des clés COM...");
            Registry.ClassesRoot.DeleteSubKeyTree($"CLSID\\{CLSID}\\LocalServer32", false);
            ConsoleHelper.WriteLine("Désenregistrement terminé.");
        }

        static void Main(string[] args)
        {
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.EnableLog = true;
            }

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
                ConsoleHelper.WriteLine("Launching CloudID Helper COM Server...");

                var regservices = new RegistrationServices();

                // SingleUse hides the class object after one client connects, so each further
                // activation starts a new server process.
                regservices.RegisterTypeForComClients(
                    typeof(SageCloudIdManager),
                    RegistrationClassContext.LocalServer,
                    RegistrationConnectionType.SingleUse);

                ConsoleHelper.WriteLine("COM service running...");

                // Forcing a collection and the pending finalizers every second makes released
                // managers run their finalizers promptly. That lowers the reference count and lets
                // the process exit.
                new Thread(() =>
                {
                    while (true)
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        Thread.Sleep(1000);
                    }
                }).Start();

                Thread.Sleep(Timeout.Infinite);
            }

            // Only the register and unregister paths reach this point, because the server path
            // sleeps until Environment.Exit ends the process.
            if (args.Contains("/verbose")){
                ConsoleHelper.ReleaseConsole();
            }
        }
    }
}
