/*
 * Fetches a fresh token from the interco token endpoint, using the api key header held by the
 * manager. GetNewToken parses the reply into a TokenResponse, copies idToken and expire into a
 * TokenResult and returns only idToken. Any exception is logged and the result is null, so a null
 * return means no token was obtained.
 */
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels.Token;
using PmePaieLpdHelper.Core;
using PmePaieLpdHelper.Core.Token;
using PmePaieLpdHelper.Models.Token.Api;
using PmePaieLpdHelper.Models.Token.Com;
using System;
using System.Net.Http;

namespace PmePaieLpdHelper.Core.Token
{
    class TokenHelper : PmePaieApiClient.ApiClient.ApiHelper, ITokenHelper {
        /// <summary>
        /// Throws InvalidCastException if the manager is not an LpdHelperManager.
        /// </summary>
        private LpdHelperManager _LpdHelperManager => (LpdHelperManager)_apiHelperManager;

        string ITokenHelper.LastErrorMessage {
            get {
                return this.LastErrorMessage;
            }
        }

        int ITokenHelper.LastHttpErrorCode {
            get {
                return this.LastHttpErrorCode;
            }
        }
        //recup un token
        public string GetNewToken() {

            // Resets the error fields before the call so older values do not remain.
            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try {
                //appel gravite
                HttpClient client = _httpClientFactory.CreateClient("TokenHelper");
                var apiHeader = new LpdHeader.ApiLpdHeader(_LpdHelperManager.ApiKey);
                //appel a l api la methode interco/token avec un get
                TokenResponse response = WebServiceHelper.ConvertWebServiceResult<TokenResponse>(_LpdHelperManager.ApiClient.Get(client, "interco/token", apiHeader));
                // If the body could not be parsed, response is null and this line throws. The general
                // catch below then returns null.
                ITokenResponse result = new TokenResult { idToken = response.idToken, expire = response.expire };
                // expire is not passed back; callers get only the token string.
                return result.idToken;
            } catch (HttpRequestException e) {
                // Uses the ApiClient's last code and message for the wrapped exception.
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

        public TokenHelper(IHttpClientFactory clientFactory, PmePaieApiClient.Manager.COMModels.IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
    }
}
