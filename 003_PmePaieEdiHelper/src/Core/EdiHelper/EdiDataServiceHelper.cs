using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using System;
using System.Net.Http;

namespace PmePaieEdiHelper.Core.EdiHelper
{
    /// <summary>
    /// Shared by the Taux AT and BPIJ helpers. The manager gives no HttpClient factory, so each
    /// helper makes its own client on the data-service root that it names.
    /// </summary>
    abstract class EdiDataServiceHelper : PmePaieApiClient.ApiClient.ApiHelper {
        protected EdiHelperManager _EdiHelperManager => (EdiHelperManager)_apiHelperManager;
        protected readonly HttpClient _client;

        protected EdiDataServiceHelper(IApiHelperManager apiHelperManager, Func<EnvironnementConfigs, string> root) : base(apiHelperManager) {
            _client = new HttpClient { BaseAddress = new Uri(root(new EnvironnementConfigs(_EdiHelperManager.Environment.FromPmePaieApiClientEnvironment()))) };
        }

        /// <summary>
        /// Resets the last error, makes the call and reads its answer; null on failure.
        /// </summary>
        protected T Send<T>(Func<string> call) where T : class {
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
    }
}
