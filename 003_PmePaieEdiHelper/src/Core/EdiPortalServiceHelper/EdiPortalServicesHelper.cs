/*
 * Fetches the statuses of a set of DSN ids from the EDI portal's SOAP service and gathers them
 * into one DeclarationBilan. The portal URL comes from the manager's environment, and each call
 * sends the manager's access token and notification email. Any failure is logged and turns the
 * result into null rather than an exception.
 */
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;
using PmePaieEdiHelper.Models.EdiPortalServices;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Services.Protocols;

namespace PmePaieEdiHelper.Core.EdiPortalServiceHelper
{
    /// <summary>
    /// Reads the DSN statuses from the EDI portal through its SOAP proxy, with the manager's access
    /// token and notification email.
    /// </summary>
    class EdiPortalServicesHelper : PmePaieApiClient.ApiClient.ApiHelper, IEdiPortalServicesHelper {
        /// <summary>
        /// The cast runs on every read. It is only read inside the try block below, so a manager of
        /// another type ends in the general catch with a null result.
        /// </summary>
        private PortalServicesHelperManager _PortalServicesHelperManager => (PortalServicesHelperManager)_apiHelperManager;

        string IEdiPortalServicesHelper.LastErrorMessage => this.LastErrorMessage;

        int IEdiPortalServicesHelper.LastHttpErrorCode => this.LastHttpErrorCode;

        /// <summary>
        /// Every status returned goes into one DeclarationBilan; null on failure.
        /// </summary>
        public IDeclarationBilan GetDeclarationStatusesInfo(string[] IdDsn) {
            // Cleared first so that values left by an earlier call do not show through on this
            // one.
            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try {
                var portal = new EdiPortalService { Url = new EnvironnementConfigs(_PortalServicesHelperManager.Environement).UrlEdiPortalService() };
                var bilan = new DeclarationBilan();
                // A null answer from the portal counts as no statuses, so the caller gets an empty
                // bilan, not null.
                foreach (var status in portal.GetDeclarationStatuses(_PortalServicesHelperManager.AccessToken, _PortalServicesHelperManager.NotificationEmail, IdDsn) ?? new DeclarationStatusInfo[0])
                    bilan.AddDeclarationBilan(status);
                return bilan;
            } catch (SoapException e) {
                // A SOAP fault travels with HTTP 500.
                Logger.Error(new ApiClientException(500, e.Message, e));
                return null;
            } catch (WebException e) {
                // A WebException without an HTTP response, such as a failed connection, is logged
                // with code 0.
                Logger.Error(new ApiClientException((int?)(e.Response as HttpWebResponse)?.StatusCode ?? 0, e.Message, e));
                return null;
            } catch (Exception e) {
                Logger.Error(e);
                return null;
            }
        }

        public EdiPortalServicesHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
    }
}
