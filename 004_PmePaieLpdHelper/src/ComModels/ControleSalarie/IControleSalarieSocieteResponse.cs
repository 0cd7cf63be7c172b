/*
 * Presents a nested result to COM callers through integer indexes instead of arrays. A caller
 * walks it level by level: GetNbCompanies first, then GetNbEmployees for each company, then
 * GetNbAnomalies for each employee. Each getter takes the indexes of every level above it.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.ControleSalarie
{
    [ComVisible(true)]
    [Guid("E2B45BDA-D326-44FB-9FFD-F10707D9BEE1")]
    public interface IControleSalarieSocieteResponse
    {
        string request_id { get; set; }
        
        string statut { get; set; }

        int GetNbCompanies();
        int GetNbEmployees(int iCompanie);
        string GetSiretCompanie(int iCompanie);
        string GetSuccessCompanie(int iCompanie);
        string GetErrorCompanie(int iCompanie);
        int GetNbAnomalies(int iCompanie, int iemployee);
        string GetMatriculeSalarieEnAnomalie(int iCompanie, int iemployee);
        string GetAnomalieSalarieEnAnomalie(int iCompanie, int iemployee, int ianomalie);

    }

}
