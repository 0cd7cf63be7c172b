/*
 * Sends an activation key to the subscription's validate endpoint and returns the api key and
 * token from the reply. Activation resets the error fields and builds a header. It then posts the
 * body made by the Activation extension through the manager's ApiClient and parses the reply with
 * WebServiceHelper. Any exception is logged and turns into a null result. HTTP failures are
 * wrapped with the ApiClient's last code and message, and an AggregateException is first unwrapped
 * to its inner exception.
 */
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels.Activate;
using PmePaieLpdHelper.Core;
using PmePaieLpdHelper.Core.Activate;
using PmePaieLpdHelper.Core.Extensions;
using PmePaieLpdHelper.Models.Activate.Com;
using System;
using System.Net.Http;

namespace PmePaieLpdHelper.Core.Activate
{
    class ActivateHelper : PmePaieApiClient.ApiClient.ApiHelper, IActivateHelper
    {
        /// <summary>
        /// Casts the shared manager on every access, so a manager of another type given to the
        /// constructor makes any use of this property throw InvalidCastException.
        /// </summary>
        private LpdHelperManager _LpdHelperManager => (LpdHelperManager)_apiHelperManager;

        /// <summary>
        /// Explicit interface members that expose the base class error fields to interface callers.
        /// </summary>
        string IActivateHelper.LastErrorMessage {
            get {
                return this.LastErrorMessage;
            }
        }

        int IActivateHelper.LastHttpErrorCode {
            get {
                return this.LastHttpErrorCode;
            }
        }

        public IActivateResponse Activation(IActivate activate)
        {
            // Resets the error state so values from an earlier call do not carry over into this
            // one.
            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try
            {
                //appel gravite
                HttpClient client = _httpClientFactory.CreateClient("ActivateHelper");
                // The parameterless header constructor adds neither Accept nor the api key header;
                // the key is one of the things this call returns.
                var apiHeader = new LpdHeader.ApiLpdHeader();
                // With subscription_id "S", the path becomes "interco/subscriptions/S/validate".
                var p = _LpdHelperManager.ApiClient.Post(client, "interco/subscriptions/" + _LpdHelperManager.subscription_id + "/validate", apiHeader, null, activate.Activation());
                // The reply is deserialized twice, once per field. If the body cannot be parsed,
                // ConvertWebServiceResult returns default, and reading its members then fails into
                // the general catch.
                var result = new ActivateResponse { apiKey = WebServiceHelper.ConvertWebServiceResult<ActivateResponse>(p).apiKey, token = WebServiceHelper.ConvertWebServiceResult<ActivateResponse>(p).token};

                //récupère le résultat de la requête
                return result;


            }
            catch (HttpRequestException e)
            {
                // Takes the code and message the ApiClient recorded for the failed request, not
                // this helper's own fields.
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e));
                return null;
            }
            catch (AggregateException e)
            {
                // The inner exception is logged, since the aggregate only wraps the real failure
                // of the blocking call.
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e.InnerException));
                return null;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            };
        }

        public ActivateHelper(IHttpClientFactory clientFactory, PmePaieApiClient.Manager.COMModels.IApiHelperManager apiHelperManager) : base (clientFactory, apiHelperManager) { }
    }
}
