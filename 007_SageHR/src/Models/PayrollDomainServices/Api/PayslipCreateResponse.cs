/*
 * Holds the Guid Id a payslip-creation call returns; Required has no effect on a non-nullable
 * Guid.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    internal class PayslipCreateResponse
    {
        [Required]
        public Guid Id { get; set; }
    }
}
