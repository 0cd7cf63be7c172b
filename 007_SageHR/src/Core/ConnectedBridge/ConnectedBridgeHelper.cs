/*
 * Calls the bridge endpoints through the shared SageHRManager's ApiClient. Each method creates the
 * named HttpClient and builds a fresh ApiAtlasHeader. It copies that header's X-Idempotency-Key
 * value into the manager and puts the manager's AccessToken on the client's bearer authentication
 * before sending. Provisionning posts once per requested product licence and maps every response
 * into a nested result of products, instances and licences. GetUserId and GetBusinessUserRole run
 * the same email lookup and filter the returned users differently. Every method catches all
 * exceptions, hands them to the manager's CatchException and returns null or false, so the return
 * value is the caller's only direct sign of failure.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Helper.COMModels;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.ComModels.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.Core.Extensions;
using Sage.HR.Models.ConnectedBridge.Api;
using Sage.HR.Models.ConnectedBridge.Com;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Sage.HR.Core.ConnectedBridge
{
    /// <summary>
    /// Helper contains method to call Provision API
    /// </summary>
    public class ConnectedBridgeHelper : ApiHelper, IConnectedBridgeHelper, IApiHelper
    {
        #region Private Member
        /// <summary>
        /// Each access casts the base manager to SageHRManager, so this helper works only with a
        /// manager of that concrete type; any other type makes the cast throw.
        /// </summary>
        private SageHRManager _sageHrManager { get { return (SageHRManager)_apiHelperManager; } }
        #endregion

        #region Properties

        /// <summary>
        /// Explicit implementation, reachable only through the COM interface; it passes the base
        /// ApiHelper value through unchanged.
        /// </summary>
        string IConnectedBridgeHelper.LastErrorMessage
        {
            get
            {
                return base.LastErrorMessage;
            }
        }

        /// <summary>
        /// Same pass-through for the base ApiHelper's LastHttpErrorCode, again visible only through
        /// the interface.
        /// </summary>
        int IConnectedBridgeHelper.LastHttpErrorCode
        {
            get
            {
                return base.LastHttpErrorCode;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Create a Sage product using Provision API
        /// </summary>
        public IConnectedBridgeProvisionResult Provisionning(IConnectedBridgeProvision Provision)
        {
            // The bearer token is set once before the loop, while each licence gets its own
            // ApiAtlasHeader whose idempotency value is copied to the manager. UserId, AccountId
            // and BusinessId are overwritten by every response, so with two licences they come
            // from the second response while both products are kept. With no licences no request
            // is sent and the new, empty result is returned.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ConnectedBridgeHelper");
                // Set Authorization token
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // Init result
                ConnectedBridgeProvisionResult provisionResult = new ConnectedBridgeProvisionResult();

                // for each Product licence
                foreach (IConnectedBridgeProvisionProductLicence productLicence in Provision.ProductLicences)
                {
                    // Creates specific Api Header
                    ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                    // Search Header X-Idempotency
                    this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                    // Post and Provision product
                    ConnectedBridgeResponseBody responseBody = WebServiceHelper.ConvertWebServiceResult<ConnectedBridgeResponseBody>(
                        this._sageHrManager.ApiClient.Post(client
                        , "/bridge/v1/Provision/Octave/Account"
                        , atlasHeader
                        , null
                        , Provision.ToConnectecBridgeProvisionBody(productLicence.ProductCode, productLicence.ProductLicence)));
                    // Get Result
                    // Get UserId
                    provisionResult.UserId = responseBody.UserId.ToString();
                    // Get AccountId
                    provisionResult.AccountId = responseBody.AccountId.ToString();
                    // Get Business
                    provisionResult.BusinessId = responseBody.BusinessId.ToString();

                    // Get ProductSubscription
                    ConnectedBridgeProvisionProduct product = new ConnectedBridgeProvisionProduct();
                    // Get ProductSubscription Id
                    product.ProductSubscriptionId = responseBody.ProductSubscriptionId.ToString();
                    // Foreach Product Instance
                    foreach (ConnectedBridgeProductInstanceResponseBody productInstance in responseBody.ProductInstances)
                    {
                        // Creates new Product instance
                        ConnectedBridgeProvisionProductInstance provisionedProductInstance = new ConnectedBridgeProvisionProductInstance();
                        // Get service Instance Id
                        provisionedProductInstance.Id = productInstance.Id.ToString();
                        // Get Service Instance Product Code (for Single Service)
                        provisionedProductInstance.TenantId = productInstance.TenantId.ToString();
                        // Instances and their licences are attached in the order the response
                        // lists them, building result, then one product per requested licence,
                        // then instances, then licences; every id is stored as its ToString text.
                        provisionedProductInstance.ProductCode = productInstance.ProductCode.ToString();
                        // Foreach Licences in the Service Instance
                        foreach (var productInstanceLicence in productInstance.ProductLicences)
                        {
                            // Creates new Product Licence
                            ConnectedBridgeProvisionProductInstanceLicence provisionProductInstanceLicence = new ConnectedBridgeProvisionProductInstanceLicence();
                            // Get licence Id
                            provisionProductInstanceLicence.Id = productInstanceLicence.Id.ToString();
                            // Get licence Name
                            provisionProductInstanceLicence.ProductLicenseType = productInstanceLicence.ProductLicenseType;
                            // Get expiration date
                            provisionProductInstanceLicence.Expires = productInstanceLicence.Expires;
                            // Add product Instance Licence to existing product Instance
                            provisionedProductInstance.AddLicence(provisionProductInstanceLicence);
                        }
                        // Add product Instance to existing Product
                        product.AddInstance(provisionedProductInstance);
                    }
                    // Add responseBody product to Com result
                    provisionResult.AddProduct(product);
                }
                // Reached only after every licence was posted; a failure part-way skips this line,
                // and the products already mapped are dropped even though their POSTs were already
                // sent.
                return provisionResult;
            }
            catch (Exception ex)
            {
                // Any failure, including an authentication object that is not an
                // AuthorizationExternalBearerToken, goes to the manager, and the caller gets null
                // rather than a partial result.
                this._sageHrManager.CatchException(ex);
                return null;
            }
        }

        /// <summary>
        /// From email return Id
        /// </summary>
        public bool GetUserId(string UserEmail, out string UserId)
        {
            // Set before the try so the out parameter holds an empty string whenever no user
            // matches or the call fails.
            UserId = "";
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ConnectedBridgeHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // For each user
                foreach (ConnectedBridgeGetUserResponse user in WebServiceHelper.ConvertWebServiceResult<List<ConnectedBridgeGetUserResponse>>(
                    this._sageHrManager.ApiClient.Get(client, "/bridge/v1/users?email=" + Uri.EscapeDataString(UserEmail ?? string.Empty), atlasHeader, null)))
                {
                    // The returned users are filtered again by a case-insensitive exact match in
                    // the current culture. If several users match, the last one's Id wins. With no
                    // match, or a null UserEmail, the method still returns true with an empty
                    // UserId.
                    if (user.Email.Equals(UserEmail, StringComparison.CurrentCultureIgnoreCase))
                    {
                        UserId = user.Id;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // False is the only way to tell a failed lookup apart from a successful one that
                // found no user.
                this._sageHrManager.CatchException(ex);
                return false;
            }
        }

        /// <summary>
        /// Get Roles given to a BusinessId in a Connected Bridge User
        /// </summary>
        public string[] GetBusinessUserRole(string BusinessId, string UserEmail)
        {
            
            // Same email lookup as GetUserId; each role entry is a dictionary whose keys are role
            // names and whose values carry the BusinessId the role applies to.
            try
            {
                List<string> userRoles = new List<string>();
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ConnectedBridgeHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // For each user
                foreach (ConnectedBridgeGetUserResponse user in WebServiceHelper.ConvertWebServiceResult<List<ConnectedBridgeGetUserResponse>>(
                    this._sageHrManager.ApiClient.Get(client, "/bridge/v1/users?email=" + Uri.EscapeDataString(UserEmail ?? string.Empty), atlasHeader, null)))
                {
                    // Only users whose email equals the parameter, ignoring case, contribute
                    // roles, so a null UserEmail yields an empty array.
                    if (user.Email.Equals(UserEmail, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // For each role in the user
                        foreach (Dictionary<string, ConnectedBridgesGetUserRoles> role in user.Roles)
                        {
                            // A key is added once per matching entry, so a role granted on the
                            // same business in two dictionaries appears twice; BusinessId is
                            // compared with ordinal, case-sensitive string equality.
                            foreach (KeyValuePair<string, ConnectedBridgesGetUserRoles> currentRole in role)
                            {
                                // If role is the same as in parameter, add to returned value
                                if (currentRole.Value.BusinessId == BusinessId)
                                {
                                    userRoles.Add(currentRole.Key);
                                }
                            }
                        }
                    }
                }
                // No matching user or role gives an empty array, while null from the catch below
                // signals failure.
                return userRoles.ToArray();
            }
            catch (Exception ex)
            {
                this._sageHrManager.CatchException(ex);
                return null;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Unlink a User
        /// </summary>
        public bool UnlinkUser(string BusinessId, string UserId)
        {
            // Sends a DELETE to the business's user path with BusinessId and UserId inserted as
            // given; for example, business B1 and user U7 target
            // /bridge/v1/businesses/B1/users/U7.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ConnectedBridgeHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                this._sageHrManager.ApiClient.Delete(client,
                    "/bridge/v1/businesses/" + BusinessId + "/users/" + UserId, atlasHeader, null, null);
                // True only means Delete returned without throwing; the response content is not
                // inspected.
                return true;
            }
            catch (Exception ex)
            {
                this._sageHrManager.CatchException(ex);
                return false;
            }
        }
        #endregion

        #region constructor   
        /// <summary>
        /// Receives the factory that supplies the named ConnectedBridgeHelper client and the
        /// manager that _sageHrManager casts back.
        /// </summary>
        public ConnectedBridgeHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
        #endregion
    }
}
