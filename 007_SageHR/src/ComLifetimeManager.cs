/*
 * Keeps a process-wide count of live SageHR COM objects, changed only under one lock: SageHR's
 * constructor calls AddRef, its finalizer calls Release, and the Release that brings the count to
 * zero ends the process.
 */
using System;
using PmePaieApiClient.ApiClient;
using Sage.HR.Core;

namespace Sage.HR
{
    public class ComLifetimeManager
    {
        private static int _refCount = 0;
        private static readonly object _lock = new object();

        public static void AddRef()
        {
            ConsoleHelper.WriteLine("AddRef");
            lock (_lock)
            {
                _refCount++;
                ConsoleHelper.WriteLine($"Référence ajoutée. Total : {_refCount}");
            }
        }

        public static void Release()
        {
            ConsoleHelper.WriteLine("Release");
            lock (_lock)
            {
                _refCount--;
                ConsoleHelper.WriteLine($"Référence libérée. Total : {_refCount}");
                // Zero or below exits with code 0. With two objects the count goes 2, 1, 0, and
                // the second Release stops the server; a Release before any AddRef gives -1 and
                // also exits.
                if (_refCount <= 0)
                {
                    ConsoleHelper.WriteLine("Plus de clients COM. Fermeture...");
                    Environment.Exit(0);
                }
            }
        }
    }
}
