/*
 * Read-only COM contract holding a single Siret string, carried in both TauxAT response contracts.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("6C2CADEF-2945-466A-AE91-29A19B62AB76")]
    public interface ITauxAtQueryParameters
    {
        String Siret { get; }
    }
}
