/*
 * Entry point of the out-of-process COM server. With /register or /unregister it edits
 * HKEY_CLASSES_ROOT and returns. Otherwise it publishes the SageHR class object and parks the main
 * thread, while a helper thread forces garbage collection so that finalized SageHR objects let
 * ComLifetimeManager end the process. /verbose turns console logging on in any mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using Sage.HR.Core;

namespace Sage.HR
{
    internal class Program
    {
        /// <summary>
        /// Must equal the Guid attribute on SageHR, the key COM looks up at activation.
        /// </summary>
        private static string CLSID = "{49D1DD05-18E7-44B1-8162-AF221867CFB2}";
        private static string APPID = "Sage.HR.SageHR";
        private static string EXE_PATH = Process.GetCurrentProcess().MainModule.FileName;

        /// <summary>
        /// Removes any InprocServer32 entry so COM won't load an in-process server, then points the
        /// default value of LocalServer32 at this executable.
        /// </summary>
        private static void RegisterComServer()
        {
            ConsoleHelper.WriteLine("Enregistrement COM...");

            // Nettoyage pour éviter DLL + EXE en conflit
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + CLSID + @"\InprocServer32", false);

            // CLSID pointant vers l'EXE
            using (var key = Registry.ClassesRoot.CreateSubKey($@"CLSID\{CLSID}"))
            {
                // Chemin vers l'EXE COM (OutOfProc)
                var serverKey = key.CreateSubKey("LocalServer32");
                serverKey?.SetValue(null, EXE_PATH);
            }

            ConsoleHelper.WriteLine("Enregistrement terminé.");
        }

        /// <summary>
        /// Deletes the CLSID tree and the AppID keys, both by name and by executable file name; the
        /// false argument makes an absent key a no-op.
        /// </summary>
        private static void UnregisterComServer()
        {
            ConsoleHelper.WriteLine("Suppression des clés COM...");

            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + CLSID, false);
            Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + APPID, false);
            Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + Path.GetFileName(EXE_PATH), false);

            ConsoleHelper.WriteLine("Désenregistrement terminé.");
        }

        static void Main(string[] args)
        {
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.EnableLog = true;
            }

            if (args.Contains("/register"))
                RegisterComServer();
            else if (args.Contains("/unregister"))
                UnregisterComServer();
            else
            {
                ConsoleHelper.WriteLine("Launching Sage HR...");
                var regService = new RegistrationServices();
                // With SingleUse, this class object serves one activation; a further client
                // launches another process.
                regService.RegisterTypeForComClients(
                    typeof(SageHR),
                    RegistrationClassContext.LocalServer,
                    RegistrationConnectionType.SingleUse);

                ConsoleHelper.WriteLine("COM service running...");

                // Each second it collects garbage and runs pending finalizers, so SageHR
                // finalizers call Release soon after clients let go; as a foreground thread it
                // also keeps the process alive.
                new System.Threading.Thread(() =>
                {
                    while (true)
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        System.Threading.Thread.Sleep(1000);
                    }
                }).Start();

                System.Threading.Thread.Sleep(Timeout.Infinite);
            }

            // Reached only after /register or /unregister, since the server branch never returns.
            if (args.Contains("/verbose"))
            {
                ConsoleHelper.ReleaseConsole();
            }
        }
    }
}
