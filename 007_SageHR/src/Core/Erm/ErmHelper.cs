/*
 * Calls the ERM endpoints for the manager's TenantId through the shared SageHRManager ApiClient,
 * creating the named ErmHelper client and a fresh ApiAtlasHeader per request. CreateEmployee,
 * UpdateEmployee and HireEmployee send without touching the bearer token or the idempotency key,
 * and only log failures through Logger. The address, email, read and list methods refresh both
 * values from the manager and pass failures to CatchException. GetEmployees pages through the
 * employee list and calls GetEmployee for each entry. Every method returns null or false when it
 * catches an exception.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Helper.COMModels;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.ComModels.Erm;
using Sage.HR.Core.Extensions;
using Sage.HR.Models.Erm.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Sage.HR.Core.Erm
{
    /// <summary>
    /// Helper contains method to call Erm API
    /// </summary>
    internal class ErmHelper : ApiHelper, IErmHelper, IApiHelper
    {
        #region Private Member
        /// <summary>
        /// Each access casts the base manager to SageHRManager, so the helper needs a manager of
        /// that concrete type.
        /// </summary>
        private SageHRManager _sageHrManager { get { return (SageHRManager)_apiHelperManager; } }
        #endregion

        #region Properties

        /// <summary>
        /// Explicit pass-through of the base ApiHelper value, visible only through IErmHelper.
        /// </summary>
        string IErmHelper.LastErrorMessage
        {
            get
            {
                return base.LastErrorMessage;
            }
        }

        int IErmHelper.LastHttpErrorCode
        {
            get
            {
                return base.LastHttpErrorCode;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Create an employee using Erm API
        /// </summary>
        public string CreateEmployee(IPostEmployee employee)
        {
            // Posts to the v2 employees path and returns the response's Id Guid as text in the
            // hyphenated ToString form. It sets neither the bearer token nor the manager's
            // idempotency key, so the request carries whatever the shared ApiClient already holds.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Post the employee
                Guid employeeId = WebServiceHelper.ConvertWebServiceResult<EmployeeCreateResponse>(
                    _sageHrManager.ApiClient.Post(
                        client,
                        "/erm/v2/tenant/" + _sageHrManager.TenantId + "/employees",
                        atlasHeader,
                        null,
                        employee.ToEmployeeCreateBody())).Id;
                return employeeId.ToString();
            }
            catch (HttpRequestException ex)
            {
                // An HTTP failure is wrapped with the ApiClient's last status code and error
                // message, so the log entry carries both.
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex));
                return null;
            }
            catch (AggregateException ex)
            {
                // AggregateException is unwrapped to its InnerException, so only the first inner
                // exception reaches the log.
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex.InnerException));
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure is logged as it is, without the HTTP details.
                Logger.Error(ex);
                return null;
            }
        }


        /// <summary>
        /// Update an employee using Erm API
        /// </summary>
        public bool UpdateEmployee(string employeeId, IPostEmployee employee)
        {
            // Sends a PUT to the v2 employee path, which is CreateEmployee's path plus the id;
            // true only means Put returned without throwing.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Update the employee
                this._sageHrManager.ApiClient.Put(
                    client,
                    "/erm/v2/tenant/" + this._sageHrManager.TenantId + "/employees/" + employeeId,
                    atlasHeader,
                    null,
                    employee.ToEmployeeUpdateBody());
                return true;

            }
            catch (HttpRequestException ex)
            {
                // Same three-way error handling as CreateEmployee, returning false instead of
                // null.
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex));
                return false;
            }
            catch (AggregateException ex)
            {
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex.InnerException));
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }



        /// <summary>
        /// Create an employee address Using Erm API
        /// </summary>
        public string CreateEmployeeAddress(string employeeId, IPostEmployeeAddress employeeAddress)
        {
            // Addresses use the v1 path while employees use v2. The new address id is read from an
            // EmployeeCreateResponse, the same shape as employee creation.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // Post the employee Address
                Guid employeeAddressId = WebServiceHelper.ConvertWebServiceResult<EmployeeCreateResponse>(
                    this._sageHrManager.ApiClient.Post(
                        client,
                        "/erm/v1/tenant/" + this._sageHrManager.TenantId + "/employees/" + employeeId + "/addresses",
                        atlasHeader,
                        null,
                        employeeAddress.ToEmployeeAddressCreateBody())).Id;
                return employeeAddressId.ToString();
            }
            catch (Exception ex)
            {
                // Failures here go to the manager's CatchException rather than to Logger, as in
                // every method that refreshes the token.
                this._sageHrManager.CatchException(ex);
                return null;
            }
        }

        /// <summary>
        /// Create an employee email address Using Erm API
        /// </summary>
        public string CreateEmployeeEmailAddress(string employeeId, IPostEmployeeEmailAddress employeeEmailAddress)
        {
            // Same flow as CreateEmployeeAddress, aimed at the email-addresses collection.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // Post the employee email address
                Guid employeeEmailAddressId = WebServiceHelper.ConvertWebServiceResult<EmployeeCreateResponse>(
                    this._sageHrManager.ApiClient.Post(
                        client,
                        "/erm/v1/tenant/" + this._sageHrManager.TenantId + "/employees/" + employeeId + "/email-addresses",
                        atlasHeader,
                        null,
                        employeeEmailAddress.ToEmployeeEmailAddressCreateBody())).Id;
                return employeeEmailAddressId.ToString();
            }
            catch (Exception ex)
            {
                this._sageHrManager.CatchException(ex);
                return null;
            }
        }


        /// <summary>
        /// Return an employee using Erm
        /// </summary>
        public IGetEmployee GetEmployee(string EmployeeId)
        {
            // One request returns the employee with its expanded collections, which ToGetEmployee
            // maps to the COM shape.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // Search Header X-Idempotency
                this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                // Get the employee
                return WebServiceHelper.ConvertWebServiceResult<EmployeeResponse>(
                    this._sageHrManager.ApiClient.Get(
                        client,
                        "/erm/v2/tenant/" + this._sageHrManager.TenantId + "/employees/" + EmployeeId + "?%24expand=Addresses,EmailAddresses,PhoneNumbers", // $expand=Addresses,EmailAddresses,PhoneNumbers
                        atlasHeader,
                        null)).ToGetEmployee(); // Return Api Response
            }
            catch (Exception ex)
            {
                // Returning null matters to GetEmployees, which adds that null to its array
                // instead of stopping.
                this._sageHrManager.CatchException(ex);
                return null;
            }
        }

        /// <summary>
        /// Return all employees using Erm
        /// </summary>
        public IGetEmployee[] GetEmployees()
        {
            // Requests 25 employees per page, asking for the handler's CurrentPage + 1. The
            // handler is passed to Get, and the loop ends once its CurrentPage is no longer below
            // TotalPage. For example, a handler starting at 0 that reports TotalPage 3 leads to
            // pages 1, 2 and 3.
            try
            {
                // Creates employee list
                List<IGetEmployee> employees = new List<IGetEmployee>();
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader;
                // Init Pagination Handler
                ApiErmPaginationHandler apiPaginationHandler = new ApiErmPaginationHandler();
                // The do-while sends at least one page request before TotalPage is known. Each
                // page gets a new header whose idempotency value replaces the manager's.
                do
                {
                    // Creates specific Api Header
                    atlasHeader = new ApiAtlasHeader();
                    // Search Header X-Idempotency
                    this._sageHrManager.XIdempotencyKey = atlasHeader.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;
                    ((AuthorizationExternalBearerToken)this._sageHrManager.ApiClient.Authentification).Token = this._sageHrManager.AccessToken;
                    // Get All employees
                    foreach (GetEmployeesResponse employee in
                        WebServiceHelper.ConvertWebServiceResult<List<GetEmployeesResponse>>(
                            this._sageHrManager.ApiClient.Get(client, string.Format("/erm/v2/tenant/{0}/employees?page={1}&page-items=25"
                            , this._sageHrManager.TenantId     // tenantId
                            , apiPaginationHandler.CurrentPage + 1)   // page
                            , atlasHeader
                            , null
                            , apiPaginationHandler)))
                    {
                        // Each listed employee is fetched again in full, so 60 employees cost 3
                        // page requests plus 60 detail requests; every GetEmployee call also
                        // overwrites the manager's idempotency key.
                        employees.Add(GetEmployee(employee.Id));
                    }
                } while (apiPaginationHandler.CurrentPage < apiPaginationHandler.TotalPage);

                // The array keeps list order, and any entry may be null where its detail request
                // failed.
                return employees.ToArray();
            }
            catch (Exception ex)
            {
                // A failure on any page discards the employees gathered so far and returns null.
                _sageHrManager.CatchException(ex);
                return null;
            }
        }

        /// <summary>
        /// Hire an employee
        /// </summary>
        public bool HireEmployee(string employeeId, IPostEmployee employee)
        {
            // Sends a PATCH with the hire body to the same v2 employee path that UpdateEmployee
            // PUTs to; like CreateEmployee, it leaves the token and the idempotency key untouched
            // and only logs failures.
            try
            {
                // Creates client
                HttpClient client = this._httpClientFactory.CreateClient("ErmHelper");
                // Creates specific Api Header
                ApiAtlasHeader atlasHeader = new ApiAtlasHeader();
                // PATCH the employee
                this._sageHrManager.ApiClient.Patch(
                    client,
                    "/erm/v2/tenant/" + this._sageHrManager.TenantId + "/employees/" + employeeId,
                    atlasHeader,
                    null,
                    employee.ToEmployeeHireBody());
                return true;
            }
            catch (HttpRequestException ex)
            {
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex));
                return false;
            }
            catch (AggregateException ex)
            {
                Logger.Error(new ApiClientException(this._sageHrManager.ApiClient.LastHttpCode, this._sageHrManager.ApiClient.LastHttpErrorMessage, ex.InnerException));
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Takes the factory for the named ErmHelper client and the manager that _sageHrManager
        /// casts back.
        /// </summary>
        public ErmHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
    }
}
