/*
 * Adds nothing to PayslipRequestBody; an update sends the same fields, checks and JSON formats.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    public class PayslipUpdateRequestBody : PayslipRequestBody
    {
    }
}
