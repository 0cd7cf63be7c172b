/*
 * Holds the URL a payslip-upload call returns; validation rejects null or empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Sage.HR.Models.PayrollDomainServices
{
    internal class PayslipUploadResponse
    {
        [Required]
        public string UploadUrl { get; set; }
    }
}
