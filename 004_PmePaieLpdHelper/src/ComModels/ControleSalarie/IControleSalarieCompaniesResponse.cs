/*
 * Per-company result made of siret, success, code and error; success is a string, so callers
 * compare text rather than test a bool.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.ControleSalarie
{
    [ComVisible(true)]
    [Guid("3F410A41-B2CB-4667-AF26-B1A2B68B15CA")]
    public interface IControleSalarieCompaniesResponse
    {
        string siret { get; set; }
        string success { get; set; }
        
        string code { get; set; }
        
        string error { get; set; }
    }
}
