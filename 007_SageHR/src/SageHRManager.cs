/*
 * Manager handed to COM clients by SageHR.CreateManager. Its constructor picks the endpoint
 * settings, builds one API client from the bearer token, and registers four service helpers, each
 * with its own base URL, timeout and retry policy. Most properties forward to ApiHelperManager, so
 * credentials, customer id and logging state live in the shared base. CatchException logs failures
 * together with the client's last HTTP status and message.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.ComModels;
using Sage.HR.ComModels.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using Sage.HR.ComModels.Erm;
using Sage.HR.ComModels.PayrollDomainServices;
using Sage.HR.Core;
using Sage.HR.Core.ConnectedBridge;
using Sage.HR.Core.Erm;
using Sage.HR.Core.OrgService;
using Sage.HR.Core.PayrollDomainServices;
using System;
using System.Configuration;

namespace Sage.HR
{
    public class SageHRManager : ApiHelperManager, Sage.HR.ComModels.ISageHRManager, IApiHelperManager
    {
        /// <summary>
        /// Source of every service base URL set in the constructor; it can point at sandbox while
        /// base.Environment keeps the value that was passed in.
        /// </summary>
        public EnvironmentConfigs environmentConfigs;

        #region interface
        public IConnectedBridgeHelper ConnectedBridgeHelper { get; }
        public IErmHelper ErmHelper { get; }
        public IPayrollServicesHelper PayrollServicesHelper { get; }
        public IOrgServiceHelper OrgServiceHelper { get; }

        /// <summary>
        /// Both explicit Environement properties return the environment passed to the constructor,
        /// never the sandbox override.
        /// </summary>
        EnEnvironement ISageHRManager.Environement => base.Environment;

        /// <summary>
        /// Public field; the ISageHRManager property below reads and writes it directly.
        /// </summary>
        public string TenantId;

        EnEnvironement IApiHelperManager.Environement => base.Environment;

        string ISageHRManager.TenantId
        {
            get
            {
                return TenantId;
            }

            set
            {
                TenantId = value;
            }
        }

        public string AccessToken { get; set; }

        /// <summary>
        /// If specified, then the API is idempotent. Allowed values are UUIDs or up to 16 character strings with numbers and letters (0-9, A-Z, a-z).
        /// </summary>
        public string XIdempotencyKey { get; set; }

        public string CustomerId
        {
            get
            {
                return customerId;
            }

            set
            {
                customerId = value;
                // The interface GUID is appended to the value handed to the log key only; reading
                // CustomerId back returns the value that was set.
                base.CustomerId = value + typeof(ISageHRManager).GUID.ToString();
            }
        }
        private string customerId = "";

        /// <summary>
        /// Pure pass-through to base.Key, with no state of its own.
        /// </summary>
        public string Key
        {
            get
            {
                return base.Key;
            }

            set
            {
                base.Key = value;
            }
        }

        private bool _logEnable = false;
        /// <summary>
        /// Keeps a local copy and pushes the same value into base.EnableLog; reads return the local
        /// copy and never consult the base.
        /// </summary>
        public bool LogEnable { get => _logEnable;
            set
            {
                _logEnable = value;
                base.EnableLog = value; }
        }
        #endregion

        /// <summary>
        /// Compares exact runtime types, so a subclass of either exception falls through to the
        /// plain log branch.
        /// </summary>
        public void CatchException(Exception e)
        {
            if(e.GetType() == typeof(System.Net.Http.HttpRequestException)) {
                Logger.Error(new ApiClientException(base.ApiClient.LastHttpCode, base.ApiClient.LastHttpErrorMessage, e));
            }else if(e.GetType() == typeof(AggregateException))
            {
                // Only the first inner exception is wrapped; any further inner exceptions of the
                // aggregate are not logged.
                Logger.Error(new ApiClientException(base.ApiClient.LastHttpCode, base.ApiClient.LastHttpErrorMessage, e.InnerException));
            }
            else
            {
                Logger.Error(e);
            }
        }
        public SageHRManager(EnEnvironement environement, string token) : base(environement)
        {
            // If the sagehr.environment setting is sandbox, in any letter case, every service uses
            // sandbox URLs whatever environment the caller passed; a missing or different value
            // keeps the passed one.
            if(!string.IsNullOrEmpty(ConfigurationManager.AppSettings["sagehr.environment"]) && ConfigurationManager.AppSettings["sagehr.environment"].Equals("sandbox",StringComparison.CurrentCultureIgnoreCase))
            {
                // use sandbox environment
                environmentConfigs = new EnvironmentConfigs(EnEnvironement.Sandbox);
            }
            else
            {
                environmentConfigs = new EnvironmentConfigs(base.Environment);
            }

            // The token is fixed into this client's authorization at construction.
            base.ApiClient = new PmePaieApiClient.ApiClient.ApiClient(new AuthorizationExternalBearerToken(token));
            // The helpers copy AccessToken into the bearer before most calls.
            AccessToken = token;

            // AddService registers each helper by name with this manager, a base URL, a timeout
            // and retry policies; org service, connected bridge and payroll services each get a
            // one-hour timeout.
            this.OrgServiceHelper = ApiClientManager.AddService<IOrgServiceHelper, OrgServiceHelper>(nameof(OrgServiceHelper), new Uri(environmentConfigs.UrlOrgService()), this, TimeSpan.FromHours(1), ConnectedBridgePolicies.GetPostRetryPolicies());
            this.ConnectedBridgeHelper = ApiClientManager.AddService<IConnectedBridgeHelper, ConnectedBridgeHelper>(nameof(ConnectedBridgeHelper), new Uri(environmentConfigs.UrlConnectedBridge()), this, TimeSpan.FromHours(1), ConnectedBridgePolicies.GetPostRetryPolicies());
            // Erm alone gets a 10-second timeout and its own ErmPolicies.
            this.ErmHelper = ApiClientManager.AddService<IErmHelper, ErmHelper>(nameof(ErmHelper), new Uri(environmentConfigs.UrlErm()), this, TimeSpan.FromSeconds(10), ErmPolicies.GetPostRetryPolicies());
            // Payroll services take their base URL from UrlDocument in the environment configs.
            this.PayrollServicesHelper = ApiClientManager.AddService<IPayrollServicesHelper, PayrollServicesHelper>(nameof(PayrollServicesHelper), new Uri(environmentConfigs.UrlDocument()), this, TimeSpan.FromHours(1), ConnectedBridgePolicies.GetPostRetryPolicies());
        }
    }
}
