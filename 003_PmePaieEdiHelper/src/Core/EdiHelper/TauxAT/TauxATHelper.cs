using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using PmePaieEdiHelper.Models.EdiHelper.TauxAT;
using System;
using System.Net.Http;

namespace PmePaieEdiHelper.Core.EdiHelper.TauxAT
{
    /// <summary>
    /// Accident-rate notices: POST crm?siret= gives a ticket, GET crm/{ticketId} its result.
    /// </summary>
    class TauxATHelper : PmePaieApiClient.ApiClient.ApiHelper, ITauxATHelper {
        private EdiHelperManager _EdiHelperManager => (EdiHelperManager)_apiHelperManager;
        private readonly HttpClient _client;

        string ITauxATHelper.LastErrorMessage => this.LastErrorMessage;

        int ITauxATHelper.LastHttpErrorCode => this.LastHttpErrorCode;

        public ITauxAtRequestResponse RequestCrm(string Siret) {
            var parameters = new ApiParameters();
            parameters.AddParameters(ApiParameterType.Url, "siret=" + Uri.EscapeDataString(Siret));
            return Send<TauxAtRequestResponse>(() => _EdiHelperManager.ApiClient.Post(_client, "crm", null, parameters, null));
        }

        public ITauxAtResultResponse GetCrm(string CrmId) {
            var parameters = new ApiParameters();
            parameters.AddParameters(ApiParameterType.Path, Uri.EscapeDataString(CrmId));
            return Send<TauxAtResultResponse>(() => _EdiHelperManager.ApiClient.Get(_client, "crm", null, parameters));
        }

        /// <summary>
        /// Resets the last error, makes the call and reads its answer; null on failure.
        /// </summary>
        private T Send<T>(Func<string> call) where T : class {
            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try {
                return WebServiceHelper.ConvertWebServiceResult<T>(call());
            } catch (AggregateException e) {
                Logger.Error(new ApiClientException(_EdiHelperManager.ApiClient.LastHttpCode, _EdiHelperManager.ApiClient.LastHttpErrorMessage, e.InnerException));
                return null;
            } catch (Exception e) {
                Logger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// The manager gives no HttpClient factory, so the helper makes its own client on the
        /// Taux AT root.
        /// </summary>
        public TauxATHelper(IApiHelperManager apiHelperManager) : base(apiHelperManager) {
            _client = new HttpClient { BaseAddress = new Uri(new EnvironnementConfigs(_EdiHelperManager.Environment.FromPmePaieApiClientEnvironment()).UrlTauxAt()) };
        }
    }
}
