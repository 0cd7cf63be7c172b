/*
 * Declares the COM-visible contract for employee operations. Create, update and hire take
 * IPostEmployee data, address and email creation are keyed by an employeeId string, and
 * GetEmployees returns an IGetEmployee array. Failure details are exposed through two read-only
 * last-error properties.
 */
using System;
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices; // For COM attributes

namespace Sage.HR.ComModels.Erm
{
    #region IErmHelper

    [Guid("3E6A34DA-A317-457D-B7A5-6250200F0FB7")]
    [ComVisible(true)]
    public interface IErmHelper : IApiHelper
    {
        #region Public Methods

        string CreateEmployee(IPostEmployee employee);

        string CreateEmployeeAddress(string employeeId, IPostEmployeeAddress employeeAddress);

        string CreateEmployeeEmailAddress(string employeeId, IPostEmployeeEmailAddress employeeEmailAddress);

        bool UpdateEmployee(string employeeId, IPostEmployee employee);

        bool HireEmployee(string employeeId, IPostEmployee employee);

        IGetEmployee[] GetEmployees();

        #endregion Public Methods

        #region Public Properties

        string LastErrorMessage { get; }

        int LastHttpErrorCode { get; }

        #endregion Public Properties
    }
    #endregion IErmHelper
}
