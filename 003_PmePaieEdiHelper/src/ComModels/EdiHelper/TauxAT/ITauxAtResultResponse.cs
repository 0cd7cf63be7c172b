/*
 * Read-only COM contract returned by GetCrm: the ticketId and parameters, a Running or Done
 * status, a Count integer and an array of result tickets.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("18FF27E2-B460-4F84-A31D-BC7DE39F889C")]
    public interface ITauxAtResultResponse 
    {
        string ticketId { get; }
        ITauxAtQueryParameters parameters { get; }
        ResultStatusTauxAT Status { get; }
        int Count { get; }
        ITauxAtResultTicket[] Data { get; }
    }
}
