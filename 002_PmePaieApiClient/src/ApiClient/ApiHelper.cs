/*
 * Base for API helpers built by ApiClientManager.AddService. It keeps the HttpClient factory and
 * the shared manager for derived classes, and stores the latest error reported through the static
 * Logger. Errors arrive through Logger events, not through return values, so the stored values
 * reflect whatever was reported last.
 */
using PmePaieApiClient.Helper.COMModels;
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using PmePaieApiClient.Manager.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;

namespace PmePaieApiClient.ApiClient
{
    [ComVisible(false)]
    public class ApiHelper : IApiHelper
    {
        protected readonly IHttpClientFactory _httpClientFactory;
        protected readonly IApiHelperManager _apiHelperManager;

        protected string LastErrorMessage { get; set; }
        /// <summary>
        /// Empty until an error arrives. For an ApiClientException the message equals its
        /// HttpErrorMessage, since that is what the exception passes to its base.
        /// </summary>
        string IApiHelper.InternalLastErrorMessage => LastException?.Message ?? string.Empty;
        protected int LastHttpErrorCode { get; set; }
        int IApiHelper.InternalLastHttpErrorCode => LastHttpErrorCode;

        private Exception? LastException { get; set; }
        /// <summary>
        /// Subscribed to the static Logger, so every live instance records the same errors.
        /// </summary>
        private void Log_onWebError(ApiClientException e)
        {
            LastException = e;
            LastHttpErrorCode = e.HttpStatusCode;
            LastErrorMessage = e.HttpErrorMessage;
        }

        /// <summary>
        /// Plain errors have no HTTP status, so the code is reset to 0.
        /// </summary>
        private void Log_onError(string message)
        {
            LastException = new Exception(message);
            LastHttpErrorCode = 0;
            LastErrorMessage = LastException.Message;
        }

        public ApiHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager)
        {
            _httpClientFactory = clientFactory;
            _apiHelperManager = apiHelperManager;
            // ajouter les OnError
            Logger.Subscribe(this, (helper, message) => helper.Log_onError(message), (helper, e) => helper.Log_onWebError(e));
        }
        /// <summary>
        /// Leaves _httpClientFactory null, so a derived class built this way must not use the
        /// factory.
        /// </summary>
        public ApiHelper(IApiHelperManager apiHelperManager)
        {
            _apiHelperManager = apiHelperManager;
            // ajouter les OnError
            Logger.Subscribe(this, (helper, message) => helper.Log_onError(message), (helper, e) => helper.Log_onWebError(e));
        }
    }
}
