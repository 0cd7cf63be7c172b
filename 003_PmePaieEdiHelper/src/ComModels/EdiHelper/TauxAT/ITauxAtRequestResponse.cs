/*
 * Read-only COM contract returned by RequestCrm: the query parameters and a ticketId string.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("03D475AD-AD2B-418A-9C53-C2019091065F")]
    public interface ITauxAtRequestResponse 
    {
        ITauxAtQueryParameters Parameters { get; }
        string ticketId { get; }
    }
}
