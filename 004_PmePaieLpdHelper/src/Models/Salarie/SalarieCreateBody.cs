/*
 * JSON request body for sending employees: an array of companies, each a SIRET with its array of
 * SalarieItem entries.
 */
using PmePaieApiClient.ApiClient;
using System;
using PmePaieLpdHelper.ComModels.Salarie;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.Models.Salarie
{
    [Serializable]
    public class SalarieCompanies
    {
        public string siret { get; set; }
        public SalarieItem[] employees { get; set; }
    }

    /// <summary>
    /// One employee as sent in the JSON body; each member name is the JSON key.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SalarieItem : ISalarieItem
    {
        public string identifier { get; set; }
        public string title { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string address1 { get; set; }
        /// <summary>
        /// Typed object rather than string, so it may carry null or a non-string value when
        /// serialised.
        /// </summary>
        public object address2 { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool active { get; set; }
        public string sendingMode { get; set; }
    }

    [Serializable]
    public class SalarieCreateBody : ApiJsonBody
    {
        /// <summary>
        /// Left unset, companies stays null; nothing here creates the array.
        /// </summary>
        public SalarieCompanies[] companies { get; set; }
    }
}
