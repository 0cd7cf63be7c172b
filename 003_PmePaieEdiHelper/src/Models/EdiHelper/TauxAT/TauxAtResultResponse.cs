/*
 * Result for a tauxat ticket: ticket id, query parameters, status, count and result tickets.
 * Setters let a deserializer fill it, and the interface exposes each value read-only, with the
 * array typed as its interface array.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;

namespace PmePaieEdiHelper.Models.EdiHelper.TauxAT {
    internal class TauxAtResultResponse : ITauxAtResultResponse {
        public string ticketId { get; set; }
        public TauxAtQueryParameters parameters { get; set; }
        public ResultStatusTauxAT Status { get; set; }
        public int Count { get; set; }
        public TauxAtResultTicket[] Data { get; set; }

        ResultStatusTauxAT ITauxAtResultResponse.Status => Status;
        string ITauxAtResultResponse.ticketId => ticketId;
        ITauxAtQueryParameters ITauxAtResultResponse.parameters => parameters;
        int ITauxAtResultResponse.Count => Count;
        ITauxAtResultTicket[] ITauxAtResultResponse.Data => Data;
    }
}
