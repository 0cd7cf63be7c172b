/*
 * Carries the siret of a tauxat query, read-only through the interface.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;

namespace PmePaieEdiHelper.Models.EdiHelper.TauxAT {
    class TauxAtQueryParameters : ITauxAtQueryParameters {
        public string Siret { get; set; }

        string ITauxAtQueryParameters.Siret => Siret;
    }
}
