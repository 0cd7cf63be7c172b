/*
 * Counts COM client references under one shared lock, and ends the whole process with exit code 0
 * as soon as a release brings the count to zero or below.
 */
using PmePaieEdiHelper.Core;
using System;

namespace PmePaieEdiHelper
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
                // A Release with no earlier AddRef takes the count to -1 and also exits.
                if (_refCount <= 0)
                {
                    ConsoleHelper.WriteLine("Plus de clients COM. Fermeture...");
                    Environment.Exit(0);
                }
            }
        }
    }
}
