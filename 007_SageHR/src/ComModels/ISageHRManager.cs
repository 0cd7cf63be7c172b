using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using PmePaieApiClient.COMModels;
using PmePaieApiClient.Manager.COMModels;
using Sage.HR.ComModels.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using Sage.HR.ComModels.PayrollDomainServices;
using Sage.HR.ComModels.Erm;

namespace Sage.HR.ComModels
{
    /// <summary>
    /// Interface Com SageHRManager
    /// </summary>
    [Guid("4FA4AA1B-F83F-4F6B-A53D-A4F7088610FD")]
    [ComVisible(true)]
    public interface ISageHRManager : IApiHelperManager
    {
        #region Properties

        /// <summary>
        /// Get environment : Development or Production
        /// </summary>
        EnEnvironement Environement { get; }

        /// <summary>
        /// Get LastHttpErrorCode
        /// </summary>
        int LastHttpErrorCode { get; }

        /// <summary>
        /// Get last error messag Details
        /// </summary>
        string LastErrorMessage { get; }

        /// <summary>
        /// Enable or Disable Logs in files logs
        /// </summary>
        bool LogEnable { get; set; }

        /// <summary>
        /// Get or set Tenant Id
        /// </summary>
        string TenantId { get; set; }

        /// <summary>
        /// AccessToken
        /// </summary>
        string AccessToken { get; set; }

        /// <summary>
        /// X-Idempotency-Key
        /// </summary>
        string XIdempotencyKey { get; set; }

        /// <summary>
        /// Helper for provisioning, user lookup and unlinking.
        /// </summary>
        IConnectedBridgeHelper ConnectedBridgeHelper { get; }

        /// <summary>
        /// Helper for ERM employee calls.
        /// </summary>
        IErmHelper ErmHelper { get; }

        /// <summary>
        /// Helper for payroll domain services.
        /// </summary>
        IPayrollServicesHelper PayrollServicesHelper { get; }

        /// <summary>
        /// Helper for account invitations, permissions and product status.
        /// </summary>
        IOrgServiceHelper OrgServiceHelper { get; }

        /// <summary>
        /// Get or set CustomerId
        /// </summary>
        string CustomerId { get; set; }

        /// <summary>
        /// Credential Key
        /// </summary>
        string Key { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Write Logs in file
        /// </summary>
        void FlushLog();
        #endregion
    }
}
