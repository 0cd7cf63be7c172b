/*
 * COM-visible manager that keeps an access token and a notification email fixed at construction,
 * and exposes the environment converted back from the base class's enum. Both values are assigned
 * before the portal services helper is created with null and this manager, so the helper receives
 * a manager that already holds them.
 */
using System.Runtime.InteropServices;
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelperManager;
using PmePaieEdiHelper.Core.EdiPortalServiceHelper;

namespace PmePaieEdiHelper
{
    [Guid("305F3490-248A-499E-8156-74BEB8AD2386"), ComVisible(true)]
    [ProgId("PmePaieEdiHelper.EdiPortalServicesHelperManager")]
    public class PortalServicesHelperManager : ApiHelperManager, IEdiPortalServicesHelperManager
    {
        public string AccessToken { get; }
        public string NotificationEmail { get; }

        public EnEnvironement Environement => base.Environment.FromPmePaieApiClientEnvironment();

        public IEdiPortalServicesHelper EdiPortalServicesHelper { get; }

        public PortalServicesHelperManager(EnEnvironement environment, string accessToken, string notificationEmail) : base(environment.ToPmePaieApiClientEnvironment())
        {
            AccessToken = accessToken;
            NotificationEmail = notificationEmail;
            EdiPortalServicesHelper = new EdiPortalServicesHelper(null, this);
        }
    }
}
