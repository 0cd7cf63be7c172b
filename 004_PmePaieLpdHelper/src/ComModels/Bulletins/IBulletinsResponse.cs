/*
 * Read-only COM view of a response with statut, request_id, erreur and value strings; with no
 * setters, callers cannot change it.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Bulletins
{
    [ComVisible(true)]
    [Guid("D6996DCF-DBC0-4BB1-9D3C-5BB06F3107E8")]
    public interface IBulletinsResponse
    {
        string statut { get; }
        string request_id { get; }
        
        string erreur { get; }
        
        string value { get; }
    }
}
