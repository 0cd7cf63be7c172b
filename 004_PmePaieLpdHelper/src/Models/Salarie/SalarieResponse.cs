/*
 * Internal employee-call response giving request identifier and status through ISalarieResponse.
 */
using PmePaieLpdHelper.ComModels.Salarie;
using System;

namespace PmePaieLpdHelper.Models.Salarie
{
    [Serializable]
    internal class SalarieResponse : ISalarieResponse
    {
        public string request_id { get; set; }
        public string statut { get; set; }
    }


}
