/*
 * API-side employee-check response in the same companies, employees and anomalies shape as the COM
 * result classes, with the nested types deriving from ApiJsonBody.
 */
using PmePaieApiClient.ApiClient;
using System;
using System.Collections.Generic;

namespace PmePaieLpdHelper.Models.ControleSalarie
{
    [Serializable]
    public class ControleSalarieResponse
    {
        public String statut { get; set; }

        public String request_id { get; set; }

        /// <summary>
        /// No constructor creates these lists, so unlike the COM result classes they stay null
        /// until assigned; readers must check before counting or indexing.
        /// </summary>
        public List<ControleSalarieCompanieResponse> companies { get; set; }

    }

    public class ControleSalarieCompanieResponse : ApiJsonBody
    {
        public String siret { get; set; }

        public String success { get; set; }

        public String code { get; set; }

        public String error { get; set; }

        public List<ControleSalarieEmployees> employees { get; set; }

    }

    public class ControleSalarieEmployees : ApiJsonBody
    {
        public String identifier { get; set; }

        public List<ControleSalarieAnomalie> anomalies { get; set; }

    }

    public class ControleSalarieAnomalie : ApiJsonBody
    {
        public String nomChamp { get; set; }

        public String champManquant { get; set; }

        public String champInvalide { get; set; }

        public String champInvalideDetail { get; set; }
        public String doublon { get; set; }

    }


}
