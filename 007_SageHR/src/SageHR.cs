/*
 * COM-creatable entry object whose lifetime feeds ComLifetimeManager: the constructor counts it in
 * and the finalizer counts it out.
 */
using PmePaieApiClient.COMModels;
using Sage.HR.ComModels;
using Sage.HR.Core;
using System.Runtime.InteropServices;

namespace Sage.HR
{
    [ComVisible(true)]
    [Guid("49D1DD05-18E7-44B1-8162-AF221867CFB2")]

    [ClassInterface(ClassInterfaceType.None)]
    public class SageHR : ISageHR
    {
        private ISageHRManager _sageHRManager = null;

        /// <summary>
        /// Builds the manager on the first call only; later calls return that same manager and
        /// ignore their environment and token arguments.
        /// </summary>
        public ISageHRManager CreateManager(EnEnvironement environment, string token)
        {
            if (_sageHRManager == null)
            {
                _sageHRManager = new SageHRManager(environment, token);
            }
            return _sageHRManager;
        }

        public SageHR()
        {
            ComLifetimeManager.AddRef();
        }

        ~SageHR()
        {
            ComLifetimeManager.Release();
        }
    }
}
