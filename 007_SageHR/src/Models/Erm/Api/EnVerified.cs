/*
 * Two-state verification flag with explicit values 0 and 1, so stored or passed numbers keep their
 * meaning.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sage.HR.Models.Erm.Api
{
    #region EnVerified

    public enum EnVerified
    {
        NotVerified = 0,
        Verified = 1
    }
    #endregion EnVerified
}
