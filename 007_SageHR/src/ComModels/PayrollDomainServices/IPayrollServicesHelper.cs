/*
 * Declares the COM-visible contract for payslip operations, each keyed by an employeeId string.
 * Create returns a string, update and delete also take a payslipId, and create, update and upload
 * take a fileName. Failure details are exposed through two read-only last-error properties.
 */
using System;
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices; // For COM attributes

namespace Sage.HR.ComModels.PayrollDomainServices
{
    #region IPayrollServicesHelper

    [Guid("33C9FC0B-0A02-4572-A6FC-FD4A27EF972A")]
    [ComVisible(true)]
    public interface IPayrollServicesHelper : IApiHelper
    {
        #region Public Methods

        string CreatePayslip(string employeeId, IPayslip payslip, string fileName);

        bool UpdatePayslip(string employeeId, string payslipId, IPayslip payslip, string fileName);

        bool DeletePayslip(string employeeId, string payslipId);

        bool UploadPayslip(string employeeId, string payslipId, string fileName, bool update);

        #endregion Public Methods

        #region Public Properties

        string LastErrorMessage { get; }

        int LastHttpErrorCode { get; }

        #endregion Public Properties
    }
    #endregion IPayrollServicesHelper
}
