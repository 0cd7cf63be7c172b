/*
 * Base payslip body for create and update calls to the payroll API, serialized as JSON through
 * ApiNewtonsoftJsonBody. Its DataAnnotations carry the field rules: required names and reference,
 * length caps and an allowed-character set on text, and a five-digit postcode. These rules only
 * take effect when validation runs over the object. Json.NET attributes make enums serialize by
 * name and dates as year-month-day with no time, while the Column types on amounts are read only
 * by a database mapping.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sage.HR.Core;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    public abstract class PayslipRequestBody : ApiNewtonsoftJsonBody
    {
        /// <summary>
        /// Required can't reject an enum, which is never null; StringEnumConverter writes the
        /// member name rather than its number.
        /// </summary>
        [Required]
        [JsonConverter(typeof(StringEnumConverter))]
        public EnPayslipStatus Status { get; set; }

        /// <summary>
        /// Required rejects null or empty. The regex then allows 1 to 100 characters from Latin
        /// letters with common accents, digits, whitespace and the listed punctuation, so
        /// "Ref-01/A" passes and "A[1]" fails on the bracket.
        /// </summary>
        [Required]
        [MinLength(1)]
        [MaxLength(100)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){1,100}$", ErrorMessage = "Characters are not allowed.")]
        public string Reference { get; set; }

        /// <summary>
        /// Same 1 to 100 character rule as Reference.
        /// </summary>
        [Required]
        [MinLength(1)]
        [MaxLength(100)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){1,100}$", ErrorMessage = "Characters are not allowed.")]
        public string FirstNames { get; set; }

        [Required]
        [MinLength(1)]
        [MaxLength(100)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){1,100}$", ErrorMessage = "Characters are not allowed.")]
        public string LastNames { get; set; }

        /// <summary>
        /// Unlike the amounts below, TotalGross has no Required. The decimal(8,2) type, meaning at
        /// most 999999.99, matters only to a database mapping; nothing here rounds or range-checks
        /// the value.
        /// </summary>
        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalGross { get; set; }

        /// <summary>
        /// Required never fails for a decimal, so a zero amount still passes validation.
        /// </summary>
        [Required]
        [Column(TypeName = "decimal(8, 2)")]
        public decimal NetTaxableSalary { get; set; }

        [Required]
        [Column(TypeName = "decimal(8, 2)")]
        public decimal RndNetPay { get; set; }

        [Required]
        [Column(TypeName = "decimal(8, 2)")]
        public decimal SalaryCharges { get; set; }

        [Required]
        [Column(TypeName = "decimal(8, 2)")]
        public decimal EmployerContributions { get; set; }

        [Required]
        [Column(TypeName = "decimal(8, 2)")]
        public decimal TaxPAS { get; set; }

        /// <summary>
        /// IsoDateConverter writes only the date part, so any time of day on these values is
        /// dropped from the JSON.
        /// </summary>
        [Required]
        [JsonConverter(typeof(Api.IsoDateConverter))]
        public DateTime PaymentDate { get; set; }

        [Required]
        [JsonConverter(typeof(Api.IsoDateConverter))]
        public DateTime PeriodStartDate { get; set; }

        [Required]
        [JsonConverter(typeof(Api.IsoDateConverter))]
        public DateTime PeriodEndDate { get; set; }

        /// <summary>
        /// Same character rule as Reference, but capped at 50.
        /// </summary>
        [Required]
        [MinLength(1)]
        [MaxLength(50)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){1,50}$", ErrorMessage = "Characters are not allowed.")]
        public string FacilityName { get; set; }

        // Following fields are optional
        public bool SuppressNotifications { get; set; }

        /// <summary>
        /// Serialized by name; if left unset it holds the enum's zero value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EnPaymentMethod PaymentMethod { get; set; }

        /// <summary>
        /// DefaultValue only declares the default for Json.NET's default-value handling; the
        /// property itself starts null, not empty.
        /// </summary>
        [DefaultValue("")]
        public string PaymentPeriod { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalHours { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalDeductions { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalDeductionsTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalBenefits { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalBenefitsTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal TotalGrossTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal NetTaxableSalaryTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal RndNetPayTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal SalaryChargesTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal EmployerContributionsTD { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal NetSocial { get; set; }

        [Column(TypeName = "decimal(8, 2)")]
        public decimal taxPASTD { get; set; }

        /// <summary>
        /// Optional; if unset it holds DateTime.MinValue, not null.
        /// </summary>
        [JsonConverter(typeof(Api.IsoDateConverter))]
        public DateTime PublishedDate { get; set; }

        /// <summary>
        /// Address lines allow 0 to 90 characters; null and empty pass every check here.
        /// </summary>
        [MinLength(0)]
        [MaxLength(90)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){0,90}$", ErrorMessage = "Characters are not allowed.")]
        public string AddressLine1 { get; set; }

        [MinLength(0)]
        [MaxLength(90)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){0,90}$", ErrorMessage = "Characters are not allowed.")]
        public string AddressLine2 { get; set; }

        [MinLength(0)]
        [MaxLength(90)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){0,90}$", ErrorMessage = "Characters are not allowed.")]
        public string AddressLine3 { get; set; }

        [MinLength(0)]
        [MaxLength(90)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){0,90}$", ErrorMessage = "Characters are not allowed.")]
        public string AddressLine4 { get; set; }

        [MinLength(0)]
        [MaxLength(90)]
        [RegularExpression(@"^([a-zA-Z0-9_.ÆæŒœÁÉÍÓÚÑáéíóúñçÇÀÈÌÒÙàèìòùÂÊÎÔÛâêîôûÄËÏÖÜäëïöü()£%""`,@‘’\-:;/ !&+?$= *~#<>'/\-(\s)]){0,90}$", ErrorMessage = "Characters are not allowed.")]
        public string AddressLine5 { get; set; }

        /// <summary>
        /// The regex demands exactly five digits, so it alone decides validity: "12345" passes,
        /// while "1234" and "1234A" fail. Null passes because no Required is set.
        /// </summary>
        [MinLength(1)]
        [MaxLength(5)]
        [RegularExpression(@"^[0-9]{5}$", ErrorMessage = "Characters are not allowed.")]
        public string Postcode { get; set; }

        /// <summary>
        /// Sets the base flag for every derived body, create and update alike, before any property
        /// is assigned.
        /// </summary>
        public PayslipRequestBody()
        {
            base.IgnoreDefaultValue = false;
        }
    }
}
