/*
 * Per-employee result that carries only a read-write identifier string and is exposed to COM under
 * a fixed GUID.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.ControleSalarie
{
    [ComVisible(true)]
    [Guid("028A65BD-AC44-48C2-B3FE-301D3BCAD941")]
    public interface IControleSalarieEmployeesResponse
    {
        string identifier { get; set; }
    }
}
