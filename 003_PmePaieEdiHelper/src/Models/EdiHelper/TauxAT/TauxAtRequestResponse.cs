/*
 * Answer to a tauxat request: the returned ticket id and its query parameters, both read-only
 * through the interface.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;

namespace PmePaieEdiHelper.Models.EdiHelper.TauxAT {
    class TauxAtRequestResponse : ITauxAtRequestResponse {
        public string ticketId { get; set; }

        public TauxAtQueryParameters Parameters { get; set; }
        ITauxAtQueryParameters ITauxAtRequestResponse.Parameters => Parameters;

        string ITauxAtRequestResponse.ticketId => ticketId;
    }
}
