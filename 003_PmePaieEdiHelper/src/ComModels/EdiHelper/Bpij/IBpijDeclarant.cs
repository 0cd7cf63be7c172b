/*
 * Read-only COM contract that pairs a siret string with the array of IBpijDeclare entries listed
 * under it.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.Bpij
{
    [ComVisible(true)]
    [Guid("12E53C3B-407A-4EB4-9BA9-73A2BC52463D")]
    public interface IBpijDeclarant
    {
        string siret { get; }
        IBpijDeclare[] Declares { get; }
    }
}
