/*
 * Calls the organisation service to invite users, read, resend and cancel invitations, update a
 * user, and read permissions, product instance status and licence expiry. Each public method takes
 * a named HttpClient, builds a new ApiAtlasHeader and copies its X-Idempotency-Key value into the
 * shared SageHRManager. It then puts the manager's AccessToken into the client's bearer
 * authentication, sends the request and maps the JSON reply. Every exception goes to the manager's
 * CatchException and a sentinel is returned (false, empty token, null, Error, Unknown or
 * DateTime.MinValue), so callers must check results.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Helper.COMModels;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.Core.Extensions;
using Sage.HR.Models.ConnectedBridge.Api;
using Sage.HR.Models.OrgService.Api;
using Sage.HR.Models.OrgService.Com;
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Sage.HR.Core.OrgService
{
    public class OrgServiceHelper : ApiHelper, IOrgServiceHelper
    {
        #region Properties

        /// <summary>
        /// Reads the base class's manager as a SageHRManager on each access. Every method relies on
        /// it for the token, idempotency key, tenant and error handling, and a manager of any other
        /// type throws InvalidCastException at first use.
        /// </summary>
        private SageHRManager _sageHrManager => (SageHRManager)_apiHelperManager;

        /// <summary>
        /// Explicit interface implementations that expose the base class's last error message and
        /// HTTP error code to callers holding only IOrgServiceHelper, to be read after a method
        /// returns a failure sentinel.
        /// </summary>
        string IOrgServiceHelper.LastErrorMessage => base.LastErrorMessage;

        int IOrgServiceHelper.LastHttpErrorCode => base.LastHttpErrorCode;

        #endregion

        #region Constructor

        /// <summary>
        /// Only passes the factory and manager to ApiHelper; this class keeps no state of its own,
        /// so all per-call state goes through the manager.
        /// </summary>
        public OrgServiceHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// WS InviteAccountUser
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="user"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        public bool InviteAccountUser(string AccountId, IOrgServiceAccountUser user, out string Token)
        {
            // Posts the user built by ToInviteAccountUserBody to the account's user-invitation
            // endpoint. Token is always assigned: the reply's token on a normal answer, or an
            // empty string on HTTP 204 (no body to parse) or on any exception. Only the return
            // value tells a 204 success apart from a failure.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                // A new header object is built per call and its X-Idempotency-Key value is stored
                // on the shared manager, so the manager holds the key of the latest request. The
                // lookup expects the header to contain an entry with exactly that name.
                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                // The bearer token set on the line above is rewritten before every request, so the
                // latest AccessToken is used. If the client's authentication is not
                // AuthorizationExternalBearerToken, the as cast yields null, setting Token throws
                // NullReferenceException, and the catch turns that into a failure.
                string json = _sageHrManager.ApiClient.Post(
                         httpClient
                     ,   "/organisation/v1/accounts/" + AccountId + "/invitations/user"
                     ,   header
                     ,   null
                     ,   user.ToInviteAccountUserBody()
                );

                // Code http 204
                if (_sageHrManager.ApiClient.LastHttpCode == 204)
                {
                    Token = "";
                }
                // nominal
                else
                {
                    OrgServiceAccountUserResponse orgServiceAccountUserResult = WebServiceHelper.ConvertWebServiceResult<OrgServiceAccountUserResponse>(json);
                    Token = orgServiceAccountUserResult.Token.ToString();
                }
                return true;
            }
            catch (Exception Ex)
            {
                // The exception is passed to the manager and not rethrown. Token is reset here so
                // the out parameter is assigned on this path too.
                _sageHrManager.CatchException(Ex);
                Token = "";
                return false;
            }
        }

        /// <summary>
        /// WS GetInvitationStatus
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>        
        public InvitationStatus GetInvitationStatus(string token)
        {
            // Reads an invitation by its token and derives one status from its timestamp fields.
            // The checks run in a fixed order (Canceled, Accepted, Failed, Declined) and the first
            // non-blank field wins, so an invitation with both AcceptedAt and CancelledAt set
            // reports Canceled. When all four are null, empty or whitespace the result is Pending;
            // any exception gives Error.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;                
                // The token is appended to the path as given, without URL encoding.
                string json = _sageHrManager.ApiClient.Get(
                         httpClient
                     ,   "/organisation/v1/accounts/invitations/" + token
                     ,   header
                     ,   null
                );
                OrgServiceAccountInvitationByTokenResult invitation = WebServiceHelper.ConvertWebServiceResult<OrgServiceAccountInvitationByTokenResult>(json);
                if (!string.IsNullOrWhiteSpace(invitation.CancelledAt))
                    return InvitationStatus.Canceled;
                if (!string.IsNullOrWhiteSpace(invitation.AcceptedAt))
                    return InvitationStatus.Accepted;
                if (!string.IsNullOrWhiteSpace(invitation.FailedAt))
                    return InvitationStatus.Failed;
                if (!string.IsNullOrWhiteSpace(invitation.DeclinedAt))
                    return InvitationStatus.Declined;
                return InvitationStatus.Pending;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return InvitationStatus.Error;
            }
        }

        /// <summary>
        /// WS ResendAccountInvitation
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool ResendAccountInvitation(string token)
        {
            // Asks the service to send the invitation again by posting an empty ApiJsonBody. The
            // reply is ignored, so true only means the Post call returned without an exception.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                _sageHrManager.ApiClient.Post(
                         httpClient
                     ,   "/organisation/v1/accounts/invitations/" + token + "/resend"
                     ,   header
                     ,   null
                     ,   new ApiJsonBody()
                );
                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        /// <summary>
        /// WS DisableAccountInvitation
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool DisableAccountInvitation(string token)
        {
            // Cancels the invitation with a PUT to its cancel path and an empty body. As with
            // resend, true only means no exception was raised.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;                
                _sageHrManager.ApiClient.Put(
                         httpClient
                     ,   "/organisation/v1/accounts/invitations/" + token + "/cancel"
                     ,   header
                     ,   null
                     ,   new ApiJsonBody()
                );
                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        /// <summary>
        /// WS UpdateAccountUser
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="UserId"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool UpdateAccountUser(string AccountId, string UserId, IOrgServiceUpdateBusinessUser user)
        {
            // Sends a PATCH with the fields built by ToUpdateUserBody. Unlike the other write
            // methods it checks the status code: only HTTP 204 counts as success. A reply with any
            // other code that raises no exception also gives false, without going through
            // CatchException.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;                
                _sageHrManager.ApiClient.Patch(
                         httpClient
                     ,   "/organisation/v1/accounts/" + AccountId + "/users/" + UserId
                     ,   header
                     ,   null
                     ,   user.ToUpdateUserBody()
                );
                return _sageHrManager.ApiClient.LastHttpCode == 204;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        /// <summary>
        /// WS GetAccountPermission
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public IOrgServiceAccountPermissions? GetAccountPermission(string AccountId, string UserId)
        {
            // Returns the user's permissions in the account, mapped to
            // OrgServiceAccountPermissions, or null when the call or the mapping throws, so
            // callers must handle null.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                string json = _sageHrManager.ApiClient.Get(
                         httpClient
                     , "/organisation/v1/accounts/" + AccountId + "/users/" + UserId + "/permissions"
                     , header
                     , null
                );

                return WebServiceHelper.ConvertWebServiceResult<OrgServiceAccountPermissions>(json);
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return null;
            }
        }

        /// <summary>
        /// WS GetProductInstanceStatus
        /// </summary>
        /// <param name="AccountId"></param>
        /// <param name="ProductInstanceId"></param>
        /// <returns></returns>
        public ProductInstanceStatus GetProductInstanceStatus(string AccountId, string ProductInstanceId)
        {
            // Reads one product instance of the account and maps its Status string onto
            // ProductInstanceStatus.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                string json = _sageHrManager.ApiClient.Get(
                        httpClient
                    , "organisation/v2/accounts/" + AccountId + "/product-instances/" + ProductInstanceId
                    , header
                    , null
                );

                OrgServiceProductInstancesResponse orgServiceAccountInvitationByTokenResult = WebServiceHelper.ConvertWebServiceResult<OrgServiceProductInstancesResponse>(json);

                ProductInstanceStatus eUserStatusResult;
                // Enum.TryParse without an ignoreCase argument is case-sensitive: a status that
                // names an enum member exactly parses, while one differing only in case, or a null
                // status, gives Unknown. TryParse also accepts numeric strings, so "2" becomes the
                // enum value 2 whether or not a member has it. Unknown is returned on failure too,
                // so the caller cannot tell the two cases apart from the result.
                if (Enum.TryParse(orgServiceAccountInvitationByTokenResult.Status, out eUserStatusResult))
                    return eUserStatusResult;
                else
                    return ProductInstanceStatus.Unknown;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return ProductInstanceStatus.Unknown;
            }
        }

        /// <summary>
        /// WS InviteBusinessEmployeeUser
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <param name="BusinessId"></param>
        /// <param name="EmployeeEmail"></param>
        /// <param name="EmployeeRole"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        public bool InviteBusinessEmployeeUser(string ProductCode, string BusinessId, string EmployeeEmail, string EmployeeRole, out string Token)
        {
            // Invites an employee into a business for a product and a role. The body takes the
            // product code, the manager's TenantId, the role and the email in that order, so the
            // tenant must already be set on the manager. Token handling matches InviteAccountUser:
            // the reply's token, or empty on 204 or on failure.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;                
                string json = _sageHrManager.ApiClient.Post(
                         httpClient
                     ,   "/organisation/v1/businesses/" + BusinessId + "/invitations/employee"
                     ,   header
                     ,   null
                     ,   new OrgServiceBusinessInvitationEmployee(ProductCode, _sageHrManager.TenantId, EmployeeRole, EmployeeEmail)
                );

                // Code http 204
                if (_sageHrManager.ApiClient.LastHttpCode == 204)
                {
                    Token = "";
                }
                // nominal
                else
                {
                    OrgServiceAccountUserResponse orgServiceAccountUserResult = WebServiceHelper.ConvertWebServiceResult<OrgServiceAccountUserResponse>(json);
                    Token = orgServiceAccountUserResult.Token.ToString();
                }
                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                Token = "";
                return false;
            }
        }

        /// <summary>
        /// WS GetExpirationDate
        /// </summary>
        /// <param name="AccountId"></param>
        /// <returns></returns>
        public DateTime GetExpirationDate(string AccountId)
        {
            // Lists the account's product licences and returns the Expires date of the first
            // licence whose Product is exactly sbc_sagehr.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("OrgServiceHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                string json = _sageHrManager.ApiClient.Get(
                        httpClient
                    , "/organisation/v1/accounts/" + AccountId + "/product-licenses"
                    , header
                    , null
                );
                List<OrgServiceProductLicenceResponse>? licences = WebServiceHelper.ConvertWebServiceResult<List<OrgServiceProductLicenceResponse>>(json);
                // FirstOrDefault on the selected dates gives default(DateTime), which is
                // DateTime.MinValue, when no licence matches. That is the same value the catch
                // returns, and a null list also ends there because Where throws
                // ArgumentNullException. With two matching licences, only the first in the reply's
                // order counts.
                return licences.Where(l => l.Product == "sbc_sagehr").Select(l => l.Expires).FirstOrDefault();

            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return DateTime.MinValue;
            }
        }

        #endregion
    }
}
