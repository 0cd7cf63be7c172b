/*
 * COM-visible entry point that hands out the two manager objects, creating each on the first
 * request and returning that same instance afterwards. It keeps the shared COM lifetime count
 * raised while the object lives.
 */
using PmePaieEdiHelper.ComModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelperManager;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper
{
    [ComVisible(true)]
    [Guid("778147A9-C743-4AEB-A56C-EDAB31A63A8A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class EdiHelper : IEdiHelper
    {
        private IEdiHelperManager _EdiHelperManager;
        private IEdiPortalServicesHelperManager _PortalServicesHelperManager;

        /// <summary>
        /// Later calls return the first manager and ignore their arguments, even a different
        /// environment or token.
        /// </summary>
        public IEdiHelperManager CreateManager(EnEnvironement environement, string token)
        {
            if (_EdiHelperManager == null)
                _EdiHelperManager = new EdiHelperManager(environement, token);
            return _EdiHelperManager;
        }

        /// <summary>
        /// Same rule as CreateManager: the first call wins.
        /// </summary>
        public IEdiPortalServicesHelperManager CreatePortalServicesManager(EnEnvironement environement, string accessToken, string notificationEmail)
        {
            if (_PortalServicesHelperManager == null)
                _PortalServicesHelperManager = new PortalServicesHelperManager(environement, accessToken, notificationEmail);
            return _PortalServicesHelperManager;
        }

        public EdiHelper()
        {
            ComLifetimeManager.AddRef();
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object, so the count drops then rather
        /// than at the moment COM releases its reference.
        /// </summary>
        ~EdiHelper()
        {
            ComLifetimeManager.Release();
        }
    }
}
