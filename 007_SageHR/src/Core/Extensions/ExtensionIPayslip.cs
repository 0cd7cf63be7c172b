/*
 * Maps an IPayslip into the create and update request bodies of the payroll service. Both methods
 * set the same fields the same way. Amounts, year-to-date totals, dates, names and address come
 * from the input, while status, notification flag and payment period are fixed and the publish
 * time is read from the clock. The two methods differ only in the body type they return.
 */
using Sage.HR.ComModels.PayrollDomainServices;
using Sage.HR.Models.PayrollDomainServices.Api;
using System;

namespace Sage.HR.Core.Extensions
{
    public static class ExtensionIPayslip
    {
        /// <summary>
        /// Each call builds a payslip that is published at once with notifications suppressed, and
        /// PaymentPeriod is always "Monthly". Reference is built from the period bounds with the
        /// "dd/MM/yyyy" custom format, where "/" is replaced by the current culture's date
        /// separator, so the text varies with the culture. PublishedDate is the local DateTime.Now
        /// at mapping time, not at sending time.
        /// </summary>
        public static PayslipCreateRequestBody ToPayslipCreateBody(this IPayslip payslip)
        {
            return new PayslipCreateRequestBody()
            {
                SuppressNotifications = true,
                Status = EnPayslipStatus.Published,
                Reference = $"Bulletin du {payslip.PeriodStartDate.ToString("dd/MM/yyyy")} au {payslip.PeriodEndDate.ToString("dd/MM/yyyy")}",
                FirstNames = payslip.FirstNames,
                LastNames = payslip.LastNames,
                TotalGross = payslip.TotalGross,
                NetTaxableSalary = payslip.NetTaxableSalary,
                RndNetPay = payslip.RndNetPay,
                SalaryCharges = payslip.SalaryCharges,
                EmployerContributions = payslip.EmployerContributions,
                TaxPAS = payslip.TaxPAS,
                PaymentDate = payslip.PaymentDate,
                PeriodStartDate = payslip.PeriodStartDate,
                PeriodEndDate = payslip.PeriodEndDate,
                PublishedDate = DateTime.Now,
                PaymentPeriod = "Monthly",
                FacilityName = payslip.FacilityName,
                AddressLine1 = payslip.AddressLine1,
                AddressLine2 = payslip.AddressLine2,
                Postcode = payslip.Postcode,
                TotalGrossTD = payslip.TotalGrossTD,
                NetTaxableSalaryTD = payslip.NetTaxableSalaryTD,
                RndNetPayTD = payslip.RndNetPayTD,
                SalaryChargesTD = payslip.SalaryChargesTD,
                EmployerContributionsTD = payslip.EmployerContributionsTD,
                taxPASTD = payslip.TaxPASTD,
                NetSocial = payslip.NetSocial,
                TotalHours = payslip.TotalHours

            };

        }
        /// <summary>
        /// Same mapping as ToPayslipCreateBody field for field, including a fresh local
        /// DateTime.Now for PublishedDate. An update therefore always sends Published status and a
        /// new publish time.
        /// </summary>
        public static PayslipUpdateRequestBody ToPayslipUpdateBody(this IPayslip payslip)
        {
            return new PayslipUpdateRequestBody()
            {
                SuppressNotifications = true,
                Status = EnPayslipStatus.Published,
                Reference = $"Bulletin du {payslip.PeriodStartDate.ToString("dd/MM/yyyy")} au {payslip.PeriodEndDate.ToString("dd/MM/yyyy")}",
                FirstNames = payslip.FirstNames,
                LastNames = payslip.LastNames,
                TotalGross = payslip.TotalGross,
                NetTaxableSalary = payslip.NetTaxableSalary,
                RndNetPay = payslip.RndNetPay,
                SalaryCharges = payslip.SalaryCharges,
                EmployerContributions = payslip.EmployerContributions,
                TaxPAS = payslip.TaxPAS,
                PaymentDate = payslip.PaymentDate,
                PeriodStartDate = payslip.PeriodStartDate,
                PeriodEndDate = payslip.PeriodEndDate,
                PublishedDate = DateTime.Now,
                PaymentPeriod = "Monthly",
                FacilityName = payslip.FacilityName,
                AddressLine1 = payslip.AddressLine1,
                AddressLine2 = payslip.AddressLine2,
                Postcode = payslip.Postcode,
                TotalGrossTD = payslip.TotalGrossTD,
                NetTaxableSalaryTD = payslip.NetTaxableSalaryTD,
                RndNetPayTD = payslip.RndNetPayTD,
                SalaryChargesTD = payslip.SalaryChargesTD,
                EmployerContributionsTD = payslip.EmployerContributionsTD,
                taxPASTD = payslip.TaxPASTD,
                NetSocial = payslip.NetSocial,
                TotalHours = payslip.TotalHours
            };
        }
    }
}
