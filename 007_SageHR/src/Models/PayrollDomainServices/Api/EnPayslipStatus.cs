/*
 * Two-state payslip status. Pending is 0, so it is the value of any default-initialized field of
 * this type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    #region EnPayslipStatus
    public enum EnPayslipStatus
    {
        Pending = 0,
        Published = 1
    }
    #endregion
}
