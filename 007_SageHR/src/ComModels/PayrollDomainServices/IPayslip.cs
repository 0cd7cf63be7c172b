/*
 * Declares the COM-visible payslip data passed to IPayrollServicesHelper's create and update
 * calls: names, a facility address, period and payment dates, and decimal amounts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Sage.HR.Models.PayrollDomainServices.Api;

namespace Sage.HR.ComModels.PayrollDomainServices
{
    #region IPayslip

    [Guid("93CBFB45-0742-41E9-9DEC-05862B9FBD3A")]
    [ComVisible(true)]
    public interface IPayslip
    {
        string FirstNames { get; set; }

        string LastNames { get; set; }

        /// <summary>
        /// Amounts are decimal, a base-10 type that marshals to COM as DECIMAL, so a value like
        /// 0.10 avoids binary floating-point rounding.
        /// </summary>
        decimal TotalGross { get; set; }

        decimal NetTaxableSalary { get; set; }

        decimal RndNetPay { get; set; }

        decimal SalaryCharges { get; set; }

        decimal EmployerContributions { get; set; }

        decimal TaxPAS { get; set; }

        DateTime PaymentDate { get; set; }

        DateTime PeriodStartDate { get; set; }

        DateTime PeriodEndDate { get; set; }

        string FacilityName { get; set; }

        string AddressLine1 { get; set; }

        string AddressLine2 { get; set; }

        string Postcode { get; set; }

        /// <summary>
        /// Each of the six TD-suffixed amounts has a same-stem counterpart above, for example
        /// TotalGross and TotalGrossTD. NetSocial and TotalHours have no pair.
        /// </summary>
        decimal TotalGrossTD { get; set; }

        decimal NetTaxableSalaryTD { get; set; }

        decimal RndNetPayTD { get; set; }

        decimal SalaryChargesTD { get; set; }

        decimal EmployerContributionsTD { get; set; }

        decimal TaxPASTD { get; set; }

        decimal NetSocial { get; set; }

        decimal TotalHours { get; set; }
    }
    #endregion IPayslip
}
