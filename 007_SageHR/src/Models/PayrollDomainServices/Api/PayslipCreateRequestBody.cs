using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    /// <summary>
    /// Body for creating a payslip; the Id is private, so callers cannot set it through this class.
    /// </summary>
    public class PayslipCreateRequestBody : PayslipRequestBody
    {
        /// <summary>
        /// The Id of an existing payslip will update the payslip.
        /// Generated GUID and a bespoke ID is generated directly using an Id creator function or third party packages. (Payslip doesn't have to be created directly in sequential order.)
        /// Query existing payslips with this Id when retrieving or updating payslip. 
        /// </summary>
        private Guid Id { get; set; }
    }
}
