/*
 * Counts live COM objects in one process-wide counter and ends the process when it falls to zero.
 * Lpd calls AddRef when constructed and Release from its finalizer, and every change is made under
 * one lock so concurrent calls never lose an update.
 */
using PmePaieApiClient.ApiClient;
using PmePaieLpdHelper.Core;
using System;

namespace PmePaieLpdHelper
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
                // A count at or below zero calls Environment.Exit(0) at once, so a Release with no
                // matching AddRef also ends the process.
                if (_refCount <= 0)
                {
                    ConsoleHelper.WriteLine("Plus de clients COM. Fermeture...");
                    Environment.Exit(0);
                }
            }
        }
    }
}
