/*
 * Sends the employee directory for synchronisation and returns the request id of the server job.
 * SynchroniseSalarie builds the body with the extension of the same name and sends it by PUT with
 * the api key header. It parses the reply and returns only request_id. Any exception is logged and
 * the result is null. The returned id is what the status check reads back later through the
 * manager's request_id.
 */
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels.Salarie;
using PmePaieLpdHelper.Core;
using PmePaieLpdHelper.Core.Extensions;
using PmePaieLpdHelper.Core.Salarie;
using PmePaieLpdHelper.Models.Salarie;
using System;
using System.Net.Http;

namespace PmePaieLpdHelper.Core.Salarie
{
    class SalarieHelper : PmePaieApiClient.ApiClient.ApiHelper, ISalarieHelper
    {
        /// <summary>
        /// Throws InvalidCastException if the manager is not an LpdHelperManager.
        /// </summary>
        private LpdHelperManager _LpdHelperManager => (LpdHelperManager)_apiHelperManager;

        string ISalarieHelper.LastErrorMessage {
            get {
                return this.LastErrorMessage;
            }
        }

        int ISalarieHelper.LastHttpErrorCode {
            get {
                return this.LastHttpErrorCode;
            }
        }
        
        public string SynchroniseSalarie(ISalarieSociete salariesociete) {

            // Resets the error fields so an earlier failure is not reported for this call.
            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try {
                //appel gravite
                HttpClient client = _httpClientFactory.CreateClient("SalarieHelper");
                var apiHeader = new LpdHeader.ApiLpdHeader(_LpdHelperManager.ApiKey);
                //envoie dans body de l'api+info body
                var response = _LpdHelperManager.ApiClient.Put(client, "/interco/annuaire-salaries", apiHeader,null, salariesociete.SynchroniseSalarie());
                // Deserializes the reply twice, once per field. statut is copied but not returned,
                // so callers must poll to learn the outcome.
                var result = new SalarieResponse { request_id=WebServiceHelper.ConvertWebServiceResult<SalarieResponse>(response).request_id, statut= WebServiceHelper.ConvertWebServiceResult<SalarieResponse>(response).statut };
                //récupère le résultat de la requête
                return result.request_id;
            } catch (HttpRequestException e) {
                // Wraps the HTTP failure with the ApiClient's last recorded code and message.
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e));
                return null;
            } catch (AggregateException e) {
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e.InnerException));
                return null;
            } catch (Exception e) {
                Logger.Error(e);
                return null;
            };
        }

        public SalarieHelper(IHttpClientFactory clientFactory, PmePaieApiClient.Manager.COMModels.IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
    }
}
