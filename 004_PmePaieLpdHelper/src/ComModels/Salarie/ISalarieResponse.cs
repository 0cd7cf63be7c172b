/*
 * Read-only COM view of a response that holds request_id and statut strings.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Salarie
{
    [ComVisible(true)]
    [Guid("A0889559-7261-48E7-83F0-F3C343C6B2C7")]
    public interface ISalarieResponse
    {
        string request_id { get; }
        
        string statut { get; }
    }
}
