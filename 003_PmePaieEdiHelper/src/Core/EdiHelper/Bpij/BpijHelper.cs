using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;
using PmePaieEdiHelper.Models.EdiHelper.Bpij;
using System;
using System.Net.Http;

namespace PmePaieEdiHelper.Core.EdiHelper.Bpij
{
    /// <summary>
    /// Daily-allowance statements: GET list with the declarant, sirets and period in the query,
    /// GET file/{fileToken} for one statement.
    /// </summary>
    class BpijHelper : PmePaieApiClient.ApiClient.ApiHelper, IBpijHelper {
        private EdiHelperManager _EdiHelperManager => (EdiHelperManager)_apiHelperManager;
        private readonly HttpClient _client;

        public string SiretDeclarant { get; set; }
        public string NomDeclarant { get; set; }
        public string PrenomDeclarant { get; set; }

        string IBpijHelper.LastErrorMessage => this.LastErrorMessage;

        int IBpijHelper.LastHttpErrorCode => this.LastHttpErrorCode;

        public IBpijResponse GetListBpij(string Sirets, DateTime StartDate, DateTime EndDate) {
            var parameters = new ApiParameters();
            foreach (var (name, value) in new[] { ("siretDeclarant", SiretDeclarant), ("nomDeclarant", NomDeclarant), ("prenomDeclarant", PrenomDeclarant),
                ("sirets", Sirets), ("dateDebut", StartDate.ToString("yyyy-MM-dd")), ("dateFin", EndDate.ToString("yyyy-MM-dd")) })
                parameters.AddParameters(ApiParameterType.Url, name + "=" + Uri.EscapeDataString(value ?? ""));
            return Send<BpijResponse>(() => _EdiHelperManager.ApiClient.Get(_client, "list", null, parameters));
        }

        public string DownloadFile(string FileToken) {
            var parameters = new ApiParameters();
            parameters.AddParameters(ApiParameterType.Path, Uri.EscapeDataString(FileToken));
            return Send<string>(() => _EdiHelperManager.ApiClient.Get(_client, "file", null, parameters));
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
        /// BPIJ root.
        /// </summary>
        public BpijHelper(IApiHelperManager apiHelperManager) : base(apiHelperManager) {
            _client = new HttpClient { BaseAddress = new Uri(new EnvironnementConfigs(_EdiHelperManager.Environment.FromPmePaieApiClientEnvironment()).UrlBpij()) };
        }
    }
}
