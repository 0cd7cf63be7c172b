/*
 * Creates, replaces and deletes payslip records for an employee of the manager's tenant in a
 * documents service, and sends the PDF for each record. Creating or updating first sends the
 * payslip data; then UploadPayslip asks the service for an upload URL and PutFile sends the file
 * there in a separate request. Public methods use a named HttpClient, a new ApiAtlasHeader whose
 * idempotency key is copied to the shared manager, and the manager's AccessToken as bearer token.
 * Every exception goes to CatchException with a false or null result.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Helper.COMModels;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.Core;
using Sage.HR.Core.Extensions;
using Sage.HR.Models.PayrollDomainServices;
using Sage.HR.Models.PayrollDomainServices.Api;
using Sage.HR.ComModels.PayrollDomainServices;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Sage.HR.Core.PayrollDomainServices
{
    internal class PayrollServicesHelper : ApiHelper, IPayrollServicesHelper
    {
        #region Properties
        /// <summary>
        /// Same cast as in the other helpers; this manager's TenantId is part of every documents
        /// path below.
        /// </summary>
        private SageHRManager _sageHrManager => (SageHRManager)_apiHelperManager;

        string IPayrollServicesHelper.LastErrorMessage => base.LastErrorMessage;

        int IPayrollServicesHelper.LastHttpErrorCode => base.LastHttpErrorCode;

        #endregion

        #region Constructor

        public PayrollServicesHelper(IHttpClientFactory clientFactory, IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the local file as the body of a PUT to the absolute URL returned by the service.
        /// It uses its own HttpClient instead of the factory and attaches no bearer token or Atlas
        /// header, only a Content-Type of application/pdf whatever the file holds. The call blocks
        /// on Result, the file stays open until the PUT finishes, and File.OpenRead throws if the
        /// file is missing.
        /// </summary>
        private string PutFile(string url, string fileName)
        {
            string sReturn = "";

            try
            {
                HttpResponseMessage? response = null;

                using (FileStream fileStream = File.OpenRead(fileName))
                {
                    StreamContent content = new StreamContent(fileStream);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                    using (HttpClient client = new HttpClient())
                        response = client.PutAsync(url, content).Result;
                }
                
                if(response != null)
                {
                    // The reply body is read before the status check. On a non-success status,
                    // EnsureSuccessStatusCode throws HttpRequestException, which propagates to the
                    // caller, so the text is returned only on success and UploadPayslip does not
                    // use it.
                    sReturn = response.Content.ReadAsStringAsync().Result;
                    try
                    {
                        response.EnsureSuccessStatusCode();
                    }
                    catch (HttpRequestException ex)
                    {
                        throw ex;
                    }
                }               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sReturn;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// WS UploadPayslip
        /// </summary>
        /// <param name="payslipId"></param>
        /// <param name="fileName"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public bool UploadPayslip(string employeeId, string payslipId, string fileName, bool update)
        {
            // Upload in two steps. First, a POST with no body goes to the payslip's
            // upload-payslip-file path (new payslip) or update-payslip-file path (update set), and
            // the reply gives an UploadUrl. PutFile then sends the file to that URL. The result is
            // true only if both steps finish without an exception; a failure of either, including
            // a missing file, gives false.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("PayrollServicesHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                string LocalUri;
                if (!update)
                    LocalUri = "/documents/v1/fr/tenant/" + _sageHrManager.TenantId + "/employees/" + employeeId + "/payslips/" + payslipId + "/upload-payslip-file";
                else
                    LocalUri = "/documents/v1/fr/tenant/" + _sageHrManager.TenantId + "/employees/" + employeeId + "/payslips/" + payslipId + "/update-payslip-file";

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                PayslipUploadResponse result = WebServiceHelper.ConvertWebServiceResult<PayslipUploadResponse>(_sageHrManager.ApiClient.Post(
                        httpClient
                    ,   LocalUri
                    ,   header
                    ,   null
                    ,   null
                ));               

                string url = result.UploadUrl;

                PutFile(url, fileName);
                
                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        /// <summary>
        /// WS CreatePayslip
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="payslip"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string? CreatePayslip(string employeeId, IPayslip payslip, string fileName)
        {
            // Returns the id of the new payslip, or null if creating the record or uploading its
            // file fails.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("PayrollServicesHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;                
                PayslipCreateResponse result = WebServiceHelper.ConvertWebServiceResult<PayslipCreateResponse>(_sageHrManager.ApiClient.Post(
                         httpClient
                     ,  "/documents/v1/fr/tenant/" + _sageHrManager.TenantId + "/employees/" + employeeId + "/payslips"
                     ,  header
                     ,  null
                     ,  payslip.ToPayslipCreateBody()
                ));
                
                // The Id from the creation reply becomes the payslip id used in the upload path
                // and returned to the caller.
                string payslipId = result.Id.ToString();
                // A failed upload is recorded through CatchException and gives null, as any other
                // failure, although the payslip record stays on the server without its file.
                if (!UploadPayslip(employeeId, payslipId, fileName, false))
                    return null;

                return payslipId;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return null;
            }
        }

        /// <summary>
        /// WS UpdatePayslip
        /// </summary>
        /// <param name="payslipId"></param>
        /// <param name="payslip"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool UpdatePayslip(string employeeId, string payslipId, IPayslip payslip, string fileName)
        {
            // Replaces the payslip's data with a PUT of ToPayslipUpdateBody, then sends the file
            // through the update-payslip-file route. The data is sent first, so a failed upload
            // returns false with the new data already stored.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("PayrollServicesHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                _sageHrManager.ApiClient.Put(
                         httpClient
                     ,  "/documents/v1/fr/tenant/" + _sageHrManager.TenantId + "/employees/" + employeeId + "/payslips/" + payslipId
                     ,  header
                     ,  null
                     ,  payslip.ToPayslipUpdateBody()
                );

                // As in CreatePayslip, a failed upload makes the update fail.
                if (!UploadPayslip(employeeId, payslipId, fileName, true))
                    return false;

                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        /// <summary>
        /// WS DeletePayslip
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="payslipId"></param>
        /// <returns></returns>
        public bool DeletePayslip(string employeeId, string payslipId)
        {
            // Deletes the payslip by employee and id with no body. The reply is not read, so true
            // only means the call returned without an exception.
            try
            {
                // Appel API
                var httpClient = _httpClientFactory.CreateClient("PayrollServicesHelper");

                ApiAtlasHeader header = new ApiAtlasHeader();
                _sageHrManager.XIdempotencyKey = header.Headers.FirstOrDefault(h => h.Name == "X-Idempotency-Key").Value;

                (_sageHrManager.ApiClient.Authentification as AuthorizationExternalBearerToken).Token = _sageHrManager.AccessToken;
                _sageHrManager.ApiClient.Delete(
                         httpClient
                     ,  "/documents/v1/fr/tenant/" + _sageHrManager.TenantId + "/employees/" + employeeId + "/payslips/" + payslipId
                     ,  header                 
                     ,  null
                     ,  null
                );

                return true;
            }
            catch (Exception Ex)
            {
                _sageHrManager.CatchException(Ex);
                return false;
            }
        }

        #endregion
    }
}
