/*
 * Payment method codes with explicit values 0 to 3, so reordering the members would not change any
 * number already in use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    #region EnPaymentMethod

    public enum EnPaymentMethod
    {
        Transfer = 0,
        Cash = 1,
        Check = 2,
        Other = 3
    }
    #endregion EnPaymentMethod
}
