using PmePaieApiClient.ApiClient;
using System;
using PmePaieLpdHelper.ComModels.Salarie;

namespace PmePaieLpdHelper.Models.Salarie
{
    /// <summary>
    /// JSON shape of one company: its SIRET and the employees to create under it.
    /// </summary>
    [Serializable]
    public class SalarieCompanies
    {
        public string siret { get; set; }
        public SalarieItem[] employees { get; set; }
    }

    /// <summary>
    /// Request body for employee creation, grouped by company.
    /// </summary>
    [Serializable]
    public class SalarieCreateBody : ApiJsonBody
    {
        public SalarieCompanies[] companies { get; set; }
    }
}
