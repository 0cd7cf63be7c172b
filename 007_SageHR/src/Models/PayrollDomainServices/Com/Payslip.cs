/*
 * Payslip values that a COM client fills through IPayslip; ClassInterface None exposes only that
 * interface's members. The class does no validation or conversion. Compared with
 * PayslipRequestBody, it has no Status, Reference, PaymentMethod, AddressLine3 to AddressLine5, or
 * deduction and benefit totals, and its to-date tax field is cased TaxPASTD rather than taxPASTD.
 */
using System;
using System.Runtime.InteropServices;
using Sage.HR.ComModels.PayrollDomainServices;

namespace Sage.HR.Models.PayrollDomainServices.Com
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Payslip : IPayslip
    {
        // Basic Details required

        public string FirstNames { get; set; }
        public string LastNames { get; set; }

        public decimal TotalGross { get; set; }
        public decimal NetTaxableSalary { get; set; }
        public decimal RndNetPay { get; set; }
        public decimal SalaryCharges { get; set; }
        public decimal EmployerContributions { get; set; }
        public decimal TaxPAS { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime PeriodStartDate { get; set; }
        public DateTime PeriodEndDate { get; set; }
        public DateTime PublishedDate { get; set; }
        public string PaymentPeriod { get; set; }
        public string FacilityName { get; set; }

        public string AddressLine1 { get; set; }
        
        public string AddressLine2 { get; set; }
        
        /// <summary>
        /// PayslipRequestBody accepts only exactly five digits for its Postcode.
        /// </summary>
        public string Postcode { get; set; }


        // Additional Details (T&D - To Date)

        public decimal TotalGrossTD { get; set; }
        public decimal NetTaxableSalaryTD { get; set; }
        public decimal RndNetPayTD { get; set; }
        public decimal SalaryChargesTD { get; set; }
        public decimal EmployerContributionsTD { get; set; }
        public decimal TaxPASTD { get; set; }
        public decimal NetSocial { get; set; }
        public decimal TotalHours { get; set; }
    }
}
