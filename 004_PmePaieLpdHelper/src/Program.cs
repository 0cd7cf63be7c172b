/*
 * Runs as an out-of-process COM server for Lpd or, with a switch, writes or removes its registry
 * entries. /register and /unregister only edit the registry and return. With neither switch, Main
 * advertises Lpd to COM clients and then blocks forever while a loop forces collections, so that
 * finalizers of released Lpd objects run and ComLifetimeManager can end the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.COMModels;
using PmePaieLpdHelper.Core;

namespace PmePaieLpdHelper
{
    class Program
    {
        /// <summary>
        /// Must equal the Guid attribute on Lpd, since the registry keys and the COM class are
        /// matched by it.
        /// </summary>
        static string CLSID = "{CB488E23-B08F-4AC4-8D68-C8CD6F3D405E}";
        static string APPID = "PmePaieLpdHelper.Lpd";
        static string EXE_PATH = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;

        static void RegisterComServer()
        {
            ConsoleHelper.WriteLine("Enregistrement COM...");

            // Deleting InprocServer32 with throwOnMissingSubKey false succeeds whether or not the
            // key exists, so COM does not load the class in-process and uses the LocalServer32
            // executable written next.
            Registry.ClassesRoot.DeleteSubKeyTree($@"CLSID\{CLSID}\InprocServer32", false);


            using (RegistryKey clsidKey = Registry.ClassesRoot.CreateSubKey($@"CLSID\{CLSID}"))
            {
                using (RegistryKey localServerKey = clsidKey.CreateSubKey("LocalServer32"))
                localServerKey?.SetValue(null, EXE_PATH); // exe mode LocalServer
            }

            ConsoleHelper.WriteLine("Enregistrement terminé.");
        }

        static void UnregisterComServer()
        {
            ConsoleHelper.WriteLine("Suppression des clés COM...");

            Registry.ClassesRoot.DeleteSubKeyTree($@"CLSID\{CLSID}", false);
            Registry.ClassesRoot.DeleteSubKeyTree($@"AppID\{APPID}", false);
            Registry.ClassesRoot.DeleteSubKeyTree($@"AppID\{Path.GetFileName(EXE_PATH)}", false);


            ConsoleHelper.WriteLine("Désenregistrement terminé.");
        }

        static void Main(string[] args)
        {
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.EnableLog = true;
            }

            // Choix du mode
            if (args.Contains("/register"))
            {
                // /register is checked first, so it wins when both switches are given.
                RegisterComServer();
            }
            else if (args.Contains("/unregister"))
            {
                UnregisterComServer();
            }
            else
            {
                // Mode actif (LocalServer32)
                ConsoleHelper.WriteLine("Launching LpdHelper...");

                var registration = new RegistrationServices();
                // With SingleUse, once one client has connected the class object is no longer
                // offered, so a later activation starts another server process.
                registration.RegisterTypeForComClients(
                    typeof(Lpd),
                    RegistrationClassContext.LocalServer,
                    RegistrationConnectionType.SingleUse
                );

                ConsoleHelper.WriteLine("COM service running...");

                // Each second, collecting and waiting for finalizers makes unreferenced Lpd
                // objects call Release; the count falling to zero exits the process.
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

            // Reached only after /register or /unregister, because in server mode the infinite
            // sleep above never returns.
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.ReleaseConsole();
            }
        }
    }
}
