/*
 * Internal payslip-call response: status, request identifier, error and value, all kept as
 * strings.
 */
using PmePaieLpdHelper.ComModels.Bulletins;
using System;

namespace PmePaieLpdHelper.Models.Bulletins
{
    [Serializable]
    internal class BulletinsResponse
    {
        public string statut { get; set; }
        public string request_id { get; set; } 
        public string erreur { get; set; }
        public string value { get; set; }
        


    }
}
