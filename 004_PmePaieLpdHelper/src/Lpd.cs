/*
 * COM class that clients create to get an API manager; each instance keeps the server process
 * alive through ComLifetimeManager from construction until its finalizer runs.
 */
using PmePaieApiClient.COMModels;
using PmePaieLpdHelper.ComModels;
using System;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper
{

    [ComVisible(true)]
    [Guid("CB488E23-B08F-4AC4-8D68-C8CD6F3D405E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Lpd: ILpd
    {
        private ILdpHelperManager _LpdHelperManager;

        /// <summary>
        /// Builds the manager on the first call only; later calls return that same manager and
        /// ignore the environment and token they pass.
        /// </summary>
        public ILdpHelperManager CreateManager(EnEnvironement environement, string token)
        {

            if (_LpdHelperManager == null)
                _LpdHelperManager = new LpdHelperManager(environement, token);
            return _LpdHelperManager;
        }


        public Lpd()
        {
            ComLifetimeManager.AddRef();
        }

        ~Lpd()
        {
            ComLifetimeManager.Release();
        }
    }
}
