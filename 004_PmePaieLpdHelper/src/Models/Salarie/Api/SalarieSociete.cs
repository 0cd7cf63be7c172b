/*
 * API-side wrapper holding an array of companies with their employees.
 */
namespace PmePaieLpdHelper.Models.Salarie.Api
{
    public class SalarieSociete
    {
        public SalarieCompanies[] companies { get; set; }
    }
}
