/*
 * JSON-bound holder for a declarant's siret and its declares, exposed read-only through the
 * interface.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;

namespace PmePaieEdiHelper.Models.EdiHelper.Bpij
{
    class BpijDeclarant : IBpijDeclarant
    {
        public string? siret { get; set; }
       
        public BpijDeclare[]? declares { get; set; }

        string IBpijDeclarant.siret => siret;

        IBpijDeclare[] IBpijDeclarant.Declares => declares;
    }
}
