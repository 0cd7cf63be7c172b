/*
 * Counts live COM server objects in one process-wide counter guarded by a single lock. Each AddRef
 * raises the count and each Release lowers it. The Release that takes the count to zero or below
 * ends the process with exit code 0.
 */
using Sage.CloudID.Helper.Core;
using System;

namespace Sage.CloudID.Helper
{
    public class ComLifetimeManager
    {
        private static int _refCount = 0;
        private static readonly object _lock = new object();

        public static void AddRef()
        {
            lock (_lock)
            {
                _refCount++;
                ConsoleHelper.WriteLine($"Référence ajoutée. Total : {_refCount}");
            }
        }

        public static void Release()
        {
            lock (_lock)
            {
                _refCount--;
                ConsoleHelper.WriteLine($"Référence libérée. Total : {_refCount}");
                if (_refCount <= 0)
                {
                    ConsoleHelper.WriteLine("Plus de clients COM. Fermeture...");
                    Environment.Exit(0);
                }
            }
        }
    }
}
