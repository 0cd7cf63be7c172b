/*
 * Read-write COM interface of five strings for one anomaly entry; members such as champManquant
 * and doublon look like flags but are typed as string, not bool.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.ControleSalarie
{
    [ComVisible(true)]
    [Guid("B3D4B987-4A3A-4B8F-9577-3BEA681AF91A")]
    public interface IControleSalarieAnomalieResponse
    {
        string nomChamp { get; set; }
        
        string champManquant { get; set; }
        
        string champInvalide { get; set; }
        
        string champInvalideDetail { get; set; }
        
        string doublon { get; set; }
    }
}
